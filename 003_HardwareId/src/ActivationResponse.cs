/// <summary>
/// Carries an activation result: a message, a status code, the activations left, an expiry
/// timestamp, a validity duration and a signed payload. Every property is read-only, and nothing in
/// this class assigns the fields.
/// </summary>
internal sealed class ActivationResponse
{
    private string message;
    private int status;
    private int remainingActivations;
    private vnydakzp expiresAt;
    private vnydakzo validFor;
    private SignedData payload;
    
    public string Message
    {
        get
        {
            return message;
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
    /// vnydakzp and vnydakzo values are read and written by TimestampConverter and
    /// DurationConverter, which PostJsonAsync registers in its serializer settings.
    /// </summary>
    public vnydakzp ExpiresAt
    {
        get
        {
            return expiresAt;
        }
    }
    
    public vnydakzo ValidFor
    {
        get
        {
            return validFor;
        }
    }
    
    public SignedData Payload
    {
        get
        {
            return payload;
        }
    }
}
