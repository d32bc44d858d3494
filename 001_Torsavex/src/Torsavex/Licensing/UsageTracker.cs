/*
 * Tracks first-use and last-use times and a use count, persisted to an isolated storage file whose
 * name is derived from the store key. The state is written as two 8-byte timestamps and a 4-byte
 * count, 20 bytes before encryption. These go through a CryptoStream using an ECB-mode DES cipher
 * built from a fixed value and that file name. Reading falls back to a fresh state on any failure
 * and saving swallows errors, so storage errors do not surface from Load or Save.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;
using System.Security.Cryptography;

namespace Torsavex.Licensing
{
	internal sealed class UsageTracker
	{
		private UsageTracker.UsageState state;
		private string fileName;
		private bool isDirty;
		private bool hasError;
		private static bool initialized;

		public bool HasError
		{
			get
			{
				return this.hasError;
			}
		}

		public DateTime LastUsed
		{
			get
			{
				return this.state.LastUsed;
			}
		}

		public DateTime FirstUsed
		{
			get
			{
				return this.state.FirstUsed;
			}
		}

		public int UseCount
		{
			get
			{
				return this.state.UseCount;
			}
		}

		public UsageTracker(string storeKey)
		{
			if (storeKey == null)
				throw new ArgumentNullException(nameof(storeKey));
			this.state = new UsageTracker.UsageState();
			this.fileName = string.Format(lmsfghmz.obehuwys(5338), (object)lmsfghbn.pgfvqgjm(storeKey));
			this.Reset();
		}

		public void Reset()
		{
			DateTime utcNow = DateTime.UtcNow;
			// Only the timestamps move; UseCount is kept.
			this.state.FirstUsed = utcNow;
			this.state.LastUsed = utcNow;
		}

		private void Validate()
		{
			// A LastUsed later than now, as after the clock has been set back, raises IOException;
			// an equal or earlier value passes.
			if (this.state.LastUsed <= DateTime.UtcNow)
				return;
			throw new IOException(string.Format(CultureInfo.InvariantCulture, lmsfghmz.obehuwys(7579), (object)this.state.LastUsed.ToString(CultureInfo.InvariantCulture)));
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

		private void Load(IsolatedStorageFile isolatedStorage)
		{
			this.state = ReadState(this.fileName, isolatedStorage);
		}

		private void Save(IsolatedStorageFile isolatedStorage)
		{
			// The flag clears before the write, so it stays cleared even if the write fails.
			this.isDirty = false;
			this.WriteState(this.fileName, isolatedStorage);
		}

		private void Save()
		{
			IsolatedStorageFile userStoreForAssembly = this.GetStore();
			try
			{
				// Write failures are swallowed, and the store is disposed on either path.
				this.Save(userStoreForAssembly);
			}
			catch (Exception)
			{
				userStoreForAssembly.Dispose();
				return;
			}
			userStoreForAssembly.Close();
			userStoreForAssembly.Dispose();
		}

		private void WriteState(string name, IsolatedStorageFile isolatedStorage)
		{
			using (IsolatedStorageFileStream storageFileStream = new IsolatedStorageFileStream(name, FileMode.Create, FileAccess.Write, isolatedStorage))
			using (DES des = CreateCipher(name))
			using (CryptoStream cryptoStream = new CryptoStream(storageFileStream, des.CreateEncryptor(), CryptoStreamMode.Write))
			using (LicenseBinaryWriter binaryWriter = new LicenseBinaryWriter(cryptoStream))
			{
				// Disposing the writer closes the CryptoStream, which writes the final encrypted
				// block before the file stream closes.
				binaryWriter.WriteUtcDateTime(this.state.FirstUsed);
				binaryWriter.WriteUtcDateTime(this.state.LastUsed);
				binaryWriter.WriteInt32(this.state.UseCount);
			}
		}

		private static DES CreateCipher(string storeKey)
		{
			// The parameter receives the file name, so reads and writes of the same file build the
			// same cipher.
			return lmsfghgx.gdgrljnf(lmsfghmz.obehuwys(7666), lmsfghbn.pgfvqgkp(storeKey), CipherMode.ECB);
		}

		private static UsageTracker.UsageState ReadState(string name, IsolatedStorageFile isolatedStorage)
		{
			try
			{
				using (IsolatedStorageFileStream storageFileStream = new IsolatedStorageFileStream(name, FileMode.Open, FileAccess.Read, isolatedStorage))
				using (DES des = CreateCipher(name))
				using (CryptoStream cryptoStream = new CryptoStream(storageFileStream, des.CreateDecryptor(), CryptoStreamMode.Read))
				using (LicenseBinaryReader binaryReader = new LicenseBinaryReader(cryptoStream))
				{
					UsageTracker.UsageState local = new UsageTracker.UsageState();
					local.FirstUsed = binaryReader.ReadUtcDateTime();
					local.LastUsed = binaryReader.ReadUtcDateTime();
					local.UseCount = binaryReader.ReadInt32();
					return local;
				}
			}
			catch (Exception)
			{
			}
			// Missing, unreadable or undecryptable files all yield a new state timed at now with a
			// zero count.
			return new UsageTracker.UsageState();
		}

		private sealed class UsageState
		{
			public DateTime LastUsed;
			public DateTime FirstUsed;
			public int UseCount;

			public UsageState()
			{
				DateTime dateTime = DateTime.UtcNow;
				this.FirstUsed = dateTime;
				this.LastUsed = dateTime;
			}
		}
	}
}
