/*
 * Listener that exposes LicenseFeature entries, looks up strings by key, and stores a license or
 * reports an error under a string key.
 */
using System;
using System.Collections.Generic;

internal interface ILicenseStore : Torsavex.Licensing.IObjectListener
{
    IEnumerable<Torsavex.Licensing.LicenseFeature> Entries { get; }

    string Lookup(string key);

    void Store(string key, Torsavex.Licensing.ILicense license);

    void Report(string key, Exception error);
}
