/*
 * Wraps a FileBlockStream opened by name as a Stream, and lets NamedSharedMemory<T> keep a block
 * sized to one T alongside a named Mutex. NamedSharedMemory.TryOpen opens the block file with T's
 * byte size, wraps it in a SharedMemoryStream and creates the mutex, and Close releases both. The
 * Stream members of SharedMemoryStream are routed through CallDispatcher.Invoke. ReadStruct and
 * WriteStruct instead marshal structs between the file and unmanaged memory themselves.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace Torsavex.Licensing
{
	internal sealed class SharedMemoryStream : System.IO.Stream
	{
		/// <summary>
		/// Backing block file; ReadStruct and WriteStruct read its Size and move bytes through it
		/// directly, at absolute offsets.
		/// </summary>
		private FileBlockStream _file;

		private long _position;

		private long _length;

		private bool _isDisposed;

		private bool _canRead;

		/// <summary>
		/// Checked by WriteStruct before any bytes are marshalled; when false, WriteStruct throws
		/// ArgumentException.
		/// </summary>
		private bool _canWrite;

		public override long Position
		{
			get
			{
				// Each Stream member here forwards to CallDispatcher.Invoke with a key and this
				// instance first in the argument array, then casts the returned object to the
				// member's type.
				return (long)CallDispatcher.Invoke("\uE2F3", new object[1] { this });
			}
			set
			{
				CallDispatcher.Invoke("\uE2F4", new object[2] { this, value });
			}
		}

		public override long Length
		{
			get
			{
				return (long)CallDispatcher.Invoke("\uE2F5", new object[1] { this });
			}
		}

		public override bool CanRead
		{
			get
			{
				return (bool)CallDispatcher.Invoke("\uE2F6", new object[1] { this });
			}
		}

		public override bool CanWrite
		{
			get
			{
				return (bool)CallDispatcher.Invoke("\uE2F7", new object[1] { this });
			}
		}

		public override bool CanSeek
		{
			get
			{
				return (bool)CallDispatcher.Invoke("\uE2F8", new object[1] { this });
			}
		}

		public SharedMemoryStream(FileBlockStream file)
		{
			// A null file is rejected before Attach, so the dispatched attach step never receives
			// null.
			if (file == null)
			{
				throw new ArgumentNullException(MessageResolver.GetString("", 60652));
			}
			Attach(file);
		}

		private void Attach(FileBlockStream file)
		{
			CallDispatcher.Invoke("\uE2F9", new object[2] { this, file });
		}

		public override void Flush()
		{
			CallDispatcher.Invoke("\uE2FA", new object[1] { this });
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			return (int)CallDispatcher.Invoke("\uE2FB", new object[4] { this, buffer, offset, count });
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			CallDispatcher.Invoke("\uE2FC", new object[4] { this, buffer, offset, count });
		}

		/// <summary>
		/// Reads one T at an absolute offset and returns its marshalled byte size; as shown it
		/// neither reads nor changes _position.
		/// </summary>
		public int ReadStruct<T>(long offset, out T value) where T : struct
		{
			EnsureOpen();
			if (offset < ResourceLookup3.GetInt(0))
			{
				throw new ArgumentOutOfRangeException(MessageResolver.GetString("", 58206));
			}
			int size = Marshal.SizeOf(typeof(T));
			// Bounds check example: with _file.Size 64 and an 8-byte T, offset 56 passes (64-56=8)
			// and offset 60 throws (64-60=4).
			if (_file.Size - offset < size)
			{
				throw new ArgumentOutOfRangeException(MessageResolver.GetString("", 62843));
			}
			// The unmanaged buffer is freed in finally, so a failed read or marshal still releases
			// it.
			IntPtr buffer = Marshal.AllocHGlobal(size);
			try
			{
				_file.ReadHandle(offset, buffer, size);
				value = (T)Marshal.PtrToStructure(buffer, typeof(T));
			}
			finally
			{
				Marshal.FreeHGlobal(buffer);
			}
			return size;
		}

		public void WriteStruct<T>(long offset, ref T value) where T : struct
		{
			EnsureOpen();
			// Writing also requires the stream to be marked writable; the offset and bounds checks
			// below match ReadStruct.
			if (!_canWrite)
			{
				throw new ArgumentException(MessageResolver.GetString("", 62041));
			}
			if (offset < ResourceLookup3.GetInt(0))
			{
				throw new ArgumentOutOfRangeException(MessageResolver.GetString("", 58206));
			}
			int size = Marshal.SizeOf(typeof(T));
			if (_file.Size - offset < size)
			{
				throw new ArgumentOutOfRangeException(MessageResolver.GetString("", 62843));
			}
			IntPtr buffer = Marshal.AllocHGlobal(size);
			try
			{
				// The struct is copied into the unmanaged buffer first, then SeekWrite writes
				// exactly size bytes at offset.
				Marshal.StructureToPtr((object)value, buffer, ResourceLookup3.GetInt(1) != 0);
				_file.SeekWrite(offset, buffer, size);
			}
			finally
			{
				Marshal.FreeHGlobal(buffer);
			}
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			return (long)CallDispatcher.Invoke("\uE2FD", new object[3] { this, offset, origin });
		}

		public override void SetLength(long value)
		{
			CallDispatcher.Invoke("\uE2FE", new object[2] { this, value });
		}

		protected override void Dispose(bool disposing)
		{
			CallDispatcher.Invoke("\uE2FF", new object[2] { this, disposing });
		}

		private void EnsureOpen()
		{
			CallDispatcher.Invoke("\uE300", new object[1] { this });
		}
	}

	internal sealed class NamedSharedMemory<T> : IDisposable where T : struct
	{
		/// <summary>
		/// Byte size of T, fixed at construction and passed as the length when the block file is
		/// opened.
		/// </summary>
		private readonly int _size;

		private readonly string _name;

		private Mutex _mutex;

		private SharedMemoryStream _stream;

		public NamedSharedMemory(string name)
		{
			if ((name == null ? 1u : 0u) != 0)
			{
				throw new ArgumentNullException(MessageResolver.GetString("", 59738));
			}
			_name = name;
			_size = Marshal.SizeOf(typeof(T));
		}

		public void Dispose()
		{
			this.Close();
			GC.SuppressFinalize((object)this);
		}

		public bool TryOpen()
		{
			try
			{
				// FileBlockStream.Open runs before the state machine, so a failure here goes
				// straight to the catch.
				FileBlockStream file = FileBlockStream.Open(_name, (long)_size);
				int num = XmlLicenseStore.MapState(168);
				while (true)
				{
					// The cases create the stream over the opened file, create a mutex named from
					// _name plus a suffix, and return. The state value picks the order, and any
					// unmatched value restarts from the initial state.
					switch (num ^ 199)
					{
					case 203:
						_stream = new SharedMemoryStream(file);
						num = 11;
						continue;
					case 204:
						_mutex = new Mutex(ResourceLookup3.GetInt(0) != 0, _name + MessageResolver.GetString("", 62488));
						num = 10;
						continue;
					case 205:
						return ResourceLookup3.GetInt(1) != 0;
					default:
						num = XmlLicenseStore.MapState(168);
						continue;
					}
				}
			}
			catch
			{
			}
			// Any exception inside TryOpen ends up here, so callers get a bool rather than an
			// exception.
			return ResourceLookup3.GetInt(0) != 0;
		}

		public void Close()
		{
			// Each resource is released only if it was assigned, so Close also runs after a
			// TryOpen that stopped part way.
			if (_stream != null)
			{
				_stream.Dispose();
			}
			if (_mutex != null)
			{
				_mutex.Close();
			}
		}
	}
}
