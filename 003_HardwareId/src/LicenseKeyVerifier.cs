/// <summary>
/// Wraps vnydaksr.cqwamyed so that any exception raised during key verification becomes a false
/// result.
/// </summary>
internal sealed class LicenseKeyVerifier {
    private vnydakts hardwareInfo;

    public LicenseKeyVerifier(vnydakts info) {
        if (info == null) throw new global::System.ArgumentNullException(vnydalay.kaikkoud("", 61929));
        hardwareInfo = info;
    }

    public bool TryVerify(string key) {
        try {
            return vnydaksr.cqwamyed(key);
        } catch (global::System.Exception) {
        }
        return false;
    }
}
