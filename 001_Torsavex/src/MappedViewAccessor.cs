/*
 * Wraps a file mapping and one mapped view over it, built either from an open FileStream or from a
 * name with no stream, and offers positioned reads and writes against byte arrays or raw pointers.
 * Both full constructors run Initialize, then CreateMapping, then MapView in that order, and every
 * other member passes the instance and its arguments to Dispatcher2.Invoke under its own key.
 * viewOffset and viewLength describe the window that is currently mapped, and EnsureMapped remaps
 * that window when a requested range falls outside it, returning the offset inside the view.
 */
using System;
using System.IO;
using Microsoft.Win32.SafeHandles;

internal sealed class MappedViewAccessor : IDisposable
{
	public FileStream BaseStream
	{
		get
		{
			return (FileStream)Dispatcher2.Invoke("\uE2E5", new object[]
			{
				this
			});
		}
	}

	public int ViewSize
	{
		get
		{
			return (int)Dispatcher2.Invoke("\uE2E6", new object[]
			{
				this
			});
		}
	}

	public bool IsWritable
	{
		get
		{
			return (bool)Dispatcher2.Invoke("\uE2E7", new object[]
			{
				this
			});
		}
		set
		{
			Dispatcher2.Invoke("\uE2E8", new object[]
			{
				this,
				value
			});
		}
	}

	public long Position
	{
		get
		{
			return (long)Dispatcher2.Invoke("\uE2E9", new object[]
			{
				this
			});
		}
		set
		{
			Dispatcher2.Invoke("\uE2EA", new object[]
			{
				this,
				value
			});
		}
	}

	public long Capacity
	{
		get
		{
			return (long)Dispatcher2.Invoke("\uE2EB", new object[]
			{
				this
			});
		}
	}

	public static MappedViewAccessor CreateFromFile(string path, long capacity)
	{
		return (MappedViewAccessor)Dispatcher2.Invoke("\uE2EC", new object[]
		{
			path,
			capacity
		});
	}

	/// <summary>
	/// The name must be non-null. The handle passed on is built from -1 instead of a file's handle,
	/// so no FileStream is stored here: fileStream stays null and ownsStream stays false.
	/// </summary>
	public MappedViewAccessor(string name, int access, long capacity)
	{
		if (name == null)
		{
			throw new ArgumentNullException(StringDecoder.Get("", 58172));
		}
		this.Initialize();
		this.CreateMapping(new SafeFileHandle(new IntPtr(-1), IntConstants.Mask(0) != 0), access, name, capacity);
		this.MapView((long)IntConstants.Mask(0), this.defaultViewSize);
	}

	public MappedViewAccessor(FileStream stream, bool ownsStream) : this(stream, null, ownsStream)
	{
	}

	public MappedViewAccessor(FileStream stream, string name, bool ownsStream)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(StringDecoder.Get("", 63249));
		}
		// An empty stream is rejected before any mapping is tried, because the mapping capacity is
		// taken from stream.Length.
		if (stream.Length == 0L)
		{
			throw new ArgumentNullException(StringDecoder.Get("", 63249), StringDecoder.Get("", 61355));
		}
		// Access starts from the Mask(5) bits and gains the Mask(2) bits only when the stream can
		// be written. The result goes to CreateMapping as an argument, and the access field is not
		// set here.
		int access = IntConstants.Mask(5);
		if (stream.CanWrite)
		{
			access |= IntConstants.Mask(2);
		}
		this.fileStream = stream;
		this.ownsStream = ownsStream;
		this.Initialize();
		this.CreateMapping(stream.SafeFileHandle, access, name, this.fileStream.Length);
		// The first view starts at the stream's current Position, not at zero, and uses
		// defaultViewSize as its length. No shown constructor assigns defaultViewSize.
		this.MapView(stream.Position, this.defaultViewSize);
	}

	private void Initialize()
	{
		Dispatcher2.Invoke("\uE2ED", new object[]
		{
			this
		});
	}

	public void WriteAt(long position, byte[] data, int offset, int count)
	{
		Dispatcher2.Invoke("\uE2EF", new object[]
		{
			this,
			position,
			data,
			offset,
			count
		});
	}

	public void WritePointer(long position, nint source, int count)
	{
		Dispatcher2.Invoke("\uE2F0", new object[]
		{
			this,
			position,
			source,
			count
		});
	}

	public int ReadAt(long position, byte[] data, int offset, int count)
	{
		return (int)Dispatcher2.Invoke("\uE2F1", new object[]
		{
			this,
			position,
			data,
			offset,
			count
		});
	}

	public int ReadPointer(long position, nint destination, int count)
	{
		return (int)Dispatcher2.Invoke("\uE2F2", new object[]
		{
			this,
			position,
			destination,
			count
		});
	}

	public void Flush()
	{
		Dispatcher2.Invoke("\uE2F3", new object[]
		{
			this
		});
	}

	private void SetMode(bool enabled)
	{
		Dispatcher2.Invoke("\uE2F4", new object[]
		{
			this,
			enabled
		});
	}

	public void Dispose()
	{
		Dispatcher2.Invoke("\uE2F5", new object[]
		{
			this
		});
	}

	private void WriteCore(int position, byte[] data, int offset, int count)
	{
		Dispatcher2.Invoke("\uE2F6", new object[]
		{
			this,
			position,
			data,
			offset,
			count
		});
	}

	private int ReadCore(int position, byte[] data, int offset, int count)
	{
		return (int)Dispatcher2.Invoke("\uE2F7", new object[]
		{
			this,
			position,
			data,
			offset,
			count
		});
	}

	private void CreateMapping(SafeFileHandle handle, int access, string name, long capacity)
	{
		Dispatcher2.Invoke("\uE2F8", new object[]
		{
			this,
			handle,
			access,
			name,
			capacity
		});
	}

	private int MapView(long offset, int size)
	{
		return (int)Dispatcher2.Invoke("\uE2F9", new object[]
		{
			this,
			offset,
			size
		});
	}

	private void UnmapView()
	{
		Dispatcher2.Invoke("\uE2FA", new object[]
		{
			this
		});
	}

	private void CloseMapping()
	{
		Dispatcher2.Invoke("\uE2FB", new object[]
		{
			this
		});
	}

	private void CloseHandles()
	{
		Dispatcher2.Invoke("\uE2FC", new object[]
		{
			this
		});
	}

	private int EnsureMapped(long offset, ref int count)
	{
		// Remaps when the range starting at offset and running count bytes begins before the view
		// or ends past viewOffset + viewLength. MapView's return value then replaces count, so
		// callers must use the updated count. For example, with viewOffset 4096, viewLength 8192,
		// offset 5000 and count 100, the range ends at 5100, which is within 12288, so there is no
		// remap and 904 is returned.
		if (offset < this.viewOffset || offset + count > this.viewOffset + this.viewLength)
		{
			count = this.MapView(offset, count);
		}
		// viewOffset is read after any remap, and the result is cast to int, the position type
		// that WriteCore and ReadCore take.
		return (int)(offset - this.viewOffset);
	}

	private long AlignOffset(long offset, int size)
	{
		return (long)Dispatcher2.Invoke("\uE2FD", new object[]
		{
			this,
			offset,
			size
		});
	}

	private long AlignLength(long offset, int size)
	{
		return (long)Dispatcher2.Invoke("\uE2FE", new object[]
		{
			this,
			offset,
			size
		});
	}

	/// <summary>
	/// Start of the mapped window. Together with viewLength it sets which ranges EnsureMapped
	/// accepts without remapping.
	/// </summary>
	private long viewOffset;

	private int viewLength;

	private long capacity;

	private int defaultViewSize;

	private IntPtr mappingHandle;

	private FileStream fileStream;

	private string mapName;

	private IntPtr viewPointer;

	private int access;

	private bool ownsStream;
}
