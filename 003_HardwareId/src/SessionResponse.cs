/// <summary>
/// Carries a session token and its lifetime as read-only properties. Nothing here assigns them.
/// </summary>
internal sealed class SessionResponse
{
    private string token;
    private vnydakzo lifetime;
    
    public string Token
    {
        get
        {
            return token;
        }
    }
    
    public vnydakzo Lifetime
    {
        get
        {
            return lifetime;
        }
    }
}
