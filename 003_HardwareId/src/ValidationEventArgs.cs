/*
 * Event data that stores a fingerprint string together with its ValidationInfo value, set once at
 * construction.
 */
using System;

internal sealed class ValidationEventArgs : EventArgs
{
    private readonly string fingerprint;
    private readonly ValidationInfo flags;

    public ValidationEventArgs(string fingerprint, ValidationInfo flags)
    {
        this.fingerprint = fingerprint;
        this.flags = flags;
    }
}
