/*
 * Keeps one string value per name in an isolated storage file whose name is built from a hash of
 * that name. Write encrypts the UTF-8 bytes with a key taken from Password, or from FileName when
 * Password is empty, and WriteData stores them after a header: a binary UTC timestamp,
 * time-to-live ticks (0 for none) and the payload length. TryRead goes through TryReadData and
 * ReadFile, which load the header into lastModifiedDate and storedTimeToLive, then rejects expired
 * data before decrypting. File access is serialized by one static lock shared by every instance,
 * and each call opens and disposes its own store.
 */
#region using directives

using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Text;
using System.Threading;

#endregion

using Torsavex.Licensing;

internal class IsolatedStorageItem
{
	/// <summary>
	/// Used with the key from GetKey, so Write and TryRead must see the same Password for a value
	/// to round-trip.
	/// </summary>
	protected DataProtector protector;
	/// <summary>
	/// Static, so all instances in the process queue on the same lock; it does not serialize access
	/// between processes.
	/// </summary>
	private static object SyncRoot = new object();
	private string name;
	private string fileName;
	/// <summary>
	/// Null until ReadFile or WriteData runs; WriteData sets it to the time it stamped into the
	/// file.
	/// </summary>
	private DateTime? lastModifiedDate;
	/// <summary>
	/// Filled only by ReadFile, and only when the stored ticks are greater than zero.
	/// </summary>
	private TimeSpan? storedTimeToLive;
	private string password;
	/// <summary>
	/// Time-to-live for the next write; WriteData prefers it over storedTimeToLive.
	/// </summary>
	private TimeSpan? timeToLive;

	public string FileName
	{
		get
		{
			return fileName;
		}
	}

	public string Password
	{
		get
		{
			return password;
		}
		set
		{
			password = value;
		}
	}

	public TimeSpan? TimeToLive
	{
		get
		{
			return timeToLive;
		}
		set
		{
			timeToLive = value;
		}
	}

	public DateTime? LastModifiedDate
	{
		get
		{
			return lastModifiedDate;
		}
	}

	/// <summary>
	/// Example: data written at 10:00 with a one-hour time-to-live is expired at 11:01, but not at
	/// exactly 11:00, because the comparison is strict.
	/// </summary>
	public bool IsExpired
	{
		get
		{
			if (!(lastModifiedDate.HasValue))
			{
				return false;
			}
			if (!(storedTimeToLive.HasValue))
			{
				return false;
			}
			// WriteData stamps DateTime.UtcNow, so both sides of the subtraction are UTC.
			TimeSpan elapsed = DateTime.UtcNow - lastModifiedDate.Value;
			TimeSpan? ttl = storedTimeToLive;
			if (!ttl.HasValue)
			{
				return false;
			}
			return elapsed > ttl.GetValueOrDefault();
		}
	}

	public IsolatedStorageItem(string name)
	{
		this.name = name;
		this.protector = new DataProtector();
		// The same name always produces the same file, so separate instances built with one name
		// share stored data.
		this.fileName = string.Format(Strings.Get("", 57617), (object)Utils.GetHashString(name));
	}

	public bool TryRead(out string value)
	{
		value = null;
		try
		{
			byte[] data;
			// TryReadData loads the header first, so IsExpired below judges the timestamp and
			// time-to-live of this file.
			if (this.TryReadData(out data))
			{
				if (this.IsExpired)
				{
					return false;
				}
				// A wrong key or damaged data throws here and is caught below, so the caller just
				// gets false.
				byte[] decrypted = this.protector.Decrypt(data, this.GetKey());
				value = Encoding.UTF8.GetString(decrypted);
				return true;
			}
		}
		catch (Exception)
		{
		}
		return false;
	}

	/// <summary>
	/// Any failure, including encryption or I/O errors, is swallowed, so a caller cannot tell
	/// whether the value was stored.
	/// </summary>
	public void Write(string value)
	{
		try
		{
			byte[] bytes = Encoding.UTF8.GetBytes(value);
			byte[] encrypted;
			encrypted = this.protector.Encrypt(bytes, this.GetKey());
			this.WriteData(encrypted);
		}
		catch (Exception)
		{
		}
	}

	public bool Exists()
	{
		object syncRoot = SyncRoot;
		bool lockTaken = false;
		try
		{
			Monitor.Enter(syncRoot, ref lockTaken);
			try
			{
				IsolatedStorageFile store = this.GetStore();
				try
				{
					// The finally disposes the store before the return value leaves the method,
					// and the lock is released after that.
					return store.FileExists(this.FileName);
				}
				finally
				{
					if (store != null)
					{
						((IDisposable)store).Dispose();
					}
				}
			}
			catch (Exception)
			{
			}
			return false;
		}
		finally
		{
			if (lockTaken)
			{
				Monitor.Exit(syncRoot);
			}
		}
	}

	public void Delete()
	{
		object syncRoot = SyncRoot;
		bool lockTaken = false;
		try
		{
			Monitor.Enter(syncRoot, ref lockTaken);
			try
			{
				IsolatedStorageFile store = this.GetStore();
				try
				{
					// A missing file or an I/O error lands in the catch below and is ignored.
					store.DeleteFile(this.FileName);
				}
				finally
				{
					if (store != null)
					{
						((IDisposable)store).Dispose();
					}
				}
				return;
			}
			catch (Exception)
			{
				return;
			}
		}
		finally
		{
			if (lockTaken)
			{
				Monitor.Exit(syncRoot);
			}
		}
	}

	protected bool TryReadData(out byte[] data)
	{
		object syncRoot = SyncRoot;
		bool lockTaken = false;
		try
		{
			Monitor.Enter(syncRoot, ref lockTaken);
			// Assigned before the inner try so the out parameter has a value even when opening the
			// store throws.
			data = null;
			try
			{
				IsolatedStorageFile store = this.GetStore();
				try
				{
					if (store.FileExists(this.FileName))
					{
						data = this.ReadFile(store);
					}
				}
				finally
				{
					if (store != null)
					{
						((IDisposable)store).Dispose();
					}
				}
			}
			catch (Exception)
			{
			}
			// True only when the file existed and its header and payload were read without an
			// exception.
			return data != null;
		}
		finally
		{
			if (lockTaken)
			{
				Monitor.Exit(syncRoot);
			}
		}
	}

	/// <summary>
	/// Unlike TryReadData, no exception is caught here, so a missing file or a failed read reaches
	/// the caller.
	/// </summary>
	protected byte[] ReadData()
	{
		object syncRoot = SyncRoot;
		bool lockTaken = false;
		try
		{
			Monitor.Enter(syncRoot, ref lockTaken);
			IsolatedStorageFile store = this.GetStore();
			try
			{
				return this.ReadFile(store);
			}
			finally
			{
				if (store != null)
				{
					((IDisposable)store).Dispose();
				}
			}
		}
		finally
		{
			if (lockTaken)
			{
				Monitor.Exit(syncRoot);
			}
		}
	}

	private byte[] ReadFile(IsolatedStorageFile store)
	{
		IsolatedStorageFileStream stream = new IsolatedStorageFileStream(this.FileName, FileMode.Open, FileAccess.Read, store);
		try
		{
			BinaryReader reader = new BinaryReader((Stream)stream);
			// The read order must match WriteData: Int64 timestamp, Int64 time-to-live ticks,
			// Int32 length, then the bytes.
			DateTime modified = DateTime.FromBinary(reader.ReadInt64());
			this.lastModifiedDate = new DateTime?(modified);
			long ticks = reader.ReadInt64();
			if (ticks > 0L)
			{
				this.storedTimeToLive = new TimeSpan?(TimeSpan.FromTicks(ticks));
			}
			int length = reader.ReadInt32();
			return reader.ReadBytes(length);
		}
		finally
		{
			if (stream != null)
			{
				((IDisposable)stream).Dispose();
			}
		}
	}

	protected void WriteData(byte[] data)
	{
		object syncRoot = SyncRoot;
		bool lockTaken = false;
		try
		{
			Monitor.Enter(syncRoot, ref lockTaken);
			IsolatedStorageFile store = this.GetStore();
			try
			{
				IsolatedStorageFileStream stream = new IsolatedStorageFileStream(this.FileName, FileMode.Create, FileAccess.Write, store);
				try
				{
					DateTime now = DateTime.UtcNow;
					BinaryWriter writer = new BinaryWriter((Stream)stream);
					writer.Write(now.ToBinary());
					// With no explicit TimeToLive, a time-to-live read earlier from the file is
					// written again, so rewriting keeps the old expiry length.
					TimeSpan? ttl = this.TimeToLive;
					if (ttl.HasValue)
					{
						writer.Write(ttl.Value.Ticks);
					}
					else if (this.storedTimeToLive.HasValue)
					{
						writer.Write(this.storedTimeToLive.Value.Ticks);
					}
					else
					{
						writer.Write(0L);
					}
					writer.Write(data.Length);
					writer.Write(data);
					this.lastModifiedDate = new DateTime?(now);
				}
				finally
				{
					if (stream != null)
					{
						((IDisposable)stream).Dispose();
					}
				}
			}
			finally
			{
				if (store != null)
				{
					((IDisposable)store).Dispose();
				}
			}
		}
		finally
		{
			if (lockTaken)
			{
				Monitor.Exit(syncRoot);
			}
		}
	}

	/// <summary>
	/// Falls back to the machine-scoped store when a user-scoped store cannot be obtained.
	/// </summary>
	protected virtual IsolatedStorageFile GetStore()
	{
		try
		{
			return IsolatedStorageFile.GetUserStoreForAssembly();
		}
		catch (Exception)
		{
			return IsolatedStorageFile.GetMachineStoreForAssembly();
		}
	}

	private byte[] GetKey()
	{
		string secret = this.Password;
		if (string.IsNullOrEmpty(secret))
		{
			// Without a Password the key comes only from the hashed file name.
			secret = this.FileName;
		}
		return Utils.GetKeyBytes(secret);
	}
}
