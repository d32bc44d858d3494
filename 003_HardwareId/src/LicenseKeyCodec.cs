/// <summary>
/// Builds, checks and parses hardware-bound key strings, and computes the 16-byte hardware hash
/// they depend on. ComputeHardwareHash picks fields from a vnydakts by bit flags, and
/// HashComponents folds them into one hash. GenerateKey turns that hash, an int and optional
/// payload bytes into symbols from Alphabet, then ends the key with five check symbols from a
/// vnydakss digest. ValidateKey rebuilds the same data buffer from the key and recomputes those
/// check symbols, so the two methods must lay out data identically. ExtractValue and ExtractPayload
/// read fixed offsets that assume a 16-symbol hash part, and InsertSeparators groups a finished key
/// with dashes.
/// </summary>
internal static class LicenseKeyCodec {
    /// <summary>
    /// Every key symbol is taken from this string, and every index into it is reduced modulo its
    /// length.
    /// </summary>
    private static readonly string Alphabet = vnydalay.kaikkoud("", 60367);
    private static readonly int[] MixTable = new int[] { 0x11111111, 0x22222222, 0x33333333, 0x44444444 };

    public static string GenerateKey(int value, byte[] hardwareHash, byte[] payload) {
        global::System.Text.StringBuilder key = new global::System.Text.StringBuilder();
        int tableLength = MixTable.Length;
        int alphabetLength = Alphabet.Length;
        if (payload == null) payload = new byte[0];
        // data mirrors the key: one byte per hash symbol, then four bytes for the value symbols,
        // then the raw payload bytes. The check digest covers this buffer, not the key text.
        byte[] data = new byte[hardwareHash.Length + 4 + payload.Length];
        int position;
        for (position = 0; position < hardwareHash.Length; position++) {
            int current = hardwareHash[position];
            // The hash byte modulo the table length picks one of the four mix words, and each of
            // that word's four bytes is XORed with the hash byte.
            int mix = MixTable[current % tableLength];
            int part0 = current ^ (mix & 255);
            int part1 = current ^ ((mix >> 8) & 255);
            int part2 = current ^ ((mix >> 16) & 255);
            int part3 = current ^ ((mix >> 24) & 255);
            // The byte cast keeps the combined value in 0 to 255 before the modulo, so for a
            // non-empty Alphabet the index always falls inside it.
            char symbol = Alphabet[(byte)((part0 | part1) ^ (part2 | part3)) % alphabetLength];
            // Only the low byte of each symbol goes into data. ValidateKey and ExtractValue read
            // key characters the same way, so they see identical bytes.
            data[position] = (byte)(symbol & 255);
            key.Append(symbol);
        }
        // The first four data bytes, read as an int and cut to their low 20 bits, mask the value.
        // ExtractValue rebuilds this mask from the key's first four characters. The hash must be
        // at least four bytes long.
        int mask = global::System.BitConverter.ToInt32(data, 0) & 1048575;
        // Left-padding with Alphabet[0] gives the value part a width of four, which ExtractValue
        // relies on when it reads four symbols at offset 16.
        string valuePart = vnydaksg.kthkjecs(value ^ mask, Alphabet).PadLeft(4, Alphabet[0]);
        for (int i = 0; i < 4; i++) {
            char symbol = valuePart[i];
            data[position + i] = (byte)(symbol & 255);
            key.Append(symbol);
        }
        for (int i = 0; i < payload.Length; i++) {
            byte item = payload[i];
            data[position + 4 + i] = item;
            // Each payload byte becomes two padded symbols, so ExtractPayload can split the
            // payload text into pairs.
            string encoded = vnydaksg.kthkjecs(item, Alphabet).PadLeft(2, Alphabet[0]);
            key.Append(encoded);
        }
        // The digest covers the whole data buffer. Five chosen digest bytes, each reduced modulo
        // the alphabet length, become the last five key symbols that ValidateKey compares.
        vnydakss hasher = new vnydakss(531495873);
        byte[] digest = hasher.lirnoaiy(data, 0, data.Length);
        key.Append(Alphabet[digest[0] % alphabetLength]);
        key.Append(Alphabet[digest[4] % alphabetLength]);
        key.Append(Alphabet[digest[9] % alphabetLength]);
        key.Append(Alphabet[digest[13] % alphabetLength]);
        key.Append(Alphabet[digest[15] % alphabetLength]);
        return key.ToString();
    }

    public static int ExtractValue(string key) {
        // Removing the separator string lets keys formatted by InsertSeparators be parsed. The
        // remaining key must then hold 16 hash, 4 value and 5 check symbols, which is 25.
        key = key.Replace(vnydalay.kaikkoud("", 59676), string.Empty);
        if (key.Length < 25) return -1;
        byte[] head = new byte[4];
        for (int i = 0; i < 4; i++) head[i] = (byte)(key[i] & 255);
        int mask = global::System.BitConverter.ToInt32(head, 0) & 1048575;
        // If the four symbols at offset 16 fail to decode, the method returns -1.
        if (!vnydaksg.kthkjecu(key.Substring(16, 4), Alphabet, out int encoded)) return -1;
        // XORing with the same 20-bit mask that GenerateKey applied returns the original int.
        return encoded ^ mask;
    }

    public static byte[] ExtractPayload(string key) {
        key = key.Replace(vnydalay.kaikkoud("", 58420), string.Empty);
        // Everything between the first 20 symbols and the last 5 check symbols is payload, at two
        // symbols per byte. For example, a 31-character key leaves 6 symbols, which gives 3 bytes.
        // An odd or non-positive count yields an empty array.
        int payloadLength = key.Length - 25;
        if (payloadLength <= 0 || payloadLength % 2 != 0) return new byte[0];
        byte[] payload = new byte[payloadLength / 2];
        string payloadText = key.Substring(20, payloadLength);
        for (int i = 0; i < payloadText.Length; i += 2) {
            // A pair that fails to decode leaves its byte at zero instead of failing the whole
            // call.
            if (vnydaksg.kthkjecu(payloadText.Substring(i, 2), Alphabet, out int item)) payload[i / 2] = (byte)item;
        }
        return payload;
    }

    public static bool ValidateKey(string key, byte[] hardwareHash, byte[] payload) {
        key = key.Replace(vnydalay.kaikkoud("", 60590), string.Empty);
        if (key.Length < 25) return false;
        // The payload comes from the caller, not from the key, and it enters only the digest.
        if (payload == null) payload = new byte[0];
        int tableLength = MixTable.Length;
        int alphabetLength = Alphabet.Length;
        byte[] data = new byte[hardwareHash.Length + 4 + payload.Length];
        int position;
        for (position = 0; position < hardwareHash.Length; position++) {
            int current = hardwareHash[position];
            int mix = MixTable[current % tableLength];
            int part0 = current ^ (mix & 255);
            int part1 = current ^ ((mix >> 8) & 255);
            int part2 = current ^ ((mix >> 16) & 255);
            int part3 = current ^ ((mix >> 24) & 255);
            char symbol = Alphabet[(byte)((part0 | part1) ^ (part2 | part3)) % alphabetLength];
            // Each hash symbol is recomputed and must match the key at the same index, so a key
            // built from a different hash fails here before any digest work.
            if (symbol != key[position]) return false;
            data[position] = (byte)(symbol & 255);
        }
        // The four value symbols are copied from the key, so the digest check does not need to
        // decode the value.
        for (int i = 0; i < 4; i++) data[position + i] = (byte)(key[position + i] & 255);
        for (int i = 0; i < payload.Length; i++) data[position + 4 + i] = payload[i];
        vnydakss hasher = new vnydakss(531495873);
        byte[] digest = hasher.lirnoaiy(data, 0, data.Length);
        // Check symbols are read from the end of the key, so their position does not depend on the
        // payload length.
        int length = key.Length;
        if (Alphabet[digest[0] % alphabetLength] != key[length - 5]) return false;
        if (Alphabet[digest[4] % alphabetLength] != key[length - 4]) return false;
        if (Alphabet[digest[9] % alphabetLength] != key[length - 3]) return false;
        if (Alphabet[digest[13] % alphabetLength] != key[length - 2]) return false;
        if (Alphabet[digest[15] % alphabetLength] != key[length - 1]) return false;
        return true;
    }

    public static string InsertSeparators(string text, int groupSize) {
        if (text == null) throw new global::System.ArgumentNullException(vnydalay.kaikkoud("", 57843));
        if (groupSize < 0) throw new global::System.ArgumentOutOfRangeException(vnydalay.kaikkoud("", 57570), vnydalay.kaikkoud("", 60337));
        if (groupSize == 0) return text;
        global::System.Text.StringBuilder result = new global::System.Text.StringBuilder();
        int start = 0;
        int length = text.Length;
        while (start < length) {
            if (start != 0) result.Append('-');
            // Full groups are cut while more text follows, and the last group takes whatever is
            // left. For example, "ABCDEFGHIJ" with size 4 gives "ABCD-EFGH-IJ". A length that
            // divides evenly ends without a trailing dash.
            if (start + groupSize < length) result.Append(text.Substring(start, groupSize));
            else result.Append(text.Substring(start, length - start));
            start += groupSize;
        }
        return result.ToString();
    }

    public static byte[] ComputeHardwareHash(vnydakts hardwareInfo, int components, byte[] salt) {
        global::System.Collections.Generic.List<string> list = new global::System.Collections.Generic.List<string>();
        // Each bit of components selects one vnydakts field, tested in the order 1, 2, 4, 8, 16,
        // 32. An empty selected field throws InvalidOperationException. Array fields add all of
        // their entries.
        if ((components & 1) == 1) {
            string first = hardwareInfo.wokymdga;
            if (first.Length == 0) throw new global::System.InvalidOperationException(vnydalay.kaikkoud("", 61417));
            list.Add(first);
        }
        if ((components & 2) == 2) {
            string[] second = hardwareInfo.wokymdgf;
            if (second.Length == 0) throw new global::System.InvalidOperationException(vnydalay.kaikkoud("", 63288));
            list.AddRange(second);
        }
        if ((components & 4) == 4) {
            string[] third = hardwareInfo.wokymdgg;
            if (third.Length == 0) throw new global::System.InvalidOperationException(vnydalay.kaikkoud("", 62369));
            list.AddRange(third);
        }
        if ((components & 8) == 8) {
            string fourth = hardwareInfo.wokymdgh;
            if (fourth.Length == 0) throw new global::System.InvalidOperationException(vnydalay.kaikkoud("", 60780));
            list.Add(fourth);
        }
        if ((components & 16) == 16) {
            string fifth = hardwareInfo.wokymdgi;
            if (fifth.Length == 0) throw new global::System.InvalidOperationException(vnydalay.kaikkoud("", 59087));
            list.Add(fifth);
        }
        if ((components & 32) == 32) {
            string sixth = hardwareInfo.wokymdfs;
            if (sixth.Length == 0) throw new global::System.InvalidOperationException(vnydalay.kaikkoud("", 58146));
            list.Add(sixth);
        }
        return HashComponents(list.ToArray(), salt);
    }

    /// <summary>
    /// Each component is prefixed with the salt, hashed, and XORed into a 16-byte accumulator.
    /// Because of the XOR, component order does not change the result, and two identical components
    /// cancel each other out.
    /// </summary>
    private static byte[] HashComponents(string[] components, byte[] salt) {
        byte[] result = new byte[16];
        if (salt == null) salt = new byte[0];
        // One hasher, built with the same constructor argument that GenerateKey and ValidateKey
        // use, is reused for every component.
        vnydakss hasher = new vnydakss(531495873);
        for (int i = 0; i < components.Length; i++) {
            string component = components[i];
            byte[] bytes = global::System.Text.Encoding.UTF8.GetBytes(component);
            bytes = Concat(salt, bytes);
            byte[] digest = hasher.lirnoaiy(bytes, 0, bytes.Length);
            result = XorInto(result, digest);
        }
        return result;
    }

    /// <summary>
    /// Works in place on target and returns it. source must be at least as long as target.
    /// </summary>
    private static byte[] XorInto(byte[] target, byte[] source) {
        for (int i = 0; i < target.Length; i++) target[i] ^= source[i];
        return target;
    }

    private static byte[] Concat(byte[] first, byte[] second) {
        byte[] result = new byte[first.Length + second.Length];
        first.CopyTo(result, 0);
        second.CopyTo(result, first.Length);
        return result;
    }
}
