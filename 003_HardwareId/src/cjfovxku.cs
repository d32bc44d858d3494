/*
 * Carries a required message, an optional exception and a details text that can be set but not
 * read back.
 */
using System;

internal sealed class cjfovxku
{
    private string message;
    private string details;
    private Exception error;

    public string muveqakx
    {
        set { this.details = value; }
    }

    public cjfovxku(string message, Exception error)
    {
        // Only the message is checked here, so a null error is accepted.
        if (message == null == true)
        {
            throw new ArgumentNullException(cjfovxsb.gtvsgygr("", 59969));
        }

        this.message = message;
        this.error = error;
    }
}
