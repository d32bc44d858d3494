/*
 * Keeps one string in an isolated storage file, encrypted and stamped with its write time, so a
 * later read can reject it once it is older than an age the caller gives. Write turns the text
 * into UTF-8 bytes, encrypts them with the key from GetKey, and WriteData stores them; TryRead
 * runs those steps in reverse. Both public methods catch every exception, so any failure shows
 * only as a false return or an unchanged file.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Text;

internal sealed class IsolatedStorageDataCache
{
	private iiykppuj cipher;
	private string id;
	private string fileName;
	private DateTime? lastWriteTime;
	/// <summary>
	/// Static, so all instances share this one lock, even when they use different file names.
	/// </summary>
	private static object syncRoot = new object();
	private string password;
	public string FileName
	{
		get { return this.fileName; }
	}
	public string Password
	{
		get { return this.password; }
		set { this.password = value; }
	}
	public IsolatedStorageDataCache(string id)
	{
		this.cipher = new iiykppuj();
		this.id = id;
		this.fileName = string.Format(iiykpqeg.cpuhcaaz("", 62827), iiykppup.jpftyroa(id));
	}

	public bool TryRead(TimeSpan maxAge, out string data)
	{
		data = null;
		try
		{
			var stored = this.ReadData(maxAge);
			if (stored != null)
			{
				var decrypted = this.cipher.abwkyclb(stored, this.GetKey());
				data = Encoding.UTF8.GetString(decrypted);
				return true;
			}
		}
		catch (Exception)
		{
		}

		return false;
	}

	public void Write(string data)
	{
		try
		{
			var bytes = Encoding.UTF8.GetBytes(data);
			var encrypted = this.cipher.abwkycky(bytes, this.GetKey());
			this.WriteData(encrypted);
		}
		catch (Exception)
		{
		}
	}

	private IsolatedStorageFile GetStore()
	{
		try
		{
			// The user store is tried first; the machine store is used only if getting the user
			// store throws.
			return IsolatedStorageFile.GetUserStoreForAssembly();
		}
		catch (Exception)
		{
			return IsolatedStorageFile.GetMachineStoreForAssembly();
		}
	}

	private byte[] GetKey()
	{
		string key = this.Password;
		// With no password the file name becomes the key source. If Password differs between Write
		// and TryRead, decryption uses a different key, and TryRead returns false if that throws.
		if (string.IsNullOrEmpty(key))
		{
			key = this.FileName;
		}

		return iiykppup.jpftyrox(key);
	}

	private void WriteData(byte[] data)
	{
		lock (syncRoot)
		{
			using (var store = this.GetStore())
			using (var stream = new IsolatedStorageFileStream(this.FileName, FileMode.Create, FileAccess.Write, store))
			{
				var now = DateTime.Now;
				var writer = new BinaryWriter(stream);
				// Layout is an 8-byte timestamp, a 4-byte length, then the encrypted bytes, which
				// ReadData reads back in the same order.
				writer.Write(now.ToBinary());
				writer.Write(data.Length);
				writer.Write(data);
				this.lastWriteTime = new DateTime?(now);
			}
		}
	}

	private byte[] ReadData(TimeSpan maxAge)
	{
		lock (syncRoot)
		{
			using (var store = this.GetStore())
			using (var stream = new IsolatedStorageFileStream(this.FileName, FileMode.Open, FileAccess.Read, store))
			{
				var reader = new BinaryReader(stream);
				var timestamp = DateTime.FromBinary(reader.ReadInt64());
				this.lastWriteTime = new DateTime?(timestamp);
				// Example: stored at 10:00, read at 10:30 with maxAge 15 minutes, gives 30 > 15,
				// so the result is null and TryRead returns false.
				if (DateTime.Now - timestamp > maxAge)
				{
					return null;
				}

				int length = reader.ReadInt32();
				return reader.ReadBytes(length);
			}
		}
	}
}
