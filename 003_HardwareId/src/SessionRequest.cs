/// <summary>
/// Holds the key and device identifier for a session request. Both are set-only.
/// </summary>
internal sealed class SessionRequest
{
    private string key;
    private string deviceId;
    
    public string Key
    {
        set
        {
            key = value;
        }
    }
    
    public string DeviceId
    {
        set
        {
            deviceId = value;
        }
    }
}
