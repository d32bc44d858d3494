/*
 * Reports a JSON error that carries a character position, which the message text puts in front of
 * the error text.
 */
using System;

internal sealed class JsonException : Exception
{
    private int position;

    public int Position
    {
        get
        {
            return this.position;
        }
    }

    public JsonException(string msg)
        : base(msg)
    {
    }

    public JsonException(string message, int position)
        : base(message)
    {
        this.position = position;
    }

    /// <summary>
    /// For position 12 and message "bad token" this yields "12: bad token"; the one-argument
    /// constructor leaves position at 0.
    /// </summary>
    public override string Message
    {
        get
        {
            return string.Format("{0}: {1}", this.Position, base.Message);
        }
    }
}
