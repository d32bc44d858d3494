/*
 * Event data pairing a fingerprint with the exception raised for it; only the exception's message
 * is exposed.
 */
using System;

internal sealed class FingerprintErrorEventArgs : EventArgs
{
    private readonly string fingerprint;
    private readonly Exception exception;

    private string error;

    public string Error => error;

    public FingerprintErrorEventArgs(string fingerprint, Exception exception)
    {
        this.fingerprint = fingerprint;
        this.exception = exception;
        // A null exception gives a null Error.
        this.error = exception?.Message;
    }
}
