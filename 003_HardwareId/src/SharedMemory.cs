/*
 * Shares one value of struct type T through a mapped region of Marshal.SizeOf(T) bytes named after
 * the given name. Open gets lockHandle from cjfovxla.oxkjeiub, builds the view and a cjfovxkf over
 * its pointer, and returns false instead of throwing. Value and Update wrap their access in
 * lockHandle.xkksuoou(-1) and xkksuoot, so a whole read-modify-write stays inside one bracket.
 * Open must return true before Value or Update is used.
 */
using System;
using System.Runtime.InteropServices;

internal sealed class SharedMemory<T> : IDisposable where T : struct
{
	private readonly string name;

	private cjfovxkz lockHandle;

	private SharedMemoryView view;

	private cjfovxkf memory;

	public SharedMemory(string name)
	{
		if (name == null)
		{
			throw new ArgumentNullException("file");
		}
		this.name = name;
	}

	public void Dispose()
	{
		this.Close();
		GC.SuppressFinalize(this);
	}

	public bool Open()
	{
		try
		{
			this.lockHandle = cjfovxla.oxkjeiub(this.name, false);
		}
		catch
		{
			return false;
		}
		try
		{
			MappedFileOptions options = new MappedFileOptions(this.name, (long)Marshal.SizeOf(typeof(T)));
			this.view = new SharedMemoryView(options);
			this.memory = new cjfovxkf(this.view.Pointer, options.Capacity);
		}
		catch
		{
			return false;
		}
		finally
		{
			this.lockHandle.xkksuoot();
		}
		return true;
	}

	public void Close()
	{
		if (this.view != null)
		{
			this.view.Dispose();
			this.view = null;
		}
		if (this.lockHandle != null)
		{
			this.lockHandle.Dispose();
		}
	}

	public void Update(Func<T, T> update)
	{
		this.lockHandle.xkksuoou(-1);
		try
		{
			// Reads T at offset 0, passes it to update, and writes the result back at offset 0
			// before xkksuoot runs.
			this.memory.kybhnkwp<T>(update(this.memory.kybhnkwn<T>(0L)), 0L);
		}
		finally
		{
			this.lockHandle.xkksuoot();
		}
	}

	public T Value
	{
		get
		{
			this.lockHandle.xkksuoou(-1);
			T result;
			try
			{
				result = this.memory.kybhnkwn<T>(0L);
			}
			finally
			{
				this.lockHandle.xkksuoot();
			}
			return result;
		}
	}
}
