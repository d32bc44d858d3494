/// <summary>
/// Holds the key, device identifier, device name and signature for a renewal request, each in a
/// private field behind a property.
/// </summary>
internal sealed class RenewalRequest
{
    private string key;
    private string deviceId;
    private string deviceName;
    private string signature;
    
    /// <summary>
    /// Key is the only property without a getter, so outside code can set it but not read it, while
    /// the other three can be read back.
    /// </summary>
    public string Key
    {
        set
        {
            key = value;
        }
    }
    
    public string DeviceId
    {
        get
        {
            return deviceId;
        }
        set
        {
            deviceId = value;
        }
    }
    
    public string DeviceName
    {
        get
        {
            return deviceName;
        }
        set
        {
            deviceName = value;
        }
    }
    
    public string Signature
    {
        get
        {
            return signature;
        }
        set
        {
            signature = value;
        }
    }
}
