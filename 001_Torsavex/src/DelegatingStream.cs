/*
 * Wraps another Stream and sends each Stream member it overrides through CallDispatcher.Invoke,
 * passing this instance, a per-member key and the call's arguments, then casting the returned
 * object to that member's return type. The wrapped stream is fixed at construction and kept in
 * innerStream for derived classes.
 */
using System.IO;

class DelegatingStream : Stream
{
	/// <summary>
	/// Assigned once by the constructor; null is not rejected here.
	/// </summary>
	protected readonly Stream innerStream;

		public
		DelegatingStream(Stream stream)
		{
			innerStream = stream;
		}

		public override bool CanRead
		{
			get
			{
				// The result is unboxed directly, so a null or non-bool result throws at this
				// cast.
				return (bool)CallDispatcher
					.Invoke("\uE6AC", this);
			}
		}

		public override bool CanSeek
		{
			get
			{
				return (bool)CallDispatcher
					.Invoke("\uE6AD", this);
			}
		}

		public override bool CanWrite
		{
			get
			{
				return (bool)CallDispatcher
					.Invoke("\uE6AE", this);
			}
		}

		public override long Length
		{
			get
			{
				return (long)CallDispatcher
					.Invoke("\uE6AF", this);
			}
		}

		public override long Position
		{
			get
			{
				return (long)CallDispatcher
					.Invoke("\uE6B0", this);
			}
			set
			{
				// The setter returns nothing, so the dispatcher's result is discarded.
				CallDispatcher
					.Invoke("\uE6B1", this, value);
			}
		}

		public override void Close()
		{
			CallDispatcher
				.Invoke("\uE6B2", this);
		}

		public override void Flush()
		{
			CallDispatcher
				.Invoke("\uE6B3", this);
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			return (long)CallDispatcher
				.Invoke("\uE6B4", this, offset, origin);
		}

		public override void SetLength(long value)
		{
			CallDispatcher
				.Invoke("\uE6B5", this, value);
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			// buffer, offset and count are forwarded without any range or null checks here.
			return (int)CallDispatcher
				.Invoke("\uE6B6", this, buffer, offset, count);
		}

		public override int ReadByte()
		{
			return (int)CallDispatcher
				.Invoke("\uE6B7", this);
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			CallDispatcher
				.Invoke("\uE6B8", this, buffer, offset, count);
		}

		public override void WriteByte(byte value)
		{
			CallDispatcher
				.Invoke("\uE6B9", this, value);
		}
	}
