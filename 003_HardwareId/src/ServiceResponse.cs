/// <summary>
/// Plain holder for a nullable success flag, a nullable integer code and a message string. Each
/// property reads and writes its own backing field, so null means no value has been assigned.
/// </summary>
internal sealed class ServiceResponse
{
    private bool? success;

    private int? code;

    private string message;

    public bool? Success
    {
        get
        {
            return success;
        }
        set
        {
            success = value;
        }
    }

    public int? Code
    {
        get
        {
            return code;
        }
        set
        {
            code = value;
        }
    }

    public string Message
    {
        get
        {
            return message;
        }
        set
        {
            message = value;
        }
    }
}
