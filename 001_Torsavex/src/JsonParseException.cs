/*
 * Carries the input index at which parsing failed. The one-argument constructor leaves Position at
 * 0, and Message merges Position with the base message through a format string.
 */
using System;

internal sealed class JsonParseException : Exception
{
    int position;
    public int Position
    {
        get { return position; }
    }

    public JsonParseException(string message)
        : base(message)
    {
    }

    public JsonParseException(string message, int position)
        : base(message)
    {
        this.position = position;
    }

    public override string Message
    {
        get { return string.Format(WxCWKUwsRY.GYrdEPqx("7bCCAy8uLLS9LV4ULSljbAC4T1mTGRJcmXKheWwZxN/hEkzAFFwprdZye6GgiZPlGeFK1aQnZZokI6jpUtyyXQ==", "19ellCtHSA8="), Position, base.Message); }
    }
}
