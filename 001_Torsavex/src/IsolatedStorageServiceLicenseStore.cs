/*
 * Keeps a user key, a license token, a failed-attempt count and license key bytes, and persists
 * them as one blob through the base class header format. Save serializes the fields with
 * BinaryWriter and hands the bytes to WriteData; Load reads them back from ReadData in the same
 * order, so a missing file makes Load throw.
 */
#region using directives

using System;
using System.IO;

#endregion

using Torsavex.Licensing;

internal sealed class IsolatedStorageServiceLicenseStore : IsolatedStorageItem, IServiceLicenseStore
{
	private string userKey;
	private string licenseToken;
	private byte[] licenseKey;
	private int numberOfFailedAttempts;

	public string UserKey
	{
		get
		{
			return userKey;
		}
		set
		{
			userKey = value;
		}
	}

	public string LicenseToken
	{
		get
		{
			return licenseToken;
		}
		set
		{
			licenseToken = value;
		}
	}

	public byte[] LicenseKey
	{
		get
		{
			return licenseKey;
		}
		set
		{
			licenseKey = value;
		}
	}

	public int NumberOfFailedAttempts
	{
		get
		{
			return numberOfFailedAttempts;
		}
		set
		{
			numberOfFailedAttempts = value;
		}
	}

	public bool IsLoaded
	{
		get
		{
			return UserKey != null;
		}
	}

	public IsolatedStorageServiceLicenseStore(string name) : base(name)
	{
	}

	public void Save()
	{
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter((Stream)stream);
		try
		{
			string user = this.UserKey;
			// Null is stored as an empty string, so after Load the value is empty rather than null
			// and IsLoaded becomes true.
			if (!(user != null))
			{
				user = string.Empty;
			}
			writer.Write(user);
			string token = this.LicenseToken;
			if (!(token != null))
			{
				token = string.Empty;
			}
			writer.Write(token);
			writer.Write(this.NumberOfFailedAttempts);
			// Null or empty key bytes are stored as length 0 with no payload.
			if (Utils.IsNullOrEmpty<byte>(this.LicenseKey))
			{
				writer.Write(0);
			}
			else
			{
				writer.Write(this.LicenseKey.Length);
				writer.Write(this.LicenseKey);
			}
			this.WriteData(stream.ToArray());
		}
		finally
		{
			if (writer != null)
			{
				((IDisposable)writer).Dispose();
			}
		}
	}

	public void Load()
	{
		BinaryReader reader = new BinaryReader((Stream)new MemoryStream(this.ReadData()));
		try
		{
			this.UserKey = reader.ReadString();
			this.LicenseToken = reader.ReadString();
			this.NumberOfFailedAttempts = reader.ReadInt32();
			// ReadData has already loaded the header, so an expired file leaves LicenseKey
			// unchanged while the first three fields are already replaced.
			if (this.IsExpired)
			{
				return;
			}
			int length = reader.ReadInt32();
			// A zero length yields an empty array, not null.
			LicenseKey = length > 0 ? reader.ReadBytes(length) : new byte[0];
		}
		finally
		{
			if (reader != null)
			{
				((IDisposable)reader).Dispose();
			}
		}
	}
}
