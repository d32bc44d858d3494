/// <summary>
/// Holds a restriction's name, its attached LicenseData and a string value. Every accessor and the
/// static Parse go through Dispatcher2.Invoke. The internal constructor leaves all three fields
/// null until they are set through these members.
/// </summary>
internal sealed class LicenseRestrictionEntry
{
    private string name;
    private LicenseData data;
    private string value;

    public string RestrictionName
    {
        set { Dispatcher2.Invoke("\uE0B6", new object[] { this, value }); }
    }

    public LicenseData Data
    {
        get { return (LicenseData)Dispatcher2.Invoke("\uE0B7", new object[] { this }); }
        set { Dispatcher2.Invoke("\uE0B8", new object[] { this, value }); }
    }

    public static LicenseRestrictionEntry Parse(string text)
    {
        return (LicenseRestrictionEntry)Dispatcher2.Invoke("\uE0B9", new object[] { text });
    }

    internal LicenseRestrictionEntry()
    {
    }
}
