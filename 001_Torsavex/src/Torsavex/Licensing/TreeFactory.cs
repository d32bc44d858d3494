/*
 * Factory built from another ILicenseFactory and a resource name, whose verify flag is set by one
 * of two loader methods that read different ConstantTable entries.
 */
namespace Torsavex.Licensing
{
	sealed partial class TreeFactory : LicenseObjectFactory, IObjectListener
	{

		#region CONSTRUCTOR

		public TreeFactory(ILicenseFactory licenseFactory, string resourceName)
		{
			_factory = licenseFactory;
			_name = resourceName;
		}

		#endregion

		#region FIELDS
		private ILicenseFactory _factory;
		private string _name;
		/// <summary>
		/// Stays false until one of the loader methods sets it.
		/// </summary>
		private bool _verify;
		#endregion

		#region PUBLIC

		public void LoadVerifyFlag()
		{
			_verify = ConstantTable.GetValue(0) != 0;
		}

		public void LoadAlternateVerifyFlag()
		{
			_verify = ConstantTable.GetValue(1) != 0;
		}

		#endregion

	}
}
