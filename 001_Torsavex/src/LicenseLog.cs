/// <summary>
/// Static logging and status members that each forward their arguments to Dispatcher2.Invoke under
/// their own key. No field is kept here, so any level set by SetLevel is held behind the
/// dispatcher.
/// </summary>
internal sealed class LicenseLog {
    public static bool IsLevelEnabled(int level) {
        string key = "\uE29C";
        object[] args = new object[1];
        args[0] = level;
        return (bool)Dispatcher2.Invoke(key, args);
    }
    public static void SetLevel(int level) {
        string key = "\uE29D";
        object[] args = new object[1];
        args[0] = level;
        Dispatcher2.Invoke(key, args);
    }
    /// <summary>
    /// The results sequence is passed as given, not enumerated or copied here, so a lazy sequence
    /// runs only when the dispatched call walks it.
    /// </summary>
    public static void LogResults(int code, System.Collections.Generic.IEnumerable<Torsavex.Licensing.LicenseValidationResult> results) {
        string key = "\uE29E";
        object[] args = new object[2];
        args[0] = code;
        args[1] = results;
        Dispatcher2.Invoke(key, args);
    }
    public static Torsavex.Licensing.LicenseStatus GetStatus(int code) {
        string key = "\uE29F";
        object[] args = new object[1];
        args[0] = code;
        return (Torsavex.Licensing.LicenseStatus)Dispatcher2.Invoke(key, args);
    }
    public static void Flush() {
        string key = "\uE2A0";
        object[] args = new object[0];
        Dispatcher2.Invoke(key, args);
    }
    /// <summary>
    /// exception defaults to null, and that null still fills the second slot, so the dispatched
    /// call always receives two arguments.
    /// </summary>
    public static void LogError(int code, System.Exception exception = null) {
        string key = "\uE2A1";
        object[] args = new object[2];
        args[0] = code;
        args[1] = exception;
        Dispatcher2.Invoke(key, args);
    }
    public static void LogDetails(int code, System.Collections.Generic.IEnumerable<Torsavex.Licensing.LicenseValidationResult> results) {
        string key = "\uE2A2";
        object[] args = new object[2];
        args[0] = code;
        args[1] = results;
        Dispatcher2.Invoke(key, args);
    }
}
