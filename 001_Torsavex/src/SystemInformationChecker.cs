/// <summary>
/// Validates a string against an ISystemInformation source fixed at construction. A null source
/// makes the constructor throw ArgumentNullException, and Validate passes this instance and the
/// value to CallDispatcher.Invoke, returning its bool.
/// </summary>
internal sealed class SystemInformationChecker {
    private Torsavex.Licensing.ISystemInformation systemInformation;
    public SystemInformationChecker(Torsavex.Licensing.ISystemInformation systemInformation) {
        if (systemInformation == null) {
            throw new System.ArgumentNullException(MessageResolver.GetMessage("", 62730));
        }
        this.systemInformation = systemInformation;
    }
    public bool Validate(string value) {
        return (bool)CallDispatcher.Invoke("\uE168", new object[2]{this, value});
    }
}
