/*
 * Base for forward-only read streams: a subclass supplies ReadByte, and Read fills a buffer from
 * it one byte at a time. Seeking, Length, Position, SetLength and Write throw
 * NotSupportedException, and Flush does nothing. Close sets a flag that turns CanRead false, then
 * calls Stream.Close.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.IO;
using System.Runtime.CompilerServices;

internal abstract class BaseInputStream : Stream
{
	private bool closed;

	public sealed override bool CanRead => !closed;

	public sealed override bool CanSeek => false;

	public sealed override bool CanWrite => false;

	public override void Close()
	{
		closed = true;
		base.Close();
	}

	public sealed override void Flush()
	{
	}

	public sealed override long Length
	{
		get
		{
			throw new NotSupportedException();
		}
	}

	public sealed override long Position
	{
		get
		{
			throw new NotSupportedException();
		}
		set
		{
			throw new NotSupportedException();
		}
	}

	/// <summary>
	/// A subclass must override ReadByte, because Stream's default ReadByte calls Read. The loop
	/// stops at -1 (end of stream). An IOException after at least one byte is swallowed, so the
	/// caller gets the bytes already copied. Only a failure on the first byte is rethrown; for
	/// example, offset 4, count 10 and a failure after 3 bytes returns 3.
	/// </summary>
	public override int Read(byte[] buffer, int offset, int count)
	{
		int num = offset;
		try
		{
			int num2 = offset + count;
			while (num < num2)
			{
				int num3 = ReadByte();
				if (num3 == -1)
				{
					break;
				}
				buffer[num++] = (byte)num3;
			}
		}
		catch (IOException)
		{
			if (num == offset)
			{
				throw;
			}
		}
		return num - offset;
	}

	public sealed override long Seek(long offset, SeekOrigin origin)
	{
		throw new NotSupportedException();
	}

	public sealed override void SetLength(long value)
	{
		throw new NotSupportedException();
	}

	public sealed override void Write(byte[] buffer, int offset, int count)
	{
		throw new NotSupportedException();
	}
}
