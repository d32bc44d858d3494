/*
 * Event data that stores a fingerprint string together with its FingerprintInfo value, set once at
 * construction.
 */
using System;

internal sealed class FingerprintEventArgs : EventArgs
{
    private readonly string fingerprint;
    private readonly FingerprintInfo flags;

    public FingerprintEventArgs(string fingerprint, FingerprintInfo flags)
    {
        this.fingerprint = fingerprint;
        this.flags = flags;
    }
}
