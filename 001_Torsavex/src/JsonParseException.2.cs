/*
 * Carries the character index at which JsonParser noticed malformed input and folds it into
 * Message.
 */
using System;

internal sealed class JsonParseException : System.Exception {

    private int position;

    public int Position { get { return position; } }

    public JsonParseException(string message, int position) :base(message) {
        this.position = position;
    }

    /// <summary>
    /// Position stays 0; the parser uses this overload for a ']' with nothing open.
    /// </summary>
    public JsonParseException(string message) :base(message) {
    }

    public override string Message {
        get {return string.Format(ktxxmrfd.yrebargx("\x7d\x32\x35\x7d\x31\x59\x6e\x43\x02\x55\x4b\x7f\x60\x6e\x2c\x17\x55\x17\x40\x4f\x35\x31\x41\x5b\x73\x69\x44\x09\x3d\x35\x2e\x45\x2d\x0b\x21\x14\x55\x25\x10\x4e", 59251), Position, base.Message);}
    }
}
