/*
 * Two plain settings holders with no logic: licensing configuration adds a license factory,
 * signature provider and server address, and HTTP options carry a handler and timeout.
 */
using Torsavex.Licensing.Client;
using Torsavex.Licensing.Client.Http;
using Torsavex.Licensing.Service;
using System;
using System.Net.Http;

namespace Torsavex.Licensing
{
	public class TorsavexLicensingConfiguration : TorsavexServiceConfiguration
	{
		public ILicenseFactory LicenseFactory { get; set; }
		public ISignatureProvider SignatureProvider { get; set; }
		public string ServerAddress { get; set; }
	}


	public class HttpClientOptions
	{
		public HttpClientHandler Handler { get; set; }
		/// <summary>
		/// Being nullable, null means no timeout was set.
		/// </summary>
		public TimeSpan? Timeout { get; set; }
	}
}
