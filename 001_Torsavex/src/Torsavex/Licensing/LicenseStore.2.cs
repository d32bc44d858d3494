using System;

namespace Torsavex.Licensing
{
	/// <summary>
	/// Handles reading a license file and generating license instances.
	/// </summary>
	internal abstract class LicenseStore
	{
		private ILicenseFactory _licenseFactory;
		private ISignatureProvider _signatureProvider;

		/// <summary>
		/// Reads a stored licence key.
		/// </summary>
		/// <returns></returns>
		public abstract ILicense LoadLicense(string keyOrFileContents, ILicenseContext licenseContext, Type type, object instance);

		#region Static

		/// <summary>
		/// The key is not inspected; every call gets a new StringLicenseStore, even for XML input.
		/// </summary>
		public static LicenseStore GetLicenseStore(string key)
		{
			return new StringLicenseStore();
		}

		/// <summary>
		/// Gets or sets the license factory.
		/// </summary>
		/// <value>The license factory.</value>
		public ILicenseFactory LicenseFactory
		{
			// Created lazily on first read, so a value set before first use replaces the default.
			get { return _licenseFactory ?? (_licenseFactory = new SimpleLicenseFactory()); }
			set { _licenseFactory = value; }
		}

		public ISignatureProvider SignatureProvider
		{
			get { return _signatureProvider ?? (_signatureProvider = new RSASignatureProvider()); }
			set { _signatureProvider = value; }
		}

		public static bool IsLicenseFile(string input)
		{
			// Any exception from the format checks counts as "not a license file" rather than
			// propagating.
			try
			{
				return XmlLicenseManager.IsLicenseFile(input) || StringLicenseManager.IsLicenseFile(input);
			}
			catch (Exception)
			{
				// just to be sure, e.g. not allowed xml characters
				return false;
			}

		}

		#endregion
	}
}
