/// <summary>
/// Carries a deactivation result: a message, a status code and the activations left. The read-only
/// properties only expose the fields, and nothing here assigns them.
/// </summary>
internal sealed class DeactivationResponse
{
    private string message;
    private int status;
    private int remainingActivations;
    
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
}
