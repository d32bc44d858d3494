/*
 * Holds license fields whose property accessors route through Dispatcher2.Invoke, passing the
 * instance first and, for setters, the new value. Only the public constructor assigns the backing
 * fields directly. Checksum has a getter and no setter, so it can be changed only through the
 * dispatcher or Parse.
 */
using System;

sealed class LicenseData
{
    private string _product;
    private string _edition;
    private string _version;
    private string _seats;
    private string _checksum;
    /// <summary>
    /// Reads and writes go through the dispatcher and not straight to _product, so any rule applied
    /// there also applies here.
    /// </summary>
    public string Product { get { return (string)Dispatcher2.Invoke("\uE1EB", new object[] { this }); } set { Dispatcher2.Invoke("\uE1EC", new object[] { this, value }); } }
    public string Edition { get { return (string)Dispatcher2.Invoke("\uE1ED", new object[] { this }); } set { Dispatcher2.Invoke("\uE1EE", new object[] { this, value }); } }
    public string Version { get { return (string)Dispatcher2.Invoke("\uE1EF", new object[] { this }); } set { Dispatcher2.Invoke("\uE1F0", new object[] { this, value }); } }
    public string Seats { get { return (string)Dispatcher2.Invoke("\uE1F1", new object[] { this }); } set { Dispatcher2.Invoke("\uE1F2", new object[] { this, value }); } }
    public string Checksum { get { return (string)Dispatcher2.Invoke("\uE1F3", new object[] { this }); } }
    public static LicenseData Parse(string text)
    {
        return (LicenseData)Dispatcher2.Invoke("\uE1F4", new object[] { text });
    }
    /// <summary>
    /// Leaves every field null, and the public constructor is the only one that rejects a null
    /// product.
    /// </summary>
    internal LicenseData()
    {
    }
    /// <summary>
    /// Only product is required: version may be null, and edition, seats and checksum stay null
    /// until set.
    /// </summary>
    public LicenseData(string product, string version)
    {
        if (product == null) throw new ArgumentNullException(StringDecoder.DecodeString("\uE351\uE35E\uE352\uE35A", 58172));
        _product = product;
        _version = version;
    }
    public override string ToString()
    {
        return (string)Dispatcher2.Invoke("\uE1F5", new object[] { this });
    }
}
