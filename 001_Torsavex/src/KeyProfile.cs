/// <summary>
/// Contract that describes a key: its ECDSA size, raw bytes, curve parameters, point and label.
/// </summary>
internal interface KeyProfile
{
    Torsavex.Licensing.ECDsaKeySize KeySize2 { get; }

    byte[] KeyData { get; }

    CurveParameters Certificate { get; }

    KeyPoint Provider { get; }

    string Label2 { get; }
}
