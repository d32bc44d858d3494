/*
 * Persists one byte blob per store name in isolated storage, under a file key derived from that
 * name, and adds UTF-8 string access on top. Each operation opens the assembly's user store, or
 * the machine store when that fails. It does one read, write, check or delete and then closes the
 * store, so no handle is held between calls. Reads, existence checks and deletes swallow errors
 * and report absence, while writes let errors propagate. IsExpired combines the modified date held
 * in storeInfo with an optional TimeToLive.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Text;
using System.Threading;

namespace Torsavex.Licensing
{
	internal class IsolatedLicenseStore
	{
		private readonly SemaphoreSlim storeLock = new SemaphoreSlim(lmsfghna.obehuwyw(1), lmsfghna.obehuwyw(1));
		private readonly string name;
		private readonly string storeKey;
		protected lmsfghax storeInfo;
		private int schemaVersion = lmsfghna.obehuwyw(13);
		private int schemaRevision = lmsfghna.obehuwyw(76);
		private long lastCheckTicks;
		private TimeSpan? checkInterval;
		private string tag;
		private TimeSpan? timeToLive;

		public string StoreKey
		{
			get { return storeKey; }
		}

		public string Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		public TimeSpan? TimeToLive
		{
			get { return timeToLive; }
			set { timeToLive = value; }
		}

		public int SchemaVersion
		{
			get { return schemaVersion; }
		}

		public int SchemaRevision
		{
			get { return schemaRevision; }
		}

		public DateTime? LastModifiedDate
		{
			get
			{
				return this.storeInfo.fvzheloo;
			}
		}

		public bool IsExpired
		{
			get
			{
				// The result is true only when both a modified date and a TimeToLive are set and
				// the time since that date, measured against UtcNow, strictly exceeds the TTL. For
				// example, a date 90 minutes ago with a one-hour TTL gives true, and a missing
				// value on either side gives false.
				return this.LastModifiedDate.HasValue
				&& this.TimeToLive.HasValue
				&& TimeSpan.Compare(DateTime.UtcNow - this.LastModifiedDate.Value, this.TimeToLive.Value) > 0;
			}
		}

		public IsolatedLicenseStore(string name)
		{
			this.name = name;
			this.storeInfo = new lmsfghax();
			this.storeKey = string.Format(lmsfghmz.obehuwys(5757), (object)lmsfghbn.pgfvqgjm(name));
		}

		public bool TryReadString(out string data)
		{
			data = (string)null;
			byte[] inArray;
			// A missing file or any read error returns false and leaves data null.
			if (!this.TryReadBytes(out inArray))
				return false;
			data = Encoding.UTF8.GetString(inArray, 0, inArray.Length);
			return true;
		}

		public void WriteString(string data)
		{
			this.WriteBytes(Encoding.UTF8.GetBytes(data));
		}

		public bool Exists()
		{
			IsolatedStorageFile userStoreForAssembly = GetStore();
			try
			{
				return userStoreForAssembly.FileExists(this.StoreKey);
			}
			catch
			{
			}
			finally
			{
				userStoreForAssembly.Dispose();
			}
			return false;
		}

		public void Delete()
		{
			IsolatedStorageFile userStoreForAssembly = GetStore();
			try
			{
				if (!userStoreForAssembly.FileExists(this.StoreKey))
					return;
				userStoreForAssembly.DeleteFile(this.StoreKey);
			}
			catch
			{
			}
			finally
			{
				userStoreForAssembly.Dispose();
			}
		}

		protected bool TryReadBytes(out byte[] buffer)
		{
			IsolatedStorageFile userStoreForAssembly = GetStore();
			buffer = (byte[])null;
			try
			{
				// Any exception here or in ReadFromStore is swallowed, so the method returns false
				// with buffer still null.
				if (userStoreForAssembly.FileExists(this.StoreKey))
				{
					buffer = this.ReadFromStore(userStoreForAssembly);
					return true;
				}
			}
			catch
			{
			}
			finally
			{
				userStoreForAssembly.Close();
				userStoreForAssembly.Dispose();
			}
			return false;
		}

		protected byte[] ReadBytes()
		{
			byte[] buffer;
			this.TryReadBytes(out buffer);
			return buffer;
		}

		private byte[] ReadFromStore(IsolatedStorageFile isolatedStorage)
		{
			using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(this.StoreKey, FileMode.Open, FileAccess.Read, isolatedStorage))
			{
				byte[] data = new byte[stream.Length];
				int offset = 0;
				// Read may return fewer bytes than asked for, so it loops; if the stream ends
				// early, the remaining bytes stay zero.
				while (offset < data.Length)
				{
					int read = stream.Read(data, offset, data.Length - offset);
					if (read == 0)
						break;
					offset += read;
				}
				return data;
			}
		}

		protected void WriteBytes(byte[] buffer)
		{
			IsolatedStorageFile userStoreForAssembly = GetStore();
			try
			{
				this.WriteToStore(userStoreForAssembly, buffer);
			}
			catch
			{
				// Unlike the read paths, write errors reach the caller, after the store has been
				// released.
				userStoreForAssembly.Dispose();
				throw;
			}
			userStoreForAssembly.Close();
			userStoreForAssembly.Dispose();
		}

		private void WriteToStore(IsolatedStorageFile isolatedStorage, byte[] buffer)
		{
			// FileMode.Create replaces any earlier content, so each write stores the whole blob.
			using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(this.StoreKey, FileMode.Create, FileAccess.Write, isolatedStorage))
			{
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		protected virtual IsolatedStorageFile GetStore()
		{
			try
			{
				// The method is virtual so a subclass can choose another scope; the machine store
				// is used whenever the user store cannot be obtained.
				return IsolatedStorageFile.GetUserStoreForAssembly();
			}
			catch (Exception)
			{
				return IsolatedStorageFile.GetMachineStoreForAssembly();
			}
		}

		private byte[] GetStoreKeyBytes()
		{
			return Encoding.UTF8.GetBytes(this.StoreKey);
		}
	}
}
