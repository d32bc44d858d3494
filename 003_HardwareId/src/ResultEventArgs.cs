/*
 * Event data holding a name and a cjfovxqb result in private read-only fields.
 */
using System;

internal sealed class ResultEventArgs : EventArgs
{
    private readonly string name;

    private readonly cjfovxqb result;

    public ResultEventArgs(
        string name,
        cjfovxqb result
    )
    {
        this.name = name;
        this.result = result;
    }
}
