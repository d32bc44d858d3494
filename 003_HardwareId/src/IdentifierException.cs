internal sealed class IdentifierException : System.Exception
{
    private readonly int code;

    public int Code
    {
        get { return code; }
    }

    public IdentifierException(string message)
        : base(message)
    {
    }

    public IdentifierException(int code, System.Exception innerException)
        : base(null, innerException)
    {
        this.code = code;
    }
}
