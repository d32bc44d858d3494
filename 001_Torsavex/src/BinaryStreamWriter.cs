/*
 * Holds an output Stream, a text Encoding, a leave-open flag and a byte buffer, and offers Write
 * overloads for booleans, bytes, byte arrays, integers, strings, DateTime values and sized long
 * values, plus Flush and Dispose. Each method packs the instance and its arguments into an object
 * array and passes it to Dispatcher2.Invoke under its own key, so the behaviour of every write
 * lives behind that call. Only the constructors do work in place: they check and store the stream
 * and encoding and allocate the buffer.
 */
using System;
using System.IO;
using System.Text;

internal sealed class BinaryStreamWriter : IDisposable
{
	/// <summary>
	/// Uses UTF8 as the encoding and sets the leave-open flag by comparing IntConstants.Mask(0)
	/// with zero.
	/// </summary>
	public BinaryStreamWriter(Stream output) : this(output, Encoding.UTF8, IntConstants.Mask(0) != 0)
	{
	}

	public BinaryStreamWriter(Stream output, Encoding encoding, bool leaveOpen)
	{
		// A null stream or encoding throws ArgumentNullException before any field is set.
		if (output == null)
		{
			throw new ArgumentNullException(StringDecoder.Get("", 63411));
		}
		if (encoding == null)
		{
			throw new ArgumentNullException(StringDecoder.Get("", 58556));
		}
		this.stream = output;
		this.encoding = encoding;
		this.leaveOpen = leaveOpen;
		// The buffer size comes from IntConstants.Mask(48) and is fixed for the writer's lifetime,
		// since no shown code reallocates it.
		this.buffer = new byte[IntConstants.Mask(48)];
	}

	protected void Dispose(bool disposing)
	{
		Dispatcher2.Invoke("\uE2D7", new object[]
		{
			this,
			disposing
		});
	}

	public void Dispose()
	{
		Dispatcher2.Invoke("\uE2D8", new object[]
		{
			this
		});
	}

	public void Flush()
	{
		Dispatcher2.Invoke("\uE2D9", new object[]
		{
			this
		});
	}

	public void Write(bool value)
	{
		Dispatcher2.Invoke("\uE2DA", new object[]
		{
			this,
			value
		});
	}

	public void Write(long value, int size)
	{
		Dispatcher2.Invoke("\uE2DB", new object[]
		{
			this,
			value,
			size
		});
	}

	public void Write(byte value)
	{
		Dispatcher2.Invoke("\uE2DC", new object[]
		{
			this,
			value
		});
	}

	public void Write(byte[] value)
	{
		Dispatcher2.Invoke("\uE2DD", new object[]
		{
			this,
			value
		});
	}

	public void Write(short value)
	{
		Dispatcher2.Invoke("\uE2DE", new object[]
		{
			this,
			value
		});
	}

	public void Write(string value)
	{
		Dispatcher2.Invoke("\uE2DF", new object[]
		{
			this,
			value
		});
	}

	public void Write(uint value)
	{
		Dispatcher2.Invoke("\uE2E0", new object[]
		{
			this,
			value
		});
	}

	public void Write2(byte[] value)
	{
		Dispatcher2.Invoke("\uE2E1", new object[]
		{
			this,
			value
		});
	}

	public void Write(DateTime value)
	{
		Dispatcher2.Invoke("\uE2E2", new object[]
		{
			this,
			value
		});
	}

	public void Write2(DateTime value)
	{
		Dispatcher2.Invoke("\uE2E3", new object[]
		{
			this,
			value
		});
	}

	private void WritePacked(long value, int size)
	{
		Dispatcher2.Invoke("\uE2E4", new object[]
		{
			this,
			value,
			size
		});
	}

	private Stream stream;

	private Encoding encoding;

	private bool leaveOpen;

	private byte[] buffer;

	/// <summary>
	/// Not assigned in the constructor, so it starts at zero next to the newly allocated buffer.
	/// </summary>
	private int bufferLength;
}
