/// <summary>
/// Read-only pair of an optional interval and an enabled flag; the constructor leaves them null and
/// false.
/// </summary>
internal sealed class RefreshSettings
{
    private System.TimeSpan? interval;
    private bool isEnabled;

    public System.TimeSpan? Interval
    {
        get { return interval; }
    }

    public bool IsEnabled
    {
        get { return isEnabled; }
    }

    public RefreshSettings()
    {
    }
}
