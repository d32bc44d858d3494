/*
 * Declares members for loading and saving ILicense lists by serial number and for license bytes,
 * signature, validity and mask size. Each member packs its arguments into an object array and
 * returns what Dispatcher2.Invoke yields under that member's own key string, cast to the declared
 * type. This instance goes first in every array except in the static CheckSerialNumber. The
 * constructor sets MaskSize through its setter, so construction already goes through the
 * dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Runtime;
using Torsavex.Licensing;

internal sealed class LicenseStore
{
    private CodecBase _codec;
    private byte[] _licenseData;
    private byte[] _signature;
    private int _maskSize;

    /// <summary>
    /// The getter never reads _licenseData directly, and every access calls Invoke again.
    /// </summary>
    public byte[] LicenseData
    {
        get { return (byte[])Dispatcher2.Invoke("\uE110", new object[] { this }); }
    }

    public byte[] Signature
    {
        get { return (byte[])Dispatcher2.Invoke("\uE111", new object[] { this }); }
    }

    /// <summary>
    /// The cast unboxes the result, so a null return throws NullReferenceException and a boxed
    /// non-bool throws InvalidCastException.
    /// </summary>
    public bool IsValid
    {
        get { return (bool)Dispatcher2.Invoke("\uE112", new object[] { this }); }
    }

    /// <summary>
    /// Getter and setter use different key strings, and the setter passes the new value as the
    /// second array element.
    /// </summary>
    public int MaskSize
    {
        get { return (int)Dispatcher2.Invoke("\uE113", new object[] { this }); }
        set { Dispatcher2.Invoke("\uE114", new object[] { this, value }); }
    }

    public LicenseStore()
    {
        // Every store starts at StringLicense.DefaultMaskSize, written through the dispatched
        // setter rather than straight into _maskSize.
        MaskSize = StringLicense.DefaultMaskSize;
    }

    public List<ILicense> LoadLicenses(String serialNumber)
    {
        return (List<ILicense>)Dispatcher2.Invoke("\uE115", new object[] { this, serialNumber });
    }

    /// <summary>
    /// Unlike the public LoadLicenses this is internal, so only code in the same assembly can call
    /// it.
    /// </summary>
    internal void SaveLicenses(List<ILicense> licenses, String serialNumber)
    {
        Dispatcher2.Invoke("\uE116", new object[] { this, licenses, serialNumber });
    }

    private String ReadText(String value)
    {
        return (String)Dispatcher2.Invoke("\uE117", new object[] { this, value });
    }

    /// <summary>
    /// This overload takes a whole list and a serial number, while the other ReadLicenses overload
    /// works on one StringLicense with a BinaryLicenseReader.
    /// </summary>
    private void ReadLicenses(IList<ILicense> licenses, String serialNumber)
    {
        Dispatcher2.Invoke("\uE118", new object[] { this, licenses, serialNumber });
    }

    private void ReadLicenses(StringLicense license, BinaryLicenseReader reader)
    {
        Dispatcher2.Invoke("\uE119", new object[] { this, license, reader });
    }

    private void ReadLicenseInformation(StringLicense license, BinaryLicenseReader reader)
    {
        Dispatcher2.Invoke("\uE11A", new object[] { this, license, reader });
    }

    private void ReadProductExecutable(StringLicense license, BinaryLicenseReader reader)
    {
        Dispatcher2.Invoke("\uE11B", new object[] { this, license, reader });
    }

    private void ReadLicenseComponents(StringLicense license, BinaryLicenseReader reader)
    {
        Dispatcher2.Invoke("\uE11C", new object[] { this, license, reader });
    }

    private void ReadLandscape(StringLicense license, BinaryLicenseReader reader)
    {
        Dispatcher2.Invoke("\uE11D", new object[] { this, license, reader });
    }

    private void ReadClientProperties(StringLicense license, BinaryLicenseReader reader)
    {
        Dispatcher2.Invoke("\uE11E", new object[] { this, license, reader });
    }

    private void ReadSignature(StringLicense license, BinaryLicenseReader reader)
    {
        Dispatcher2.Invoke("\uE11F", new object[] { this, license, reader });
    }

    private void ReadTemporalInformation(StringLicense license, BinaryLicenseReader reader)
    {
        Dispatcher2.Invoke("\uE120", new object[] { this, license, reader });
    }

    private void ReadHardwareMask(StringLicense license, BinaryLicenseReader reader)
    {
        Dispatcher2.Invoke("\uE121", new object[] { this, license, reader });
    }

    private void ReadSoftwareMask(StringLicense license, BinaryLicenseReader reader)
    {
        Dispatcher2.Invoke("\uE122", new object[] { this, license, reader });
    }

    private void ReadFeatures(StringLicense license, BinaryLicenseReader reader)
    {
        Dispatcher2.Invoke("\uE123", new object[] { this, license, reader });
    }

    /// <summary>
    /// All the Create methods return a Restriction, and the cast gives null when Invoke returns
    /// null and throws InvalidCastException for any other type.
    /// </summary>
    private Restriction CreateRestriction(BinaryLicenseReader reader)
    {
        return (Restriction)Dispatcher2.Invoke("\uE124", new object[] { this, reader });
    }

    private Restriction CreateProperty(BinaryLicenseReader reader)
    {
        return (Restriction)Dispatcher2.Invoke("\uE125", new object[] { this, reader });
    }

    private Restriction CreateFeature(BinaryLicenseReader reader)
    {
        return (Restriction)Dispatcher2.Invoke("\uE126", new object[] { this, reader });
    }

    private Restriction CreateComponent(BinaryLicenseReader reader)
    {
        return (Restriction)Dispatcher2.Invoke("\uE127", new object[] { this, reader });
    }

    private Restriction CreateExpiration(BinaryLicenseReader reader)
    {
        return (Restriction)Dispatcher2.Invoke("\uE128", new object[] { this, reader });
    }

    /// <summary>
    /// The reader comes before the restriction here, whereas the Read methods take the license
    /// first and the reader second.
    /// </summary>
    private void ReadRestriction(BinaryLicenseReader reader, Restriction restriction)
    {
        Dispatcher2.Invoke("\uE129", new object[] { this, reader, restriction });
    }

    private int ReadSerialNumber(StringLicense license, BinaryLicenseReader reader)
    {
        return (int)Dispatcher2.Invoke("\uE12A", new object[] { this, license, reader });
    }

    /// <summary>
    /// Because the method is static, no instance goes into the array, and the two serial numbers
    /// are boxed as ints in the order given.
    /// </summary>
    private static bool CheckSerialNumber(int licenseSerialNumber, int clientSerialNumber)
    {
        return (bool)Dispatcher2.Invoke("\uE12B", new object[] { licenseSerialNumber, clientSerialNumber });
    }
}
