/// <summary>
/// An exception that carries an error code.
/// </summary>
internal sealed class ErrorCodeException
    : System.Exception
{
    #region Configuration properties.
    /// <summary>
    /// Stays 0 when the message-only constructor is used.
    /// </summary>
    private int _errorCode = 0;
    /// <summary>
    /// Error code of the exception, if one was provided. 
    /// Defaults to 0 if not used.
    /// </summary>
    public int ErrorCode
    {
        get { return _errorCode; }
    }
    #endregion

    #region Constructors.
    /// <summary>
    /// Default constructor.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    public ErrorCodeException(string message) : base(message)
    {
    }
    /// <summary>
    /// Constructor that specifies the error code.
    /// </summary>
    /// <param name="message">
    /// The error message that explains the reason for the exception.
    /// </param>
    /// <param name="errorCode">Error code of the exception.</param>
    public ErrorCodeException(string message, int errorCode)
        : base(message)
    {
        _errorCode = errorCode;
    }
    #endregion

    /// <summary>
    /// Overrides the original message to provide a message indicating 
    /// the error and its error code.
    /// </summary>
    public override string Message
    {
        // Index {1} is the base message and {0} is the code, so message "Bad value" with code 12
        // gives "Bad value. Line number 12.". Both constructors use this format, so the default
        // code shows as line number 0.
        get { return string.Format("{1}. Line number {0}.", ErrorCode, base.Message); }
    }
}
