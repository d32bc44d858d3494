using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;

namespace Torsavex.Licensing
{
	/// <summary>
	/// A collection of <see cref="Restriction"/> objects as well as additional key / value items.
	/// </summary>
	internal sealed class Manifest : KeyedCollection<string, Restriction>, ICollection<Restriction>
	{
		private ILicense _license;

		/// <summary>
		/// Gets the license.
		/// </summary>
		/// <value>The license.</value>
		public ILicense License => _license;

		/// <summary>
		/// Create an instance of the <see cref="Manifest"/> class.
		/// </summary>
		/// <param name="license">An instance of the <see cref="ILicense"/> that this class resides in.</param>
		public Manifest(ILicense license)
		{
			_license = license;
		}

		/// <summary>
		/// Gets a <see cref="Restriction"/> aggregated from another restriction in the manifest.
		/// </summary>
		/// <param name="key">The key whose value to get.</param>
		/// <returns>The value associated with the specified key.</returns>
		public Restriction GetAggregatedRestriction(string key)
		{
			// A missing key gives a new unattached Restriction instead of throwing; it is not
			// added to the manifest.
			if(Contains(key))
				return this[key];
			else
				return new Restriction(key);
		}

		/// <summary>
		/// Restrictions are keyed by Key, so adding two with the same key throws ArgumentException.
		/// </summary>
		protected override string GetKeyForItem(Restriction item) => item.Key;

		protected override void InsertItem(int index, Restriction item) => base.InsertItem(index, item);

		protected override void SetItem(int index, Restriction item) => base.SetItem(index, item);
	}
}

namespace Torsavex.Licensing
{
	internal static class LicenseStatusMessages
	{
		public static string StringValue(LicenseStatus rc)
		{
			return rc switch
			{
				LicenseStatus.Success => "License success",
				LicenseStatus.InstallFailedCorrupt => "License file corrupt",
				LicenseStatus.RequestFailedCorrupt => "Request file corrupt",
				LicenseStatus.ResponseFailedCorrupt => "Response file corrupt",
				LicenseStatus.ActivationFailedLimitReached => "Activation limit reached",
				LicenseStatus.ActivationFailedIntervalLimitReached => "Activation attempts interval limit exceeded",
				LicenseStatus.ActivationFailedCorrupt => "Activation is currupt",
				LicenseStatus.ActivationFailedInvalidComputer => "Invalid computer used for activation",
				LicenseStatus.ActivationFailedComputerNotFound => "Computer not found",
				LicenseStatus.ActivationFailedComputerNameUsed => "Computer name used",
				LicenseStatus.ActivationFailedInvalidLocation => "Invalid location specified",
				_ => ""
			};
		}

		/// <summary>
		/// Invariant culture keeps numbers and dates the same on every machine.
		/// </summary>
		public static string Format(string stringValue, params object[] args) => string.Format(CultureInfo.InvariantCulture, stringValue, args).ToString();
	}
}
