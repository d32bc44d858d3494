using global::System;
using global::System.Threading;
using global::System.Runtime.InteropServices;

/// <summary>
/// A data store that can safely be read/written from multiple processes and threads.
/// </summary>
internal sealed class SharedDataStore<T> : IDisposable where T : struct
{
	private readonly int _size;
	private readonly string _name;
	private Mutex _mutex;
	private ktxxmqwi _accessor;

	/// <summary>
	/// Creates a new instance of this class.
	/// </summary>
	/// <remarks>
	/// The data must not contain:
	///  - Pointers directly
	///  - Arrays without a fixed size set via MarshalAs
	/// </remarks>
	public SharedDataStore(string name)
	{
		if (name == null) throw new ArgumentNullException(ktxxmrfd.yrebargx("", 57652));
		_name = name;

		_size = Marshal.SizeOf(typeof(T));
	}

	public void Dispose()
	{
		Close();
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Sets up the shared data store.
	/// </summary>
	/// <returns>True if the data store was set up. Otherwise false.</returns>
	public bool Open()
	{
		try
		{
			var mappedFile = ktxxmqwh.ajjujtwp(_name, _size);

			_accessor = new ktxxmqwi(mappedFile);
			_mutex = new Mutex(false, _name + ktxxmrfd.yrebargx("", 60119));

			return true;
		}
		catch { return false; }
	}

	/// <summary>
	/// Tears down the shared data store.
	/// </summary>
	public void Close()
	{
		if(_accessor != null) _accessor.Dispose();

		if (_mutex != null) _mutex.Close();
	}

	/// <summary>
	/// The internal data stored in the shared data store.
	/// </summary>
	/// <remarks>
	/// Each write takes the shared lock to make sure the other processes never mess up the data while another writes.
	/// </remarks>
	public T Data
	{
		get
		{
			T data;

			_accessor.ublcvxah<T>(0, out data);

			return data;
		}

		set
		{
			_mutex.WaitOne();

			try
			{
				_accessor.ublcvxai<T>(0, ref value);
			}
			finally
			{
				_mutex.ReleaseMutex();
			}
		}
	}
}
