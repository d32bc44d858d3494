/*
 * Holds key material and byte buffers for license data and exposes them through members that each,
 * except the constructor, forward to Dispatcher2.Invoke with the instance and their arguments. The
 * private helpers take a BinaryStreamWriter together with an ILicense or Restriction, and
 * LoadLicenses takes the whole license list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Management;
using System.Xml.Serialization;
using Torsavex.Licensing;

internal sealed class LicenseGate
{
    #region Private Properties

    /// <summary>
    /// The constructor allocates only _privateKey and _publicKey here, so _iV and _key start null.
    /// </summary>
    private byte[] _privateKey;
    private byte[] _publicKey;
    private byte[] _iV;
    private byte[] _key;
    #endregion Private Properties

    #region Public Properties

    public byte[] KeyBlob
    {
        get
        {
            // A null result from the dispatcher passes through the byte[] cast.
            return (byte[])Dispatcher2.Invoke("\uE12C", new object[] { this });
        }
    }

    public byte[] SignatureBlob
    {
        get
        {
            return (byte[])Dispatcher2.Invoke("\uE12D", new object[] { this });
        }
    }

    public byte[] PayloadBytes
    {
        get
        {
            return (byte[])Dispatcher2.Invoke("\uE12E", new object[] { this });
        }

        set
        {
            Dispatcher2.Invoke("\uE12F", new object[] { this, value });
        }
    }

    public byte[] ProtectedBytes
    {
        get
        {
            return (byte[])Dispatcher2.Invoke("\uE130", new object[] { this });
        }

        set
        {
            Dispatcher2.Invoke("\uE131", new object[] { this, value });
        }
    }
    #endregion Public Properties

    #region Constructors
    public LicenseGate()
    {
        // Each of the three gets its own array of IntConstants.Mask(0) bytes; ProtectedBytes is
        // set through its setter, so the dispatcher already runs during construction, after both
        // key fields exist.
        this._privateKey = new byte[IntConstants.Mask(0)];
        this._publicKey = new byte[IntConstants.Mask(0)];
        this.ProtectedBytes = new byte[IntConstants.Mask(0)];
    }
    #endregion

    #region Public Methods

    internal void LoadLicenses(IList<ILicense> licenses)
    {
        Dispatcher2.Invoke("\uE132", new object[] { this, licenses });
    }
    #endregion

    #region Private Methods

    private bool ValidateLicenseRestrictions(ILicense license)
    {
        return (bool)Dispatcher2.Invoke("\uE133", new object[] { this, license });
    }

    private byte[] GeneratePrivateKey()
    {
        return (byte[])Dispatcher2.Invoke("\uE134", new object[] { this });
    }

    private bool TryWriteLicense(BinaryStreamWriter writer, ILicense license)
    {
        return (bool)Dispatcher2.Invoke("\uE135", new object[] { this, writer, license });
    }

    private void WriteLicenseData(BinaryStreamWriter writer, ILicense license)
    {
        Dispatcher2.Invoke("\uE136", new object[] { this, writer, license });
    }

    private void WriteLicenseRestrictions(BinaryStreamWriter writer, ILicense license)
    {
        Dispatcher2.Invoke("\uE137", new object[] { this, writer, license });
    }

    private bool ValidateRestriction(Restriction restriction)
    {
        return (bool)Dispatcher2.Invoke("\uE138", new object[] { this, restriction });
    }

    private void WriteRestriction(BinaryStreamWriter writer, Restriction restriction)
    {
        Dispatcher2.Invoke("\uE139", new object[] { this, writer, restriction });
    }

    /// <summary>
    /// params packs the arguments: ToFlags(true, false) passes new bool[] { true, false }, and
    /// ToFlags() passes an empty array. No instance is passed because the method is static, and the
    /// result must be a boxed int to unbox.
    /// </summary>
    private static int ToFlags(params bool[] values)
    {
        return (int)Dispatcher2.Invoke("\uE13A", new object[] { values });
    }
    #endregion
}
