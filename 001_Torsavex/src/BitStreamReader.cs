/// <summary>
/// Reads values most-significant-bit first from a stream, so callers can mix sub-byte fields from
/// ReadBits and ReadBoolean with big-endian integers, packed lengths, strings and dates. A small
/// buffer holds the fetched bytes, and _bitPosition counts the bits already used from _buffer[0];
/// zero means the reader is on a byte boundary with nothing pending. Each typed read first calls
/// EnsureBits to fetch only the missing whole bytes. It then either decodes the buffer directly
/// when aligned, or calls TakeBits, which joins bits across bytes through ExtractBits and carries a
/// partly used last byte back into _buffer[0].
/// </summary>
internal sealed class BitStreamReader : System.IDisposable {
    private System.IO.Stream _input;
    private System.Text.Encoding _encoding;
    private bool _leaveOpen;
    /// <summary>
    /// Ten bytes covers the largest case: a partly used _buffer[0] plus eight bytes fetched for a
    /// 64-bit read.
    /// </summary>
    private byte[] _buffer;
    /// <summary>
    /// Bits of _buffer[0] already consumed, from 0 to 7.
    /// </summary>
    private int _bitPosition;
    public System.IO.Stream BaseStream {
        get {
            return _input;
        }
    }
    public BitStreamReader(System.IO.Stream input) : this(input, System.Text.Encoding.UTF8, false) {
    }
    public BitStreamReader(System.IO.Stream input, System.Text.Encoding encoding, bool leaveOpen) {
        if (input == null) {
            throw new System.ArgumentNullException("input");
        }
        if (encoding == null) {
            throw new System.ArgumentNullException("encoding");
        }
        _input = input;
        _leaveOpen = leaveOpen;
        _encoding = encoding;
        _buffer = new byte[10];
    }
    protected void Dispose(bool disposing) {
        if (disposing) {
            if (_input != null) {
                if (!_leaveOpen) {
                    _input.Close();
                }
                _input = null;
            }
        }
        _input = null;
        _encoding = null;
    }
    public void Dispose() {
        System.GC.SuppressFinalize(this);
        Dispose(true);
    }
    internal static void ThrowEndOfStream() {
        throw new System.IO.EndOfStreamException("BitStream has been exhausted.");
    }
    /// <summary>
    /// Dropping the pending bits of _buffer[0] makes the next read fetch a fresh byte from the
    /// stream.
    /// </summary>
    internal void AlignToByte() {
        _bitPosition = 0;
    }
    public bool ReadBoolean() {
        EnsureBits(1);
        return TakeBits(1) > 0L;
    }
    public long ReadBits(int numBits) {
        if (numBits <= 0 || numBits > 64) {
            throw new System.ArgumentOutOfRangeException("numBits");
        }
        EnsureBits(numBits);
        return TakeBits(numBits);
    }
    public byte ReadByte() {
        EnsureBits(8);
        // When aligned, EnsureBits has just put the byte in _buffer[0] and the position stays 0,
        // so it is returned as is.
        if (_bitPosition != 0) {
            return (byte)TakeBits(8);
        }
        return _buffer[0];
    }
    public byte[] ReadBytes(int count) {
        if (count < 0) {
            throw new System.ArgumentOutOfRangeException("count");
        }
        if (count == 0) {
            return new byte[0];
        }
        bool canSeek = _input.CanSeek;
        // A seekable stream is checked for enough remaining bytes up front and gets an exact-size
        // array; otherwise the array starts at no more than 4096 bytes and doubles, capped at
        // count, as data arrives.
        if (canSeek && count > _input.Length - _input.Position) {
            ThrowEndOfStream();
        }
        byte[] array = new byte[canSeek ? count : System.Math.Min(count, 4096)];
        // On a byte boundary the bytes come straight from the stream and bypass _buffer; otherwise
        // each byte is assembled from bits.
        if (_bitPosition == 0) {
            int offset = 0;
            while (offset < count) {
                if (offset == array.Length) {
                    System.Array.Resize(ref array, (int)System.Math.Min((long)count, (long)array.Length * 2));
                }
                int read = _input.Read(array, offset, array.Length - offset);
                if (read <= 0) {
                    ThrowEndOfStream();
                }
                offset += read;
            }
        } else {
            for (int i = 0; i < count; i++) {
                if (i == array.Length) {
                    System.Array.Resize(ref array, (int)System.Math.Min((long)count, (long)array.Length * 2));
                }
                EnsureBits(8);
                array[i] = (byte)TakeBits(8);
            }
        }
        return array;
    }
    public int ReadInt32() {
        EnsureBits(32);
        if (_bitPosition != 0) {
            return (int)TakeBits(32);
        }
        // Big-endian, so _buffer[0] is the most significant byte.
        return _buffer[3] | _buffer[2] << 8 | _buffer[1] << 16 | _buffer[0] << 24;
    }
    public long ReadInt64() {
        EnsureBits(64);
        if (_bitPosition == 0) {
            uint num = _buffer[7] | (uint)_buffer[6] << 8 | (uint)_buffer[5] << 16 | (uint)_buffer[4] << 24;
            return (long)(_buffer[3] | _buffer[2] << 8 | _buffer[1] << 16 | _buffer[0] << 24) << 32 | num;
        }
        return TakeBits(64);
    }
    public ushort ReadUInt16() {
        EnsureBits(16);
        if (_bitPosition != 0) {
            return (ushort)TakeBits(16);
        }
        return (ushort)(_buffer[1] | _buffer[0] << 8);
    }
    public string ReadString() {
        // The prefix counts bytes, not characters, and they are decoded with the encoding given at
        // construction.
        uint num = ReadPackedUInt32();
        if (num == 0) {
            return string.Empty;
        }
        byte[] bytes = ReadBytes((int)num);
        return _encoding.GetString(bytes, 0, bytes.Length);
    }
    public System.DateTime ReadShortDate() {
        ushort num = ReadUInt16();
        // The word packs 5 bits of day, 4 of month and 7 of year after 2000; for example, 0x1A6F
        // gives 2013-03-15.
        int day = num & 0x1F;
        int month = (num >> 5) & 0xF;
        return new System.DateTime((num >> 9) + 2000, month, day);
    }
    public System.DateTime ReadDate() {
        uint year = ReadPackedUInt32();
        // Only the day and month bits of this word are used.
        ushort num = ReadUInt16();
        int day = num & 0x1F;
        int month = (num >> 5) & 0xF;
        return new System.DateTime((int)year, month, day);
    }
    public uint ReadPackedUInt32() {
        // The top bits of the first byte set the width: 0 means 7 bits in one byte, 10 means 14
        // bits over two bytes, and 11 means 30 bits over four. For example, 0x81 0x02 gives 258.
        byte b = ReadByte();
        if ((b & 0x80) == 0) {
            return b;
        }
        if ((b & 0x40) == 0) {
            return (b & 0x7Fu) << 8 | ReadByte();
        }
        // Operands evaluate left to right, so the ReadByte calls consume bytes in stream order.
        return (b & 0x3Fu) << 24 | (uint)ReadByte() << 16 | (uint)ReadByte() << 8 | ReadByte();
    }
    public byte[] ReadPrefixedBytes() {
        int num = (int)ReadPackedUInt32();
        if (num <= 0) {
            return new byte[0];
        }
        // Payloads longer than 255 bytes start at the next byte boundary, and any pending bits are
        // discarded.
        if (num > 255) {
            AlignToByte();
        }
        return ReadBytes(num);
    }
    private void EnsureBits(int numBits) {
        int num = ((_bitPosition != 0) ? (8 - _bitPosition) : 0);
        if (numBits > num) {
            int num2 = numBits - num;
            // The shortfall is rounded up to whole bytes; for example, 7 bits with 5 available
            // needs 1 byte.
            int num3 = num2 / 8 + ((num2 % 8 == 0) ? 0 : 1);
            // Fetched bytes go after a partly used _buffer[0] so it is kept. A single Read must
            // return all of them, or end-of-stream is thrown.
            if (_input.Read(_buffer, (_bitPosition != 0) ? 1 : 0, num3) != num3) {
                ThrowEndOfStream();
            }
        }
    }
    private long TakeBits(int numBits) {
        int num = 8 - _bitPosition;
        if (numBits < num) {
            long num2 = ExtractBits(0, _bitPosition, numBits);
            _bitPosition += numBits;
            return num2;
        }
        long num3 = ExtractBits(0, _bitPosition, num);
        _bitPosition = 0;
        // Whole bytes come next from _buffer[1] onward, and any remainder comes from the following
        // byte.
        int num4 = numBits - num;
        if (num4 == 0) {
            return num3;
        }
        int num5 = num4 / 8;
        for (int i = 0; i < num5; i++) {
            num3 <<= 8;
            num3 |= _buffer[i + 1];
        }
        _bitPosition = num4 % 8;
        if (_bitPosition > 0) {
            int num6 = num5 + 1;
            num3 <<= _bitPosition;
            num3 |= (byte)ExtractBits(num6, 0, _bitPosition);
            // At position 3, ReadBits(7) takes 5 bits from _buffer[0] and the top 2 bits of
            // _buffer[1]. It then moves _buffer[1] to the front with position 2.
            _buffer[0] = _buffer[num6];
        }
        return num3;
    }
    private int ExtractBits(int index, int offset, int length) {
        // The field is shifted down to the low bits and masked to its length; for example, offset
        // 3 and length 5 shift by 0 and mask with 0x1F.
        int num = 8 - length;
        return _buffer[index] >> num - offset & (0xFF >> num);
    }
}
