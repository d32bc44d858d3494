/*
 * Builds and checks licence keys written as strings of symbols from one alphabet. A key holds one
 * symbol per id byte, then four symbols carrying an integer value XORed with a 20-bit hash of the
 * leading id symbols, then two symbols per machine-data byte, then five checksum symbols taken
 * from a seeded HashedGuidGenerator digest. EncodeKey writes that layout, and ValidateKey rebuilds
 * the id symbols and checksum from the caller's id and machine data and compares them.
 * ParseKeyValue and HexToBytes read the value and machine-data sections back, assuming a 16-symbol
 * id. BuildHardwareKey reduces selected hardware identifiers to a 16-byte salted digest.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Torsavex.Licensing;

internal static class KeyCodec
{
    /// <summary>
    /// Alphabet for every key symbol: its length is the modulus that maps hash bytes to symbols, it
    /// is the digit set passed to BaseConverter, and its first character pads the value and
    /// machine-data sections.
    /// </summary>
    private static readonly string Symbols =
        StringTable3.GetString(3967);

    /// <summary>
    /// Entries are picked by id byte modulo the table length, and each of an entry's four bytes is
    /// mixed with that id byte; EncodeKey and ValidateKey must index the same table or existing
    /// keys stop matching.
    /// </summary>
    private static readonly int[] ScrambleTable = new[]
                                                                   {
                                                                       -442414006, 936636726, -1679596603,
                                                                       1350301598, -1140100757,
                                                                       506191622, -96360328, -1755418106,
                                                                       1657219311, -1980732419,
                                                                       1105230800, -846161360, 1680005145, -1250649290,
                                                                       -1362257003,
                                                                       1580698664, 462081679, -1384156985, 1029727464,
                                                                       1516366450,
                                                                       -2104362257, -1613600914, -1793241273,
                                                                       587859941,
                                                                       -1763815255, -546430535, 1607814327,
                                                                       1487025696,
                                                                       525286443, -479019517, -1118493949, 819132365,
                                                                       -1769849382,
                                                                       167762543, -1756838276, 1882774117,
                                                                       -1046078627,
                                                                       964460570, 1281637451, -363234746, 691953644,
                                                                       288512328,
                                                                       -1935548147, 39035205, 1363603177, -258331785,
                                                                       -1843551003,
                                                                       -915106307, 54978621, 1930940691, 104626123,
                                                                       -424906023,
                                                                       -1947834278, 1065240466, -1505904808,
                                                                       -1524670771,
                                                                       926342087, -57699580, -192501397, 576785624,
                                                                       -2139397367,
                                                                       695712998, -1225754489, -460835761,
                                                                       -2019417487,
                                                                       -2002751591, 888757763, -1349510970, -409371596,
                                                                       -192496572,
                                                                       -689025178, -1995320827, 517817501, 1654503819,
                                                                       -300272545,
                                                                       -580412751, -1706247866, -174692427,
                                                                       -37413367,
                                                                       1826034277, -395208004, -1425902416, 1191412546,
                                                                       -48376957,
                                                                       467570909, 1618003449, 414629864, -1139050396,
                                                                       1523591642,
                                                                       1084280826, -1824746380, -194529087, 2056701238,
                                                                       129350138,
                                                                       -589438821, -825613105, 233128394, 1194893868,
                                                                       -1193684686,
                                                                       -242048343
                                                                   };

    /// <summary>
    /// Appends id symbols, four value symbols, two symbols per machine-data byte and five checksum
    /// symbols, with no separators; a null machineData counts as empty, so a 16-byte id yields the
    /// 25 symbols the parsing methods expect. The checksum covers a parallel byte buffer holding
    /// the low byte of each id and value symbol plus the raw machine-data bytes, which ValidateKey
    /// rebuilds identically.
    /// </summary>
    public static string EncodeKey(int value, byte[] id, byte[] machineData)
    {
        if (machineData == null)
        {
            machineData = new byte[0];
        }

        StringBuilder sb = new StringBuilder();
        int cryptoByteCount = ScrambleTable.Length;
        int cryptoTextCount = Symbols.Length;

        // Checksum input in fixed order: id section, four value bytes, then machine data, the same
        // order ValidateKey fills its buffer.
        byte[] encryptedBytes = new byte[id.Length + 4 + machineData.Length];

        // encode id with encrypted crypto symbols
        for (int i = 0; i < id.Length; i++)
        {
            int cryptoIndex = ScrambleTable[id[i] % cryptoByteCount];

            // Each term is the id byte XORed with one byte of the table entry, since & and >> bind
            // tighter than ^; the first two terms are ORed, the last two are ORed, and the two
            // results are XORed and cut to a byte.
            byte idByteXorWithCryptoByte =
                (byte)(((id[i] ^ cryptoIndex & 0xFF) | (id[i] ^ cryptoIndex >> 8 & 0xFF)) ^
                       ((id[i] ^ cryptoIndex >> 16 & 0xFF) | (id[i] ^ cryptoIndex >> 24 & 0xFF)));

            // ValidateKey recomputes this index and compares symbol by symbol, so the mapping must
            // stay deterministic.
            int cryptoIndexPosition = idByteXorWithCryptoByte % cryptoTextCount;

            char encryptedChar = Symbols[cryptoIndexPosition];

            // Only the character's low byte enters the buffer, matching what ParseKeyValue and
            // ValidateKey later read from the key text.
            encryptedBytes[i] = (byte)(encryptedChar & 0xFF);

            sb.Append(encryptedChar);
        }

        // take the low 20 bits of the id symbols and combine them with the value
        int idTimeStampHash = BitConverter.ToInt32(encryptedBytes, 0) & 0xFFFFF;

        // The XOR is undone by the same XOR in ParseKeyValue: value 5 with a hash of 0x12345 is
        // stored as 0x12340, and 0x12340 ^ 0x12345 gives 5 back. Short encodings are left-padded
        // with the first symbol to four characters.
        string cryptedTimestamp = BaseConverter.Encode(value ^ idTimeStampHash, Symbols).PadLeft(
            4,
            Symbols[0]);

        // Only the first four characters are written, so the value section is always four symbols
        // wide, which ParseKeyValue's Substring(16, 4) relies on.
        for (int i = 0; i < 4; i++)
        {
            char encryptredTimeStampChar = cryptedTimestamp[i];

            encryptedBytes[i + id.Length] = (byte)(encryptredTimeStampChar & 0xFF);

            sb.Append(encryptredTimeStampChar);
        }

        // encode machine data
        string temp = null;
        for (int i = 0; i < machineData.Length; i++)
        {
            byte byteToEncrypt = machineData[i];

            // The raw byte, not its symbols, enters the checksum buffer, so ValidateKey can check
            // a key against caller-supplied machine data without reading this section.
            encryptedBytes[i + id.Length + 4] = byteToEncrypt;

            // Each byte becomes two symbols after padding; HexToBytes reads this section back two
            // symbols at a time.
            temp = BaseConverter.Encode(byteToEncrypt, Symbols).PadLeft(
                2,
                Symbols[0]);

            sb.Append(temp);
        }

        // append checksum symbols
        byte[] csBytes = (new HashedGuidGenerator(531495873)).Update(
            encryptedBytes, 0, encryptedBytes.Length);

        // Digest bytes 0, 4, 9, 13 and 15, each reduced modulo the alphabet length, become the
        // last five symbols; ValidateKey checks them at positions length-5 through length-1 in
        // this order.
        sb.Append(Symbols[(int)csBytes[0] % cryptoTextCount]);
        sb.Append(Symbols[(int)csBytes[4] % cryptoTextCount]);
        sb.Append(Symbols[(int)csBytes[9] % cryptoTextCount]);
        sb.Append(Symbols[(int)csBytes[13] % cryptoTextCount]);
        sb.Append(Symbols[(int)csBytes[15] % cryptoTextCount]);

        return sb.ToString();
    }

    /// <summary>
    /// Recovers the value EncodeKey stored, returning -1 when the key is under 25 symbols or the
    /// value section fails to decode. It assumes a 16-symbol id: the hash comes from the low bytes
    /// of the first four characters, mirroring the encoder's buffer, and the value is read at
    /// offset 16. No checksum is checked here; ValidateKey does that.
    /// </summary>
    public static int ParseKeyValue(string key)
    {
        // All offsets below apply to the key after this removal.
        key = key.Replace(StringTable3.GetString(3610), string.Empty);

        if (key.Length < 25)
        {
            return -1;
        }

        byte[] highBytes = new byte[4];
        for (int i = 0; i < 4; i++)
        {
            highBytes[i] = (byte)(key[i] & 0xFF);
        }

        // Same 20-bit mask as EncodeKey, so the XOR below cancels the encoder's mask exactly.
        int idTimestampHash = BitConverter.ToInt32(highBytes, 0) & 0xFFFFF;

        // decode the value symbols
        int epochTimestampNow;
        if (!BaseConverter.TryDecodeInt(key.Substring(16, 4), Symbols, out epochTimestampNow))
        {
            return -1;
        }

        return epochTimestampNow ^ idTimestampHash;
    }

    /// <summary>
    /// Decodes the machine-data section, the symbols between the 20 leading ones (16 id plus 4
    /// value) and the 5 checksum symbols, two symbols per byte.
    /// </summary>
    public static byte[] HexToBytes(string key)
    {
        key = key.Replace(StringTable3.GetString(3608), string.Empty);

        var lengthOfMachineData = key.Length - 25;

        // Example: a 31-symbol key leaves 6 symbols and gives 3 bytes; a 30-symbol key leaves 5,
        // an odd count, and returns an empty array, as does a 25-symbol key.
        if (lengthOfMachineData % 2 != 0 || lengthOfMachineData <= 0)
        {
            return new byte[0];
        }

        byte[] result = new byte[lengthOfMachineData / 2];

        var sb = key.Substring(20, lengthOfMachineData);

        int val;
        for (int i = 0; i < sb.Length; i += 2)
        {
            // A pair that fails to decode is skipped, leaving 0 in its slot instead of shortening
            // the result, so byte positions stay aligned.
            if (!BaseConverter.TryDecodeInt(sb.Substring(i, 2), Symbols, out val))
            {
                continue;
            }

            result[i / 2] = (byte)val;
        }

        return result;
    }

    /// <summary>
    /// Returns true only if every id symbol matches what EncodeKey would produce for id and all
    /// five checksum symbols match a digest over the id bytes, the key's own four value symbols and
    /// the caller's machineData. The value and machine-data symbols are not compared one by one;
    /// they are covered only through the checksum.
    /// </summary>
    public static bool ValidateKey(string key, byte[] id, byte[] machineData)
    {
        key = key.Replace(StringTable3.GetString(3606), string.Empty);

        if (key.Length < 25)
        {
            return false;
        }

        if (machineData == null)
        {
            machineData = new byte[0];
        }

        // rebuild the id symbols
        int cryptoByteCount = ScrambleTable.Length;
        int cryptoTextCount = Symbols.Length;

        byte[] bytes = new byte[id.Length + 4 + machineData.Length];

        for (int i = 0; i < id.Length; i++)
        {
            int cryptoIndex = ScrambleTable[id[i] % cryptoByteCount];

            byte idByteXorWithCryptoByte =
                (byte)(((id[i] ^ cryptoIndex & 0xFF) | (id[i] ^ cryptoIndex >> 8 & 0xFF)) ^
                       ((id[i] ^ cryptoIndex >> 16 & 0xFF) | (id[i] ^ cryptoIndex >> 24 & 0xFF)));

            int cryptoPos = idByteXorWithCryptoByte % cryptoTextCount;

            // The first mismatching id symbol fails at once, before any digest is computed.
            if (Symbols[cryptoPos] == key[i])
            {
                bytes[i] = (byte)(key[i] & 0xFF);
            }
            else
            {
                return false;
            }
        }

        for (int i = 0; i < 4; i++)
        {
            // Value symbols are copied from the key as found at offset id.Length, so they must sit
            // directly after the id section.
            bytes[i + id.Length] = (byte)(key[i + id.Length] & 0xFF);
        }

        for (int i = 0; i < machineData.Length; i++)
        {
            // Machine data comes from the argument, not the key, so the checksum only matches the
            // bytes the key was encoded with.
            bytes[i + id.Length + 4] = machineData[i];
        }

        // now check checksum control symbols
        int length = key.Length;

        // A fresh generator with the encoder's seed, so identical buffers give identical digests.
        byte[] csBytes = (new HashedGuidGenerator(531495873)).Update(
            bytes, 0, bytes.Length);

        // Checksum symbols are located from the end of the key, so this holds whatever the
        // machine-data length.
        if (Symbols[(int)csBytes[0] % cryptoTextCount] != key[length - 5])
        {
            return false;
        }

        if (Symbols[(int)csBytes[4] % cryptoTextCount] != key[length - 4])
        {
            return false;
        }

        if (Symbols[(int)csBytes[9] % cryptoTextCount] != key[length - 3])
        {
            return false;
        }

        if (Symbols[(int)csBytes[13] % cryptoTextCount] != key[length - 2])
        {
            return false;
        }

        if (Symbols[(int)csBytes[15] % cryptoTextCount] != key[length - 1])
        {
            return false;
        }

        return true;
    }

    // Inserts dashes between groups of the given size
    public static string SplitIntoGroups(string key, int groupSize)
    {
        if (key == null)
        {
            throw new ArgumentNullException(StringTable3.GetString(3604));
        }

        if (groupSize < 0)
        {
            throw new ArgumentOutOfRangeException(
                StringTable3.GetString(3600),
                StringTable3.GetString(3686));
        }

        // Zero means no grouping; returning here also keeps the loop below from never advancing.
        if (groupSize == 0)
        {
            return key;
        }

        StringBuilder sb = new StringBuilder();

        int position = 0;

        int length = key.Length;

        // For "ABCDEFG" and 3: ABC since 0+3<7, DEF since 6<7, then at position 6 the remainder G,
        // giving ABC-DEF-G. A key that divides exactly ends without a trailing dash, and an empty
        // key gives an empty string.
        while (position < length)
        {
            if (position != 0)
            {
                sb.Append('-');
            }

            // The last group may be shorter; taking length - position avoids reading past the end.
            if (position + groupSize < length)
            {
                sb.Append(key.Substring(position, groupSize));
            }
            else
            {
                sb.Append(key.Substring(position, length - position));
            }

            position += groupSize;
        }

        return sb.ToString();
    }

    /// <summary>
    /// Gathers identifiers for each flag set in components, in the fixed order CPU, Ethernet, disk,
    /// motherboard, BIOS, system name, and hashes them with salt into 16 bytes. A selected
    /// component that reports an empty value throws InvalidOperationException rather than being
    /// left out. Ethernet and disk add every entry their arrays hold.
    /// </summary>
    public static byte[] BuildHardwareKey(ISystemInformation systemInformation, HardwareComponents components, byte[] salt)
    {
        List<string> input = new List<string>();

        if ((components & HardwareComponents.Cpu) == HardwareComponents.Cpu)
        {
            string processorId = systemInformation.ProcessorId;
            if (processorId.Length == 0)
            {
                throw new InvalidOperationException(
                    StringTable3.GetString(3659));
            }

            input.Add(processorId);
        }

        if ((components & HardwareComponents.Ethernet) == HardwareComponents.Ethernet)
        {
            var ethernetAdapters = systemInformation.EthernetCards;
            if (ethernetAdapters.Length == 0)
            {
                throw new InvalidOperationException(
                    StringTable3.GetString(4010));
            }

            input.AddRange(ethernetAdapters);
        }

        if ((components & HardwareComponents.Disk) == HardwareComponents.Disk)
        {
            string[] diskserial = systemInformation.DiskSerialNumbers;
            if (diskserial.Length == 0)
            {
                throw new InvalidOperationException(
                    StringTable3.GetString(3987));
            }

            input.AddRange(diskserial);
        }

        if ((components & HardwareComponents.Motherboard) == HardwareComponents.Motherboard)
        {
            string motherboardserial = systemInformation.MotherboardSerialNumber;

            if (motherboardserial.Length == 0)
            {
                throw new InvalidOperationException(
                    StringTable3.GetString(4042));
            }

            input.Add(motherboardserial);
        }

        if ((components & HardwareComponents.Bios) == HardwareComponents.Bios)
        {
            string motherboardserial = systemInformation.BiosSerialNumber;

            if (motherboardserial.Length == 0)
            {
                throw new InvalidOperationException(
                    StringTable3.GetString(3875));
            }

            input.Add(motherboardserial);
        }

        if ((components & HardwareComponents.SystemName) == HardwareComponents.SystemName)
        {
            string systemName = systemInformation.SystemName;
            if (systemName.Length == 0)
            {
                throw new InvalidOperationException(
                    StringTable3.GetString(3841));
            }

            input.Add(systemName);
        }

        return ComputeHardwareHash(input.ToArray(), salt);
    }

    /// <summary>
    /// Each value is prefixed with salt, digested, and XORed into a 16-byte accumulator, reusing
    /// one generator instance for every value; a null salt counts as empty.
    /// </summary>
    private static byte[] ComputeHardwareHash(string[] values, byte[] salt)
    {
        // The accumulator starts at zero, so an empty values array returns sixteen zero bytes.
        byte[] csBytes = new byte[16];

        byte[] bytes;

        if (salt == null)
        {
            salt = new byte[0];
        }

        HashedGuidGenerator cr =
            new HashedGuidGenerator(531495873);

        foreach (string str in values)
        {
            bytes = Encoding.UTF8.GetBytes(str);
            bytes = Concat(salt, bytes);
            bytes = cr.Update(bytes, 0, bytes.Length);
            // XorBytes reads only the first 16 digest bytes, the same length the checksum code
            // relies on by indexing byte 15.
            csBytes = XorBytes(csBytes, bytes);
        }

        return csBytes;
    }

    /// <summary>
    /// Overwrites target in place with target XOR source and returns that same array; source must
    /// be at least as long as target.
    /// </summary>
    private static byte[] XorBytes(byte[] target, byte[] source)
    {
        for (int i = 0; i < target.Length; i++)
        {
            target[i] = (byte)(target[i] ^ source[i]);
        }

        return target;
    }

    /// <summary>
    /// Returns a new array with first followed by second; ComputeHardwareHash passes salt first, so
    /// the salt prefixes each value.
    /// </summary>
    private static byte[] Concat(byte[] first, byte[] second)
    {
        byte[] array = new byte[first.Length + second.Length];
        first.CopyTo(array, 0);
        second.CopyTo(array, first.Length);
        return array;
    }
}
