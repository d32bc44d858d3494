/*
 * Counts program runs and records first and last use times in a DES-encrypted isolated storage
 * file named from a hash of the given name. The constructor calls Update, which holds a named
 * system mutex so processes take turns, and UpdateStore then loads any existing file, stops if it
 * cannot be decrypted, and otherwise updates the data and rewrites it. A static flag limits the
 * count to one increase per process, and clock checks in UpdateData stop LastUse from moving.
 */
#region using directives

using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

#endregion

using Torsavex.Licensing;

internal sealed class UsageCounter
{
	private UsageData data;
	private string fileName;
	private bool isCorrupted;
	private bool isClockTampered;
	/// <summary>
	/// Static, so a second UsageCounter in the same process saves without incrementing again.
	/// </summary>
	private static bool counted;

	public bool IsCorrupted
	{
		get
		{
			return isCorrupted;
		}
	}

	public DateTime FirstUseDate
	{
		get
		{
			return data.FirstUse;
		}
	}

	public DateTime LastUseDate
	{
		get
		{
			return data.LastUse;
		}
	}

	public int UseCount
	{
		get
		{
			return data.Count;
		}
	}

	public UsageCounter(string name)
	{
		if (!(name != null))
		{
			throw new ArgumentNullException(Strings.Get("", 58243));
		}
		data = new UsageData();
		fileName = string.Format(Strings.Get("", 61880), (object)Utils.GetHashString(name));
		// Constructing a counter therefore reads and rewrites the file right away.
		Update();
	}

	public void Update()
	{
		// The mutex is named after the file, so every process using the same name waits on the
		// same system-wide mutex.
		Mutex mutex = new Mutex(false, this.fileName);
		try
		{
			mutex.WaitOne();
			try
			{
				this.UpdateStore();
				return;
			}
			finally
			{
				mutex.ReleaseMutex();
			}
		}
		finally
		{
			if (mutex != null)
			{
				((IDisposable)mutex).Dispose();
			}
		}
	}

	private void UpdateStore()
	{
		IsolatedStorageFile store = this.GetStore();
		try
		{
			if (store.FileExists(this.fileName))
			{
				this.Load(store);
				// An unreadable file is neither overwritten nor counted, and data keeps the
				// defaults set in the constructor.
				if (this.IsCorrupted)
				{
					return;
				}
			}
			// With no file yet, data starts with FirstUse and LastUse set to now and the count
			// becomes 1.
			this.Save(store);
		}
		finally
		{
			if (store != null)
			{
				((IDisposable)store).Dispose();
			}
		}
	}

	private IsolatedStorageFile GetStore()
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

	private void Load(IsolatedStorageFile store)
	{
		try
		{
			this.data = UsageCounter.ReadData(this.fileName, store);
		}
		catch (IOException)
		{
			// I/O errors are rethrown rather than marking the file corrupted; other failures, such
			// as a decryption error, set isCorrupted.
			throw;
		}
		catch (Exception)
		{
			this.isCorrupted = true;
		}
	}

	private void Save(IsolatedStorageFile store)
	{
		this.UpdateData();
		this.WriteData(this.fileName, store);
	}

	private void UpdateData()
	{
		// The count is raised before the clock checks, so a run with a tampered clock is still
		// counted and saved.
		if (!(counted))
		{
			data.Count++;
			counted = true;
		}
		if (data.FirstUse.Ticks > data.LastUse.Ticks)
		{
			isClockTampered = true;
			return;
		}
		DateTime now = DateTime.UtcNow;
		// Example: if LastUse was stored at noon and the clock now reads 11:00, the flag is set
		// and the file is rewritten with the old LastUse.
		if (data.FirstUse > now || data.LastUse > now)
		{
			isClockTampered = true;
			return;
		}
		data.LastUse = now;
	}

	private void WriteData(string name, IsolatedStorageFile store)
	{
		// The same name always yields the same key and IV, so ReadData can decrypt what this
		// writes.
		DES algorithm = UsageCounter.CreateAlgorithm(name);
		IsolatedStorageFileStream stream = new IsolatedStorageFileStream(name, FileMode.Create, FileAccess.ReadWrite, store);
		try
		{
			CryptoStream cryptoStream = new CryptoStream((Stream)stream, algorithm.CreateEncryptor(), CryptoStreamMode.Write);
			try
			{
				BinaryWriter writer = new BinaryWriter((Stream)cryptoStream);
				writer.Write(this.data.FirstUse.ToBinary());
				writer.Write(this.data.LastUse.ToBinary());
				writer.Write(this.data.Count);
			}
			finally
			{
				// Disposing the CryptoStream writes the final padded block, so it must close
				// before the file stream.
				if (cryptoStream != null)
				{
					((IDisposable)cryptoStream).Dispose();
				}
			}
		}
		finally
		{
			if (stream != null)
			{
				((IDisposable)stream).Dispose();
			}
		}
	}

	private static DES CreateAlgorithm(string name)
	{
		DES algorithm = DES.Create();
		byte[] key = Encoding.ASCII.GetBytes(name);
		// DES's minimum legal key size is 64 bits, so the ASCII name is cut or zero-padded to 8
		// bytes, and those bytes also become the IV.
		int size = algorithm.LegalKeySizes[0].MinSize / 8;
		Array.Resize<byte>(ref key, size);
		algorithm.IV = key;
		for (int i = 0; i < key.Length; i++)
		{
			// The byte cast wraps the result, and key[0] changes on the first pass, so later bytes
			// use the new value: for a first byte of 65, 130 - 325 = -195 wraps to 61.
			key[i] = (byte)(2 * key[i] - 5 * key[0]);
		}
		algorithm.Key = key;
		return algorithm;
	}

	private static UsageData ReadData(string name, IsolatedStorageFile store)
	{
		UsageData result = new UsageData();
		DES algorithm = UsageCounter.CreateAlgorithm(name);
		IsolatedStorageFileStream stream = new IsolatedStorageFileStream(name, FileMode.Open, FileAccess.Read, store);
		try
		{
			CryptoStream cryptoStream = new CryptoStream((Stream)stream, algorithm.CreateDecryptor(), CryptoStreamMode.Read);
			try
			{
				BinaryReader reader = new BinaryReader((Stream)cryptoStream);
				result.FirstUse = DateTime.FromBinary(reader.ReadInt64());
				result.LastUse = DateTime.FromBinary(reader.ReadInt64());
				result.Count = reader.ReadInt32();
			}
			finally
			{
				if (cryptoStream != null)
				{
					((IDisposable)cryptoStream).Dispose();
				}
			}
		}
		finally
		{
			if (stream != null)
			{
				((IDisposable)stream).Dispose();
			}
		}
		return result;
	}

	/// <summary>
	/// WriteData and ReadData handle these fields in this order: Int64 FirstUse, Int64 LastUse,
	/// Int32 Count.
	/// </summary>
	private sealed class UsageData
	{
		public DateTime FirstUse;
		public DateTime LastUse;
		public int Count;

		public UsageData()
		{
			this.FirstUse = this.LastUse = DateTime.UtcNow;
		}
	}
}
