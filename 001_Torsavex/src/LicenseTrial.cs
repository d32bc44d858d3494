/// <summary>
/// Static holder with an int field whose static constructor forwards to Dispatcher2.Invoke. That
/// call runs once, before IsTrialActive or any other static member is first used.
/// </summary>
internal sealed class LicenseTrial {
    private static int state;
    static LicenseTrial() {
        string key = "\uE2A3";
        object[] args = new object[0];
        Dispatcher2.Invoke(key, args);
    }
    public static bool IsTrialActive {
        get {
            string key = "\uE2A4";
            object[] args = new object[0];
            return (bool)Dispatcher2.Invoke(key, args);
        }
    }
    private static void Initialize() {
        string key = "\uE2A5";
        object[] args = new object[0];
        Dispatcher2.Invoke(key, args);
    }
}
