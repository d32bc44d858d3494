/*
 * Event data holding a name and a request's exception in private read-only fields.
 */
using System;

internal sealed class RequestErrorEventArgs : EventArgs
{
    private readonly string name;

    private readonly Exception exception;

    public RequestErrorEventArgs(
        string name,
        Exception exception
    )
    {
        this.name = name;
        this.exception = exception;
    }
}
