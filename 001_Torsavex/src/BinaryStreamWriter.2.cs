using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

internal sealed class BinaryStreamWriter : IDisposable
{
    #region Private Fields

    private Stream _output;
    private Encoding _encoding;
    private bool _leaveOpen;
    private byte[] _buffer;
    private int _disposed;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="BinaryStreamWriter"/> class based on the specified stream and using UTF-8 encoding.
    /// </summary>
    /// <param name="output">The output stream.</param>
    /// <exception cref="ArgumentNullException">The <paramref name="output"/> parameter is <b>null</b>.</exception>
    public BinaryStreamWriter(Stream output)
        : this(output, Encoding.UTF8, false)
    { }

    /// <summary>
    /// Initializes a new instance of the <see cref="BinaryStreamWriter"/> class based on the specified stream and character encoding.
    /// </summary>
    /// <param name="output">The output stream.</param>
    /// <param name="encoding">The character encoding to use.</param>
    /// <param name="leaveOpen"><b>true</b> to leave the stream open after the writer is disposed; otherwise, <b>false</b>.</param>
    /// <exception cref="ArgumentNullException">
    ///   <para><paramref name="output"/> is <b>null</b>.</para>
    ///   <para>-or-</para>
    ///   <para><paramref name="encoding"/> is <b>null</b>.</para>
    /// </exception>
    public BinaryStreamWriter(Stream output, Encoding encoding, bool leaveOpen)
    {
        if (output == null)
            throw new ArgumentNullException(nameof(output));

        if (encoding == null)
            throw new ArgumentNullException(nameof(encoding));

        _output = output;
        _encoding = encoding;
        _leaveOpen = leaveOpen;
        _buffer = new byte[32];
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Writes a one-byte <see cref="bool" /> value to the current stream, with 0 representing false and 1 representing true.
    /// </summary>
    /// <param name="value"></param>
    public void Write(bool value)
    {
        Write(value ? (byte)0x01 : (byte)0x00);
    }

    /// <summary>
    /// Writes an unsigned byte to the current stream and advances the stream position by one byte.
    /// </summary>
    /// <param name="value">The unsigned byte to write.</param>
    public void Write(byte value)
    {
        if (_disposed != 0)
        {
            return;
        }

        Debug.Assert(_output != null);

        _output.WriteByte(value);
    }

    /// <summary>
    /// Writes a byte array to the underlying stream.
    /// </summary>
    /// <param name="value">A byte array containing the data to write.</param>
    public void WriteBytes(byte[] value)
    {
        if (_disposed != 0)
        {
            return;
        }

        Debug.Assert(_output != null);

        if (value == null)
            throw new ArgumentNullException(nameof(value));

        _output.Write(value, 0, value.Length);
    }

    /// <summary>
    /// Writes a 2-byte signed integer to the current stream.
    /// </summary>
    /// <param name="value">The 2-byte signed integer to write.</param>
    public void Write(short value)
    {
        byte[] buffer = BitConverter.GetBytes(value);
        WriteBytes(buffer);
    }

    public void Write(long value, int count)
    {
        CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE2C5", new object[] { this, value, count });
    }

    /// <summary>
    /// Writes a string to the current stream, and advances the current position of the stream in accordance with the Encoding used and the specific characters being written to the stream.
    /// </summary>
    /// <param name="value">The value containing the string to write.</param>
    public void Write(string value)
    {
        if (value == null)
        {
            Write((byte)0xff); //null string
        }

        else if (value.Length == 0)
        {
            Write((byte)0x00); //string with the zero length
        }

        else
        {
            Write((byte)0x01); //value is not null or empty
            byte[] stringBytes = Encoding.UTF8.GetBytes(value);
            Write7BitEncodedInt64(stringBytes.Length); //length of the string of bytes

            WriteBytes(stringBytes);  //Write the strings bytes
        }
    }

    /// <summary>
    /// Writes a 4-byte unsigned integer to the current stream and advances the position of the stream by four bytes.
    /// </summary>
    /// <param name="value">The 4-byte unsigned integer to write.</param>
    public void Write(uint value)
    {
        byte[] buffer = BitConverter.GetBytes(value);
        WriteBytes(buffer);
    }

    public void Write(DateTime value)
    {
        long data = value.ToBinary();
        WriteBytes(BitConverter.GetBytes(data));
    }

    public void WriteDateTime(DateTime value)
    {
        CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE2CD", new object[] { this, value });
    }

    public void WriteByteArray(byte[] value)
    {
        WriteBytes(value);
    }

    public void Flush()
    {
        Debug.Assert(_output != null);

        _output.Flush();
    }

    /// <summary>
    /// Releases all resources used by this <see cref="BinaryStreamWriter" /> class.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);

        GC.SuppressFinalize(this);
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Releases the unmanaged resources used by the <see cref="BinaryStreamWriter" /> and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
    protected void Dispose(bool disposing)
    {
        if (Interlocked.CompareExchange(ref _disposed, 1, 0) == 1)
            return;

        if (!_leaveOpen)
        {
            _output.Close();
        }

        else if (disposing)
        {
            //pokud leaveOpen je true tak nastavime poziciu odkial by bol stream nacitany na 0
            _output.Position = 0;

            _output = null;
            _encoding = null;
            _buffer = null;
        }
    }

    #endregion

    #region Private Methods

    private void Write7BitEncodedInt64(long value)
    {
        ulong remaining = (ulong)value;

        while (remaining >= 0x80)
        {
            Write((byte)(remaining | 0x80));

            remaining >>= 7;
        }

        Write((byte)remaining);
    }

    #endregion
}
