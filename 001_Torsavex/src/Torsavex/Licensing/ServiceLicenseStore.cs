/*
 * Holds a client's license key, token, user key and failure count, and persists them as one JSON
 * document through the inherited isolated storage blob. Save packs the fields into ClientUserState
 * with the key as Base64, and Load unpacks them; type-name handling is off in both directions.
 */
using Newtonsoft.Json;
using System;

namespace Torsavex.Licensing
{
	internal sealed class ServiceLicenseStore : IsolatedLicenseStore, IServiceLicenseStore
	{
		private string userKey;
		private string licenseToken;
		private byte[] licenseKey;
		private int numberOfFailedAttempts;

		public string UserKey
		{
			get { return userKey; }
			set { userKey = value; }
		}

		public string LicenseToken
		{
			get { return licenseToken; }
			set { licenseToken = value; }
		}

		public byte[] LicenseKey
		{
			get { return licenseKey; }
			set { licenseKey = value; }
		}

		public int NumberOfFailedAttempts
		{
			get { return numberOfFailedAttempts; }
			set { numberOfFailedAttempts = value; }
		}

		public bool IsLoaded
		{
			// Becomes true after Load reads a document containing a user key, or after a caller
			// assigns one.
			get { return UserKey != null; }
		}

		public ServiceLicenseStore(string storeKey)
			: base(storeKey)
		{
		}

		public void Save()
		{
			try
			{
				var userState = new ClientUserState();
				// A null LicenseKey makes ToBase64String throw; the catch below swallows that
				// error along with any other.
				userState.LicenseKeyData = Convert.ToBase64String(LicenseKey);
				userState.LicenseToken = LicenseToken;
				userState.UserKey = UserKey;
				userState.NumberOfFailedAttempts = NumberOfFailedAttempts;

				var settings = new JsonSerializerSettings
				{
					TypeNameHandling = TypeNameHandling.None,
				};

				base.WriteString(JsonConvert.SerializeObject(userState, settings));
			}
			catch { }
		}

		public void Load()
		{
			// When nothing is stored, the fields keep their current values; deserialization and
			// Base64 errors are not caught.
			if (!this.TryReadString(out string data))
				return;

			var settings = new JsonSerializerSettings
			{
				TypeNameHandling = TypeNameHandling.None,
			};

			var userState = JsonConvert.DeserializeObject<ClientUserState>(
				data,
				settings);

			this.LicenseKey = Convert.FromBase64String(userState.LicenseKeyData);
			this.LicenseToken = userState.LicenseToken;
			this.UserKey = userState.UserKey;
			this.NumberOfFailedAttempts = userState.NumberOfFailedAttempts;
		}
	}
}
