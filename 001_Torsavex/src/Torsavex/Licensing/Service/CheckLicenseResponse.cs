/*
 * Holds a license check result: status, message, license identifier, mode, and Protobuf timestamps
 * for issue, expiry and support expiry.
 */
using Timestamp = Google.Protobuf.WellKnownTypes.Timestamp;

namespace Torsavex.Licensing.Service
{
	public class CheckLicenseResponse
	{
		public bool Success
		{
			get;
			set;
		}

		public string Message
		{
			get;
			set;
		}

		public string LicenseId
		{
			get;
			set;
		}

		/// <summary>
		/// Nullable, so a response can leave the revoked state unset.
		/// </summary>
		public bool? Revoked
		{
			get;
			set;
		}

		public LicensingMode LicensingMode
		{
			get;
			set;
		}

		public Timestamp IssuedAt
		{
			get;
			set;
		}

		public Timestamp ExpireAt
		{
			get;
			set;
		}

		public Timestamp SupportExpireAt
		{
			get;
			set;
		}
	}
}
