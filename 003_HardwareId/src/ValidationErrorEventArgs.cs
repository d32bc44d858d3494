/*
 * Event data that stores a fingerprint string together with an Exception, both fixed once at
 * construction.
 */
using System;

internal sealed class ValidationErrorEventArgs : EventArgs
{
    private readonly string fingerprint;
    private readonly Exception exception;

    public ValidationErrorEventArgs(string fingerprint, Exception exception)
    {
        this.fingerprint = fingerprint;
        this.exception = exception;
    }
}
