/*
 * Presents a memory-mapped view as a seekable Stream, so callers can move bytes at a running
 * position or copy whole structs at explicit offsets. Read and Write work from the position field
 * and advance it. ReadStruct and WriteStruct take an absolute offset and leave the position alone.
 * Seek and the Position setter also write the new offset into the view's ViewOffset, and SetLength
 * swaps in a fresh view over the same file.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

internal sealed class SharedMemoryView : Stream
{
	private MappedFileView view;
	/// <summary>
	/// Current offset used by Read and Write; Seek and the Position setter keep it equal to the
	/// view's ViewOffset.
	/// </summary>
	private long position;
	/// <summary>
	/// ViewOffset captured at construction, which Seek treats as the beginning of the stream.
	/// </summary>
	private long startOffset;
	/// <summary>
	/// Cleared by Dispose; EnsureOpen and the Can* properties check it.
	/// </summary>
	private bool isOpen;
	private bool canRead;
	private bool canWrite;

	public override long Position
	{
		get
		{
			return this.position;
		}
		set
		{
			this.EnsureOpen();
			bool flag = value < 0L;
			if (flag)
			{
				throw new ArgumentOutOfRangeException(StringLookup.mkitxngqcgiaynfqewrnujrqqlccyl("Argument_StreamNotWritable", 63010));
			}
			this.view.ViewOffset = value;
			// Read back from the view rather than copied from value, so the field holds whatever
			// the view reports after the assignment.
			this.position = this.view.ViewOffset;
		}
	}

	public override long Length
	{
		get
		{
			this.EnsureOpen();
			return this.view.Capacity;
		}
	}

	public override bool CanRead
	{
		get
		{
			return this.isOpen && this.canRead;
		}
	}

	public override bool CanWrite
	{
		get
		{
			return this.isOpen && this.canWrite;
		}
	}

	public override bool CanSeek
	{
		get
		{
			return this.isOpen;
		}
	}

	public SharedMemoryView(MappedFileView view)
	{
		bool flag = view == null;
		if (flag)
		{
			throw new ArgumentNullException(StringLookup.mkitxngqcgiaynfqewrnujrqqlccyl("handle", 57441));
		}
		this.Initialize(view);
	}

	private void Initialize(MappedFileView view)
	{
		this.view = view;
		// Access is tested as bit flags: value 4 enables reading and value 2 enables writing, and
		// both may be set.
		this.canRead = ((view.Access & 4) != 0);
		this.canWrite = ((view.Access & 2) != 0);
		// Starts at the view's existing offset, so Seek(0, SeekOrigin.Begin) later returns here.
		this.position = this.view.ViewOffset;
		this.startOffset = this.position;
		this.isOpen = true;
	}

	public override void Flush()
	{
		this.EnsureOpen();
		this.view.Flush();
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		this.EnsureOpen();
		bool flag = buffer == null;
		if (flag)
		{
			throw new ArgumentNullException(StringLookup.mkitxngqcgiaynfqewrnujrqqlccyl("buffer", 61049));
		}
		bool flag2 = offset < 0;
		if (flag2)
		{
			throw new ArgumentOutOfRangeException(StringLookup.mkitxngqcgiaynfqewrnujrqqlccyl("offset", 63517));
		}
		// Comparing buffer.Length - offset with count avoids computing offset + count, which could
		// overflow int; for a 10-byte buffer at offset 4, count may be at most 6.
		bool flag3 = count >= 0 && buffer.Length - offset >= count;
		if (!flag3)
		{
			throw new ArgumentOutOfRangeException(StringLookup.mkitxngqcgiaynfqewrnujrqqlccyl("count", 63084));
		}
		// The view reports how many bytes it read, which can be fewer than count, and only that
		// many are added to the position.
		int read = this.view.Read(this.position, buffer, offset, count);
		this.position += read;
		return read;
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		this.EnsureOpen();
		// Writability is checked before the arguments, so a non-writable view throws
		// ArgumentException even when buffer is null.
		bool flag = !this.canWrite;
		if (flag)
		{
			throw new ArgumentException(StringLookup.mkitxngqcgiaynfqewrnujrqqlccyl("AccessMethodNotAvailableOnStream", 61557));
		}
		bool flag2 = buffer == null;
		if (flag2)
		{
			throw new ArgumentNullException(StringLookup.mkitxngqcgiaynfqewrnujrqqlccyl("buffer", 61049));
		}
		bool flag3 = offset < 0;
		if (flag3)
		{
			throw new ArgumentOutOfRangeException(StringLookup.mkitxngqcgiaynfqewrnujrqqlccyl("offset", 63517));
		}
		bool flag4 = count >= 0 && buffer.Length - offset >= count;
		if (!flag4)
		{
			throw new ArgumentOutOfRangeException(StringLookup.mkitxngqcgiaynfqewrnujrqqlccyl("count", 63084));
		}
		this.view.Write(this.position, buffer, offset, count);
		this.position += count;
	}

	public int ReadStruct<TStruct>(long offset, out TStruct structure) where TStruct : struct
	{
		this.EnsureOpen();
		bool flag = offset < 0L;
		if (flag)
		{
			throw new ArgumentOutOfRangeException(StringLookup.mkitxngqcgiaynfqewrnujrqqlccyl("positionForNonpersistedStream", 63517));
		}
		int num = Marshal.SizeOf(typeof(TStruct));
		// Written as a subtraction to avoid overflow; with Capacity 100 and a 16-byte struct,
		// offset 84 passes and 85 throws.
		bool flag2 = this.view.Capacity - offset < (long)num;
		if (flag2)
		{
			throw new ArgumentOutOfRangeException(StringLookup.mkitxngqcgiaynfqewrnujrqqlccyl("Argument_NotEnoughBytesToRead", 63084));
		}
		// Bytes are staged in unmanaged memory and converted by PtrToStructure; the finally frees
		// it even if the read or conversion throws.
		IntPtr intPtr = Marshal.AllocHGlobal(num);
		try
		{
			this.view.ReadPointer(offset, intPtr, num);
			structure = (TStruct)Marshal.PtrToStructure(intPtr, typeof(TStruct));
		}
		finally
		{
			Marshal.FreeHGlobal(intPtr);
		}
		return num;
	}

	public void WriteStruct<TStruct>(long offset, ref TStruct structure) where TStruct : struct
	{
		this.EnsureOpen();
		bool flag = !this.canWrite;
		if (flag)
		{
			throw new ArgumentException(StringLookup.mkitxngqcgiaynfqewrnujrqqlccyl("AccessMethodNotAvailableOnStream", 61557));
		}
		bool flag2 = offset < 0L;
		if (flag2)
		{
			throw new ArgumentOutOfRangeException(StringLookup.mkitxngqcgiaynfqewrnujrqqlccyl("positionForNonpersistedStream", 63517));
		}
		int num = Marshal.SizeOf(typeof(TStruct));
		bool flag3 = this.view.Capacity - offset < (long)num;
		if (flag3)
		{
			throw new ArgumentOutOfRangeException(StringLookup.mkitxngqcgiaynfqewrnujrqqlccyl("Argument_NotEnoughBytesToWrite", 63084));
		}
		IntPtr intPtr = Marshal.AllocHGlobal(num);
		try
		{
			// fDeleteOld is false because the block is freshly allocated and holds nothing to
			// release.
			Marshal.StructureToPtr(structure, intPtr, false);
			this.view.WritePointer(offset, intPtr, num);
		}
		finally
		{
			Marshal.FreeHGlobal(intPtr);
		}
	}

	public override long Seek(long offset, SeekOrigin origin)
	{
		this.EnsureOpen();
		long num = 0L;
		switch (origin)
		{
		case SeekOrigin.Begin:
			if (offset < 0L)
			{
				SharedMemoryView.ThrowSeekBeforeBegin();
			}
			// Begin is relative to startOffset: with startOffset 32, Seek(8, Begin) moves to 40,
			// and that absolute value is returned.
			num = this.startOffset + offset;
			break;
		case SeekOrigin.Current:
			// Current and End are rejected only if they land before startOffset; with Capacity
			// 100, Seek(-10, End) gives 90.
			if (offset + this.position < this.startOffset)
			{
				SharedMemoryView.ThrowSeekBeforeBegin();
			}
			num = this.position + offset;
			break;
		case SeekOrigin.End:
			if (this.view.Capacity + offset < this.startOffset)
			{
				SharedMemoryView.ThrowSeekBeforeBegin();
			}
			num = this.view.Capacity + offset;
			break;
		default:
			throw new ArgumentException(StringLookup.mkitxngqcgiaynfqewrnujrqqlccyl("", 61841));
		}
		this.view.ViewOffset = num;
		this.position = num;
		return num;
	}

	public override void SetLength(long value)
	{
		this.EnsureOpen();
		// Order matters here: LeaveOpen is forced on and the FileStream is fetched before the old
		// view is disposed, because the stream is resized and wrapped again afterwards with the
		// saved LeaveOpen.
		bool leaveOpen = this.view.LeaveOpen;
		this.view.LeaveOpen = true;
		FileStream fileStream = this.view.BackingStream;
		this.view.Dispose();
		fileStream.SetLength(value);
		this.view = new MappedFileView(fileStream, leaveOpen);
	}

	protected override void Dispose(bool disposing)
	{
		try
		{
			// Marked closed first so the stream reports closed even if disposing the view throws;
			// the view is nulled so a second Dispose skips it.
			this.isOpen = false;
			if (disposing && this.view != null)
			{
				this.view.Dispose();
				this.view = null;
			}
		}
		finally
		{
			base.Dispose(disposing);
		}
	}

	private void EnsureOpen()
	{
		bool flag = !this.isOpen;
		if (flag)
		{
			throw new ObjectDisposedException(StringLookup.mkitxngqcgiaynfqewrnujrqqlccyl("ObjectDisposed_StreamClosed", 61866));
		}
	}

	private static void ThrowSeekBeforeBegin()
	{
		throw new IOException(StringLookup.mkitxngqcgiaynfqewrnujrqqlccyl("IO.IO_SeekBeforeBegin", 62940));
	}
}
