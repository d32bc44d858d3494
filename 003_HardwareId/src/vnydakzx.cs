/*
 * Base exception whose message is either given directly or built by formatting an integer code
 * into a message template.
 */
using System;

internal class vnydakzx : Exception
{
    public vnydakzx(string message) : base(message)
    {
    }

    public vnydakzx(int code) : base(string.Format(vnydalay.kaikkoud("", 63088), code))
    {
    }
}
