/*
 * Counts the sessions in which the program runs and records the first and last use times in an
 * encrypted isolated storage file whose name is built from the given name. The constructor calls
 * Refresh. Refresh holds a system-wide mutex named after that file while RefreshCore loads any
 * existing file and then saves the updated data. A file whose contents fail to read sets the
 * corrupted flag and is left unchanged. Times that run backwards or lie in the future set the
 * tampered flag and stop LastUse from moving forward.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

internal sealed class IsolatedStorageUsageTracker
{
	private UsageData data;
	private string fileName;
	private bool isCorrupted;
	private bool isTampered;
	/// <summary>
	/// Static, so the count rises at most once per AppDomain, however many trackers are built or
	/// refreshed.
	/// </summary>
	private static bool countedThisSession;
	public bool IsCorrupted
	{
		get { return this.isCorrupted; }
	}
	public DateTime FirstUse
	{
		get { return this.data.FirstUse; }
	}
	public DateTime LastUse
	{
		get { return this.data.LastUse; }
	}
	public int UseCount
	{
		get { return this.data.UseCount; }
	}
	public IsolatedStorageUsageTracker(string name)
	{
		if ((name == null ? 0 : 1) == 0)
		{
			throw new ArgumentNullException(iiykpqeg.cpuhcaaz("", 61065));
		}

		this.data = new UsageData();
		this.fileName = string.Format(iiykpqeg.cpuhcaaz("", 59707), iiykppup.jpftyroa(name));
		this.Refresh();
	}

	public void Refresh()
	{
		// A named mutex makes Refresh calls from other processes that use the same name run their
		// read-modify-write one at a time.
		var mutex = new Mutex(false, this.fileName);
		try
		{
			mutex.WaitOne();
			try
			{
				this.RefreshCore();
				return;
			}
			finally
			{
				mutex.ReleaseMutex();
			}
		}
		finally
		{
			if (!object.ReferenceEquals(mutex, null))
				((IDisposable) mutex).Dispose();
		}
	}

	private void RefreshCore()
	{
		var store = this.GetStore();
		try
		{
			if (store.FileExists(this.fileName))
			{
				this.Load(store);
				// A file that fails to read is not saved over, so its contents are not replaced
				// with new values.
				if (this.IsCorrupted)
				{
					return;
				}
			}

			// This also runs when no file exists, which creates the file with both times set to
			// now and a count of 1.
			this.Save(store);
		}
		finally
		{
			if (!object.ReferenceEquals(store, null))
				((IDisposable) store).Dispose();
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
			this.data = ReadData(this.fileName, store);
		}
		catch (System.IO.IOException)
		{
			throw;
		}
		catch (Exception)
		{
			this.isCorrupted = true;
		}
	}

	private void Save(IsolatedStorageFile store)
	{
		this.Update();
		this.WriteData(this.fileName, store);
	}

	private void Update()
	{
		if (!countedThisSession)
		{
			this.data.UseCount = this.data.UseCount + 1;
			countedThisSession = true;
		}

		// Update never makes FirstUse later than LastUse. In this case LastUse keeps its value,
		// but the count that was just raised is still written.
		if (this.data.FirstUse.Ticks > this.data.LastUse.Ticks)
		{
			this.isTampered = true;
			return;
		}

		var now = DateTime.UtcNow;
		// The check is in UTC, so a stored time later than the present clock is treated as
		// tampering.
		if (this.data.FirstUse > now || this.data.LastUse > now)
		{
			this.isTampered = true;
			return;
		}

		this.data.LastUse = now;
	}

	private void WriteData(string name, IsolatedStorageFile store)
	{
		var algorithm = CreateAlgorithm(name);
		// The CryptoStream is disposed before the file stream, which writes the final padded block
		// before the file closes.
		using (var stream = new IsolatedStorageFileStream(name, FileMode.Create, FileAccess.ReadWrite, store))
		using (var cryptoStream = new CryptoStream(stream, algorithm.CreateEncryptor(), CryptoStreamMode.Write))
		{
			var writer = new BinaryWriter(cryptoStream);
			writer.Write(this.data.FirstUse.ToBinary());
			writer.Write(this.data.LastUse.ToBinary());
			writer.Write(this.data.UseCount);
		}
	}

	private static DESCryptoServiceProvider CreateAlgorithm(string name)
	{
		var algorithm = new DESCryptoServiceProvider();
		var bytes = Encoding.ASCII.GetBytes(name);
		// DES has a minimum legal key size of 64 bits, so the name bytes are cut or zero-padded to
		// 8 bytes.
		int size = algorithm.LegalKeySizes[0].MinSize / 8;
		Array.Resize<byte>(ref bytes, size);
		algorithm.IV = bytes;
		for (int i = 0; i < bytes.Length; i++)
		{
			// bytes[0] is changed first, so later bytes use the new value. For example, if
			// bytes[0] is 10, it becomes 20 - 50 = -30, stored as 226.
			bytes[i] = (byte) (2 * bytes[i] - 5 * bytes[0]);
		}

		algorithm.Key = bytes;
		return algorithm;
	}

	/// <summary>
	/// Reads the fields in the same order WriteData writes them.
	/// </summary>
	private static UsageData ReadData(string name, IsolatedStorageFile store)
	{
		var result = new UsageData();
		var algorithm = CreateAlgorithm(name);
		using (var stream = new IsolatedStorageFileStream(name, FileMode.Open, FileAccess.Read, store))
		using (var cryptoStream = new CryptoStream(stream, algorithm.CreateDecryptor(), CryptoStreamMode.Read))
		{
			var reader = new BinaryReader(cryptoStream);
			result.FirstUse = DateTime.FromBinary(reader.ReadInt64());
			result.LastUse = DateTime.FromBinary(reader.ReadInt64());
			result.UseCount = reader.ReadInt32();
		}

		return result;
	}

	private sealed class UsageData
	{
		public DateTime FirstUse;
		public DateTime LastUse;
		public int UseCount;
		public UsageData()
		{
			this.FirstUse = this.LastUse = System.DateTime.UtcNow;
		}
	}
}
