/// <summary>
/// Holds the key, device identifier, device name and signature for a transfer request. Only
/// DeviceName has a getter, and the other three can be set but not read.
/// </summary>
internal sealed class TransferRequest
{
    private string key;
    private string deviceId;
    private string deviceName;
    private string signature;
    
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
        set
        {
            signature = value;
        }
    }
}
