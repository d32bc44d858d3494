/// <summary>
/// Carries a renewal result: a message, an expiry timestamp, a status code, the activations left
/// and a signed payload. Every property except Payload is read-only.
/// </summary>
internal sealed class RenewalResponse
{
    private string message;
    private vnydakzp expiresAt;
    private int status;
    private int remainingActivations;
    private SignedData payload;
    
    public string Message
    {
        get
        {
            return message;
        }
    }
    
    public vnydakzp ExpiresAt
    {
        get
        {
            return expiresAt;
        }
    }
    
    public int Status
    {
        get
        {
            return status;
        }
    }
    
    public int RemainingActivations
    {
        get
        {
            return remainingActivations;
        }
    }
    
    /// <summary>
    /// Payload is the only setter here, so other code can replace the signed data after the
    /// response exists.
    /// </summary>
    public SignedData Payload
    {
        get
        {
            return payload;
        }
        set
        {
            payload = value;
        }
    }
}
