/// <summary>
/// Static helpers that each pass one string to Dispatcher2.Invoke under a fixed key and unbox the
/// result as a Guid or a bool.
/// </summary>
internal static class LicenseDispatch {
    public static System.Guid ToGuid(string value) {
        string key = "\uE29A";
        object[] args = new object[1];
        args[0] = value;
        return (System.Guid)Dispatcher2.Invoke(key, args);
    }
    public static bool IsEnabled(string name) {
        string key = "\uE29B";
        object[] args = new object[1];
        args[0] = name;
        return (bool)Dispatcher2.Invoke(key, args);
    }
}
