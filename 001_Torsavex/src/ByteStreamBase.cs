/*
 * Wraps another Stream for subclasses, which reach it through the protected innerStream field set
 * once in the constructor. Each Stream member overridden here, from the capability flags, Length
 * and Position to Close, Flush, Seek, SetLength and the read and write methods, goes to
 * Dispatcher2.Invoke with its own key string. The argument array starts with this, followed by the
 * call's own arguments in order, and the result is cast back to the type Stream expects.
 */
using System.IO;

class ByteStreamBase : Stream
{
	// Fields
	protected readonly Stream innerStream;

	// Methods
	public ByteStreamBase(Stream inner)
	{
		// The stream is stored as given with no null check, and being readonly it cannot be
		// replaced later.
		innerStream = inner;
	}

	// Properties
	public override bool CanRead
	{
		get
		{
            string ss = "\uE6C2";
            object[] oo = { this };
            // Unboxing to bool throws NullReferenceException if the dispatcher returns null, and
            // InvalidCastException for any other type.
            return (bool)Dispatcher2.Invoke(ss, oo);
		}
	}

	public override bool CanSeek
	{
		get
		{
            string ss = "\uE6C3";
            object[] oo = { this };
            return (bool)Dispatcher2.Invoke(ss, oo);
		}
	}

	public override bool CanWrite
	{
		get
		{
            string ss = "\uE6C4";
            object[] oo = { this };
            return (bool)Dispatcher2.Invoke(ss, oo);
		}
	}

	public override long Length
	{
		get
		{
            string ss = "\uE6C5";
            object[] oo = { this };
            return (long)Dispatcher2.Invoke(ss, oo);
		}
	}

	public override long Position
	{
		get
		{
            string ss = "\uE6C6";
            object[] oo = { this };
            return (long)Dispatcher2.Invoke(ss, oo);
		}
		set
		{
            string ss = "\uE6C7";
            // The new position follows this in the array, so the handler receives it as the second
            // element.
            object[] oo = { this, value };
            Dispatcher2.Invoke(ss, oo);
		}
	}

	public override void Close()
	{
        string ss = "\uE6C8";
        object[] oo = { this };
        Dispatcher2.Invoke(ss, oo);
	}

	public override void Flush()
	{
        string ss = "\uE6C9";
        object[] oo = { this };
        Dispatcher2.Invoke(ss, oo);
	}

	public override long Seek(long offset, SeekOrigin origin)
	{
        string ss = "\uE6CA";
        object[] oo = { this, offset, origin };
        return (long)Dispatcher2.Invoke(ss, oo);
	}

	public override void SetLength(long value)
	{
        string ss = "\uE6CB";
        object[] oo = { this, value };
        Dispatcher2.Invoke(ss, oo);
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
        string ss = "\uE6CC";
        // The caller's buffer, offset and count are passed on unchecked, and the returned object
        // is unboxed as the byte count.
        object[] oo = { this, buffer, offset, count };
        return (int)Dispatcher2.Invoke(ss, oo);
	}

	public override int ReadByte()
	{
        string ss = "\uE6CD";
        object[] oo = { this };
        return (int)Dispatcher2.Invoke(ss, oo);
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
        string ss = "\uE6CE";
        object[] oo = { this, buffer, offset, count };
        Dispatcher2.Invoke(ss, oo);
	}

	public override void WriteByte(byte value)
	{
        string ss = "\uE6CF";
        object[] oo = { this, value };
        Dispatcher2.Invoke(ss, oo);
	}
}
