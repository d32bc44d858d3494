using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

/// <summary>
/// Reads primitive data types as binary values in a specific encoding.
/// </summary>
internal sealed class BinaryStreamReader : IDisposable
{
    #region Private Fields

    private Stream _input;
    private Encoding _encoding;
    private bool _leaveOpen;
    private byte[] _buffer;
    private int _disposed;

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the underlying stream of the binary stream reader.
    /// </summary>
    public Stream BaseStream
    {
        get
        {
            if (_disposed != 0)
            {
                return null;
            }

            Debug.Assert(_input != null);

            return _input;
        }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="BinaryStreamReader"/> class based on the specified stream and using UTF-8 encoding.
    /// </summary>
    /// <param name="input">The input stream.</param>
    /// <exception cref="ArgumentNullException">The <paramref name="input"/> parameter is <b>null</b>.</exception>
    public BinaryStreamReader(Stream input)
        : this(input, Encoding.UTF8, false)
    { }

    /// <summary>
    /// Initializes a new instance of the <see cref="BinaryStreamReader"/> class based on the specified stream and character encoding.
    /// </summary>
    /// <param name="input">The input stream.</param>
    /// <param name="encoding">The character encoding to use.</param>
    /// <param name="leaveOpen"><b>true</b> to leave the stream open after the reader is disposed; otherwise, <b>false</b>.</param>
    /// <exception cref="ArgumentNullException">
    ///   <para><paramref name="input"/> is <b>null</b>.</para>
    ///   <para>-or-</para>
    ///   <para><paramref name="encoding"/> is <b>null</b>.</para>
    /// </exception>
    public BinaryStreamReader(Stream input, Encoding encoding, bool leaveOpen)
    {
        if (input == null)
            throw new ArgumentNullException(nameof(input));

        if (encoding == null)
            throw new ArgumentNullException(nameof(encoding));

        _input = input;
        _encoding = encoding;
        _leaveOpen = leaveOpen;
        _buffer = new byte[32];
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Reads a <see cref="bool" /> from the current stream and advances the current position of the stream by one byte.
    /// </summary>
    /// <returns><c>true</c> if the byte is not zero; otherwise, <c>false</c>.</returns>
    public bool ReadBoolean()
    {
        byte result = ReadByte();

        return result == 0 ? false : true;
    }

    /// <summary>
    /// Reads a byte from the current stream and advances the current position of the stream by one byte.
    /// </summary>
    /// <returns>The next byte read from the current stream.</returns>
    /// <remarks>If you have to read few bytes you are able to use <see cref="ReadBytes(int)" /> method.</remarks>
    public byte ReadByte()
    {
        int result = BaseReadByte();

        if (result == -1)
            throw new EndOfStreamException();

        return (byte)result;
    }

    /// <summary>
    /// Reads the specified number of bytes from the current stream into a byte array and advances the current position by that number of bytes.
    /// </summary>
    /// <param name="count">The number of bytes to read.</param>
    /// <returns>A byte array containing data read from the underlying stream.</returns>
    /// <exception cref="EndOfStreamException">The end of the stream is reached.</exception>
    public byte[] ReadBytes(int count)
    {
        byte[] buffer = BaseReadBytes(count);

        if (buffer.Length != count)
            throw new EndOfStreamException();

        return buffer;
    }

    /// <summary>
    /// Reads a 8-byte signed integer from the current stream and advances the current position of the stream by eight bytes.
    /// </summary>
    /// <returns>A 8-byte signed integer read from the current stream.</returns>
    /// <exception cref="EndOfStreamException">The end of the stream is reached.</exception>
    public long ReadInt64()
    {
        return BitConverter.ToInt64(ReadBytes(sizeof(long)), 0);
    }

    /// <summary>
    /// Reads a string from the current stream and advances the current position of the stream by number of string length.
    /// </summary>
    /// <returns>The string being read.</returns>
    public string ReadString()
    {
        //is this string null or empty
        byte check = ReadByte();

        if (check == 0xff)
            return null;

        if (check == 0)
            return string.Empty;

        //this is the string's length
        long encodedLength = Read7BitEncodedInt64();

        if (encodedLength < 0 || encodedLength > int.MaxValue)
            throw new FormatException();

        int length = (int)encodedLength;

        //no bytes to read, this is a normal empty string
        if (length == 0)
            return string.Empty;

        Stream input = BaseStream;

        if (input != null && input.CanSeek && length > input.Length - input.Position)
            throw new EndOfStreamException();

        //start reading bytes
        byte[] buffer = ReadBytes(length);
        return Encoding.UTF8.GetString(buffer, 0, buffer.Length);
    }

    /// <summary>
    /// Reads a 2-byte unsigned integer from the current stream using little-endian encoding and advances the position of the stream by two bytes.
    /// </summary>
    /// <returns>A 2-byte unsigned integer read from this stream.</returns>
    public ushort ReadUInt16()
    {
        return BitConverter.ToUInt16(ReadBytes(sizeof(ushort)), 0);
    }

    /// <summary>
    /// Reads a 4-byte unsigned integer from the current stream and advances the position of the stream by four bytes.
    /// </summary>
    /// <returns>A 4-byte unsigned integer read from this stream.</returns>
    /// <exception cref="EndOfStreamException">The end of the stream is reached.</exception>
    public uint ReadUInt32()
    {
        return BitConverter.ToUInt32(ReadBytes(sizeof(uint)), 0);
    }

    public DateTime ReadDateTime()
    {
        long binary = ReadInt64();

        return DateTime.FromBinary(binary);
    }

    public byte[] ReadAllBytes()
    {
        return ReadBytes((int)(BaseStream.Length - BaseStream.Position));
    }

    public long ReadBits(int count)
    {
        return (long)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE2B4", new object[] { this, count });
    }

    public DateTime ReadTimestamp()
    {
        return (DateTime)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE2BB", new object[] { this });
    }

    /// <summary>
    /// Releases all resources used by this <see cref="BinaryStreamReader" /> class.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);

        GC.SuppressFinalize(this);
    }

    #endregion

    #region Internal Methods

    internal static void ResetState()
    {
        CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE2B1", new object[0]);
    }

    internal void Reset()
    {
        CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE2B2", new object[] { this });
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Releases the unmanaged resources used by the <see cref="BinaryStreamReader" /> and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
    protected void Dispose(bool disposing)
    {
        if (Interlocked.CompareExchange(ref _disposed, 1, 0) == 1)
            return;

        if (!_leaveOpen)
        {
            _input.Close();
        }
        else if (disposing)
        {
            //pokud leaveOpen je true a stream podporuje seek, tak nastavime poziciu odkial by bol stream nacitany na 0
            if (_input.CanSeek)
                _input.Position = 0;

            _input = null;
            _encoding = null;
            _buffer = null;
        }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Reads a byte from the current stream and advances the current position of the stream by one byte.
    /// </summary>
    /// <returns>The next byte read from the current stream.</returns>
    /// <remarks>If you have to read few bytes you are able to use <see cref="ReadBytes(int)"/> method.</remarks>
    private int BaseReadByte()
    {
        if (_disposed != 0)
        {
            return 0;
        }

        Debug.Assert(_input != null);

        return _input.ReadByte();
    }

    /// <summary>
    /// Reads the specified number of bytes from the current stream into a byte array and advances the current position by that number of bytes.
    /// </summary>
    /// <param name="count">The number of bytes to read.</param>
    /// <returns>A byte array containing data read from the underlying stream. This might be less than the number of bytes requested if the end of the stream is reached.</returns>
    private byte[] BaseReadBytes(int count)
    {
        if (_disposed != 0)
        {
            return null;
        }

        Debug.Assert(_input != null);

        if (count == 0)
            return new byte[0];

        byte[] result = new byte[count];

        int numread = 0;

        do
        {
            int n = _input.Read(result, numread, count);

            if (n == 0)
                break;

            numread += n;
            count -= n;

        }
        while (count > 0);

        if (numread != result.Length)
        {
            byte[] copy = new byte[numread];

            Array.Copy(result, 0, copy, 0, numread);

            result = copy;
        }

        return result;
    }

    /// <summary>
    /// Reads a 7-bit encoded integer from the current stream.
    /// </summary>
    /// <returns>The integer read from the current stream.</returns>
    private long Read7BitEncodedInt64()
    {
        long result = 0;
        int shift = 0;
        byte b;

        do
        {
            if (shift > 63)
                throw new FormatException();

            b = ReadByte();

            result |= (long)(b & 0x7f) << shift;

            shift += 7;
        }
        while ((b & 0x80) != 0);

        return result;
    }

    #endregion
}
