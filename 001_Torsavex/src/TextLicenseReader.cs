/*
 * A LicenseReader subclass. ReadLicense and the private ValidateContent both forward their
 * arguments, in parameter order and with this instance, to cwycbbcq.gaeqycgm and cast the result
 * to ILicense.
 */
using Torsavex.Licensing;
using System;
#pragma warning disable CS1591
#nullable disable
internal sealed class TextLicenseReader : LicenseReader
{
    public override ILicense ReadLicense(
      string path,
      Torsavex.Licensing.ILicenseContext context,
      Type type,
      object instance)
    {
        object[] args = new object[] { path, context, type, instance };
        return (ILicense)cwycbbcq.gaeqycgm(8002658, null, this, args);
    }

    /// <summary>
    /// Takes an XmlLicenseManager and a cwycbape content object, plus the path, type and instance
    /// in the form ReadLicense receives them.
    /// </summary>
    private ILicense ValidateContent(
      XmlLicenseManager manager,
      cwycbape content,
      string path,
      Type type,
      object instance)
    {
        object[] args = new object[] { manager, content, path, type, instance };
        return (ILicense)cwycbbcq.gaeqycgm(8003420, null, this, args);
    }

    public TextLicenseReader()
    {
    }
}
