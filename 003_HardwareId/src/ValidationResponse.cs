/// <summary>
/// Carries a validation result: a status code, the activations left, an expiry timestamp and a
/// validity duration. Unlike ActivationResponse, it has no message or payload, and every property
/// is read-only.
/// </summary>
internal sealed class ValidationResponse
{
    private int status;
    private int remainingActivations;
    private vnydakzp expiresAt;
    private vnydakzo validFor;
    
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
}
