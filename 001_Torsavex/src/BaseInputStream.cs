/*
 * Abstract base for read-only, forward-only streams whose bulk Read loops over ReadByte one byte
 * at a time. Seeking, Length, Position, SetLength and Write all throw NotSupportedException, Flush
 * does nothing, and CanRead turns false once Close runs.
 */
using System;
using System.IO;

internal abstract class BaseInputStream
	: Stream
{
	private bool closed;

	public sealed override bool CanRead
	{
		get { return !closed; }
	}

	public sealed override bool CanSeek
	{
		get { return false; }
	}

	public sealed override bool CanWrite
	{
		get { return false; }
	}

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
		get { throw new NotSupportedException(); }
	}

	public sealed override long Position
	{
		get { throw new NotSupportedException(); }
		set { throw new NotSupportedException(); }
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		var pos = offset;
		try
		{
			var end = offset + count;
			while (pos < end)
			{
				int b = ReadByte();
				if (b == -1)
					break;
				buffer[pos++] = (byte)b;
			}
		}
		catch (IOException)
		{
			// An IOException after some bytes were copied is swallowed, so the caller still
			// receives them; it is rethrown only when it comes before the first byte.
			if (pos == offset)
				throw;
		}
		return pos - offset;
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
