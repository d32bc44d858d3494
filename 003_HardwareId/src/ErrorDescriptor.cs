/// <summary>
/// Maps an internal error kind to a numeric code and builds an IdentifierException from it.
/// CreateException wraps a supplied exception together with the code. Without one, and when Name is
/// set, codes 11 and 12 produce formatted messages that carry the lowercased name. Every other case
/// falls back to the code, with InnerException when it is set.
/// </summary>
internal sealed class ErrorDescriptor
{
    private int kind;
    private string name;
    private System.Exception innerException;

    public string Name
    {
        get { return name; }
    }

    public System.Exception InnerException
    {
        get { return innerException; }
    }

    public ErrorDescriptor(int kind)
    {
        this.kind = kind;
    }

    public System.Exception CreateException(System.Exception exception = null)
    {
        if (exception != null)
        {
            return new IdentifierException(GetErrorCode(), exception);
        }

        int code = GetErrorCode();
        if (!string.IsNullOrEmpty(Name))
        {
            // Kind 7 maps to code 11 here; when InnerException is set, its message is used in
            // place of the formatted text.
            if (code == 11)
            {
                if (InnerException != null)
                {
                    return new IdentifierException(InnerException.Message);
                }
                return new IdentifierException(string.Format(EncryptedStrings.Get("", 57543), Name.ToLowerInvariant()));
            }
            if (code == 12)
            {
                return new IdentifierException(string.Format(EncryptedStrings.Get("", 62395), Name.ToLowerInvariant()));
            }
        }

        if (InnerException != null)
        {
            return new IdentifierException(GetErrorCode(), InnerException);
        }
        return new IdentifierException(code, exception);
    }

    private int GetErrorCode()
    {
        // Kind 1 and any kind not listed fall to the default code 0; for example, kind 13 yields 1
        // and kind 11 yields 12.
        switch (kind)
        {
            case 2: return 5;
            case 3: return 4;
            case 4: return 3;
            case 5: return 10;
            case 6: return 6;
            case 7: return 11;
            case 8: return 9;
            case 9: return 2;
            case 12: return 7;
            case 10: return 8;
            case 11: return 12;
            case 13: return 1;
            default: return 0;
        }
    }
}
