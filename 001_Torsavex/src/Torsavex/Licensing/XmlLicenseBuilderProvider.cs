namespace Torsavex.Licensing
{
	/// <summary>
	/// Provides the builder for XmlLicense instances.
	/// </summary>
	internal sealed class XmlLicenseBuilderProvider : global::Torsavex.Licensing.ILicenseBuilderProvider<global::Torsavex.Licensing.XmlLicense>
	{
		/// <summary>
		/// Gets the license builder.
		/// </summary>
		/// <returns>A license builder.</returns>
		public global::Torsavex.Licensing.ILicenseBuilder GetLicenseBuilder() => new global::Torsavex.Licensing.XmlLicenseBuilder();
	}
}
