/*
 * The base xcjfowjb carries either a given message or an integer code formatted into a decoded
 * template. Each of the four sealed subclasses fixes its own decoded message.
 */
using System;

internal class xcjfowjb : Exception
{
    public xcjfowjb(string message) : base(message) { }
    public xcjfowjb(int code) : base(string.Format(xcjfowkc.mpsvpjxl("", 61250), code)) { }
}

internal sealed class xcjfowjc : xcjfowjb
{
    public xcjfowjc() : base(xcjfowkc.mpsvpjxl("", 63511)) { }
}

internal sealed class xcjfowjd : xcjfowjb
{
    public xcjfowjd() : base(xcjfowkc.mpsvpjxl("", 57848)) { }
}

internal sealed class xcjfowje : xcjfowjb
{
    public xcjfowje() : base(xcjfowkc.mpsvpjxl("", 60808)) { }
}

internal sealed class xcjfowjf : xcjfowjb
{
    public xcjfowjf() : base(xcjfowkc.mpsvpjxl("", 62885)) { }
}
