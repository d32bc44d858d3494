/// <summary>
/// Static helpers named for encoding string arrays, decrypting bytes to text, parsing integers,
/// checking signatures, building labels and computing a hardware fingerprint. Each helper forwards
/// its arguments, without an instance, to CallDispatcher.Invoke and casts the result. The static
/// constructor's argument-free dispatcher call runs once before any member is first used. Since
/// cachedText and lookupTable are static readonly, C# code can set them only in that constructor or
/// in an initializer. A null result cast to int or bool throws.
/// </summary>
internal static class LicenseBridge {
    private static readonly string cachedText;
    private static readonly int[] lookupTable;
    public static byte[] EncodeStringArray(string[] values) {
        return (byte[])CallDispatcher.Invoke("\uE160", new object[1]{values});
    }
    public static string DecryptToText(int key, byte[] data) {
        return (string)CallDispatcher.Invoke("\uE161", new object[2]{key, data});
    }
    public static int ParseStringToInt(string text) {
        return (int)CallDispatcher.Invoke("\uE162", new object[1]{text});
    }
    public static bool VerifySignature(string text, byte[] signature) {
        return (bool)CallDispatcher.Invoke("\uE163", new object[2]{text, signature});
    }
    public static string BuildLabel(string text, int value) {
        return (string)CallDispatcher.Invoke("\uE164", new object[2]{text, value});
    }
    public static byte[] ComputeHardwareFingerprint(Torsavex.Licensing.ISystemInformation systemInformation, Torsavex.Licensing.HardwareComponents components) {
        return (byte[])CallDispatcher.Invoke("\uE165", new object[2]{systemInformation, components});
    }
    private static byte[] MixBytes(byte[] first, byte[] second) {
        return (byte[])CallDispatcher.Invoke("\uE166", new object[2]{first, second});
    }
    static LicenseBridge() {
        CallDispatcher.Invoke("\uE167", new object[0]);
    }
}
