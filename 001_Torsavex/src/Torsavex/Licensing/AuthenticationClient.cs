/*
 * Builds an authentication client around a caller-supplied HttpClient and service settings made
 * from a required address, with an optional key, and adds a finalizer that calls Dispose.
 */
using System;
using System.Net.Http;

namespace Torsavex.Licensing
{
	sealed partial class AuthenticationClient : ServiceClient, IDisposable
	{

		#region FIELDS
		private readonly ServiceSettings settings;
		private readonly HttpClient httpClient;
		private bool disposed;
		private readonly object syncRoot = new object();
		#endregion

		#region CONSTRUCTOR

		public AuthenticationClient(HttpClient httpClient, string address, string key = null)
		{
			if (httpClient == null) throw new ArgumentNullException(StringTable.GetStringCode(41869));

			this.httpClient = httpClient;

			if (address == null) throw new ArgumentNullException(StringTable.GetStringCode(41108));

			settings = new ServiceSettings(address);

			// A null key leaves the settings' key as ServiceSettings set it.
			if (key != null) settings.Key = key;
		}

		#endregion

		~AuthenticationClient()
		{
			Dispose(ConstantTable.GetValue(1) != 0);
		}

	}
}
