/*
 * Keeps one string per name in an isolated-storage file: the text is turned into UTF-8 bytes,
 * passed through encryptor with a key from GetKey, and written; reading reverses those steps. Each
 * file holds a header and then the payload: the write time as DateTime.ToBinary, the lifetime in
 * ticks or -1, and the payload length. Reading a file copies its header into fields, and IsExpired
 * relies on those fields, so expiry is only known after this instance has read or written the
 * file. All store access goes through one SemaphoreSlim, and raw reads and writes retry on
 * IOException.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Threading;

internal class EncryptedCache
{
	private readonly string _name;
	private readonly string _fileName;

	protected xcjfowgn encryptor;

	private readonly SemaphoreSlim _lock = new SemaphoreSlim(1, 1);

	/// <summary>
	/// Holds the ToBinary form of the last write time this instance read or made, read and set
	/// through Interlocked; 0 means none seen yet, so LastWriteTime gives null and IsExpired gives
	/// false.
	/// </summary>
	private long _timestamp;

	/// <summary>
	/// Lifetime taken from the file header; a negative header value leaves the old value in place.
	/// </summary>
	private TimeSpan? _storedLifetime;

	private string _password;

	private TimeSpan? _lifetime;

	private int _retryCount = 5;

	private int _retryDelay = 100;

	public string FileName
	{
		get
		{
			return _fileName;
		}
	}

	public string Password
	{
		get
		{
			return _password;
		}
		set
		{
			_password = value;
		}
	}

	public TimeSpan? Lifetime
	{
		get
		{
			return _lifetime;
		}
		set
		{
			_lifetime = value;
		}
	}

	public int RetryCount
	{
		get
		{
			return _retryCount;
		}
	}

	public int RetryDelay
	{
		get
		{
			return _retryDelay;
		}
	}

	public DateTime? LastWriteTime
	{
		get
		{
			long num = Interlocked.Read(ref _timestamp);
			if (num != 0L)
			{
				return DateTime.FromBinary(num);
			}
			return null;
		}
	}

	public bool IsExpired
	{
		get
		{
			_lock.Wait();
			try
			{
				long num = Interlocked.Read(ref _timestamp);
				if (num == 0L)
				{
					return false;
				}
				// A Lifetime set on this instance wins over the stored one, and with neither the
				// entry never expires. Example: written at 10:00 UTC with 30 minutes, checked at
				// 10:31, so 31 > 30 and it is expired.
				TimeSpan? timeSpan = Lifetime ?? _storedLifetime;
				if (!timeSpan.HasValue)
				{
					return false;
				}
				TimeSpan value = DateTime.UtcNow - DateTime.FromBinary(num);
				TimeSpan? timeSpan2 = timeSpan;
				return timeSpan2.HasValue && value > timeSpan2.GetValueOrDefault();
			}
			catch (Exception)
			{
				return false;
			}
			finally
			{
				_lock.Release();
			}
		}
	}

	public EncryptedCache(string name)
	{
		_name = name;
		_fileName = string.Format(xcjfowkc.mpsvpjxl("evplrvmv", 60883), xcjfowhb.ujfhqgsd(name));
		encryptor = new xcjfowgn();
	}

	public bool TryRead(out string value)
	{
		value = null;
		try
		{
			// TryReadRaw must load the header first, and it has released the lock before IsExpired
			// takes it again.
			if (TryReadRaw(out var data))
			{
				if (IsExpired)
				{
					return false;
				}
				// If decoding throws, the catch returns false and value stays null.
				byte[] bytes = encryptor.hmmemhfx(data, GetKey());
				value = System.Text.Encoding.UTF8.GetString(bytes);
				return true;
			}
			return false;
		}
		catch (Exception)
		{
		}
		return false;
	}

	public void Write(string value)
	{
		try
		{
			// Every failure is swallowed, so callers cannot tell whether the value was stored.
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(value);
			byte[] data = encryptor.hmmemhfw(bytes, GetKey());
			WriteRaw(data);
		}
		catch (Exception)
		{
		}
	}

	public bool Exists()
	{
		_lock.Wait();
		try
		{
			using IsolatedStorageFile isolatedStorageFile = GetStore();
			return isolatedStorageFile.FileExists(FileName);
		}
		catch (Exception)
		{
		}
		finally
		{
			_lock.Release();
		}
		return false;
	}

	public void Delete()
	{
		_lock.Wait();
		try
		{
			using IsolatedStorageFile isolatedStorageFile = GetStore();
			isolatedStorageFile.DeleteFile(FileName);
		}
		catch (Exception)
		{
		}
		finally
		{
			_lock.Release();
		}
	}

	protected bool TryReadRaw(out byte[] data)
	{
		data = null;
		// Makes at least one attempt even when RetryCount is zero or negative.
		int num = Math.Max(RetryCount, 1);
		int num2 = 0;
		while (num2 < num)
		{
			try
			{
				_lock.Wait();
				try
				{
					using IsolatedStorageFile isolatedStorageFile = GetStore();
					if (isolatedStorageFile.FileExists(FileName))
					{
						data = ReadFromStore(isolatedStorageFile);
					}
					// A missing file ends the loop with data still null, so no retry happens.
					break;
				}
				finally
				{
					_lock.Release();
				}
			}
			catch (IOException)
			{
				// Only IOException is retried, and there is no sleep after the last try; with the
				// defaults that is 5 tries and at most 4 × 100 ms of waiting.
				if (num2 < num - 1 && RetryDelay > 0)
				{
					Thread.Sleep(RetryDelay);
				}
			}
			catch (Exception)
			{
				break;
			}
			num2++;
		}
		return data != null;
	}

	protected byte[] ReadRaw()
	{
		int num = Math.Max(RetryCount, 1);
		int num2 = 0;
		while (num2 < num)
		{
			try
			{
				_lock.Wait();
				try
				{
					using IsolatedStorageFile store = GetStore();
					return ReadFromStore(store);
				}
				finally
				{
					_lock.Release();
				}
			}
			catch (IOException)
			{
				if (num2 < num - 1 && RetryDelay > 0)
				{
					Thread.Sleep(RetryDelay);
				}
			}
			num2++;
		}
		// Reached only when every try failed with an IOException; other exceptions reach the
		// caller, unlike in TryReadRaw.
		throw new IOException(string.Format(xcjfowkc.mpsvpjxl("el", 60192), num));
	}

	private byte[] ReadFromStore(IsolatedStorageFile store)
	{
		using IsolatedStorageFileStream input = new IsolatedStorageFileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.Read, store);
		using BinaryReader binaryReader = new BinaryReader(input);
		// Reads the same layout WriteToStore writes: an Int64 time, an Int64 lifetime in ticks, an
		// Int32 length, then the bytes.
		long num = binaryReader.ReadInt64();
		Interlocked.Exchange(ref _timestamp, num);
		long num2 = binaryReader.ReadInt64();
		if (num2 >= 0)
		{
			_storedLifetime = TimeSpan.FromTicks(num2);
		}
		int count = binaryReader.ReadInt32();
		return binaryReader.ReadBytes(count);
	}

	protected void WriteRaw(byte[] data)
	{
		int num = Math.Max(RetryCount, 1);
		int num2 = 0;
		while (num2 < num)
		{
			try
			{
				_lock.Wait();
				try
				{
					using IsolatedStorageFile store = GetStore();
					WriteToStore(store, data);
					break;
				}
				finally
				{
					_lock.Release();
				}
			}
			catch (IOException)
			{
				if (num2 < num - 1 && RetryDelay > 0)
				{
					Thread.Sleep(RetryDelay);
				}
			}
			num2++;
		}
	}

	private void WriteToStore(IsolatedStorageFile store, byte[] data)
	{
		using IsolatedStorageFileStream output = new IsolatedStorageFileStream(FileName, FileMode.Create, FileAccess.Write, FileShare.None, store);
		DateTime utcNow = DateTime.UtcNow;
		using BinaryWriter binaryWriter = new BinaryWriter(output);
		binaryWriter.Write(utcNow.ToBinary());
		// Writes the stored lifetime again when none is set, so the file's lifetime carries over
		// across rewrites.
		if (Lifetime.HasValue)
		{
			binaryWriter.Write(Lifetime.Value.Ticks);
		}
		else if (_storedLifetime.HasValue)
		{
			binaryWriter.Write(_storedLifetime.Value.Ticks);
		}
		else
		{
			binaryWriter.Write(-1L);
		}
		binaryWriter.Write(data.Length);
		Interlocked.Exchange(ref _timestamp, utcNow.ToBinary());
		binaryWriter.Write(data);
	}

	protected virtual IsolatedStorageFile GetStore()
	{
		try
		{
			// Uses the machine store when the user store can't be opened; each caller disposes the
			// store it gets back.
			return IsolatedStorageFile.GetUserStoreForAssembly();
		}
		catch (Exception)
		{
			return IsolatedStorageFile.GetMachineStoreForAssembly();
		}
	}

	private byte[] GetKey()
	{
		string text = Password;
		// With no Password, the key comes from FileName, so it is the same for every instance that
		// shares a name.
		if (string.IsNullOrEmpty(text))
		{
			text = FileName;
		}
		return xcjfowhb.ujfhqgst(text);
	}
}
