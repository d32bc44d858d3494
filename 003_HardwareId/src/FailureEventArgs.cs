/*
 * Event data pairing a name with the exception behind a failure, both kept in private read-only
 * fields.
 */
using System;

internal sealed class FailureEventArgs : EventArgs
{
    public string Details
    {
        get;
    }

    private readonly string name;

    private readonly Exception exception;

    public FailureEventArgs(
        string name,
        Exception exception
    )
    {
        this.name = name;
        this.exception = exception;
    }
}
