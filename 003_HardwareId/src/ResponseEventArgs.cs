/*
 * Event data holding a name and a cjfovxqd response in private read-only fields.
 */
using System;

internal sealed class ResponseEventArgs : EventArgs
{
    private readonly string name;

    private readonly cjfovxqd response;

    public ResponseEventArgs(
        string name,
        cjfovxqd response
    )
    {
        this.name = name;
        this.response = response;
    }
}
