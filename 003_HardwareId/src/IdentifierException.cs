internal sealed class IdentifierException : System.Exception
{
    public IdentifierException(string message)
        : base(message)
    {
    }

    public IdentifierException(int code, System.Exception innerException)
        : base(null, innerException)
    {
    }
}
