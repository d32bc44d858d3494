/// <summary>
/// Holds the request and response shapes for license, activation, deactivation and validation
/// calls, plus a versioned license payload. Most request values go in through set-only properties
/// that store them in private fields, while the response members are get-only. Time, counter and
/// license bytes use cjfovxqm, cjfovxqn and cjfovxql, whose JSON shapes come from the converters
/// used by PostJsonAsync.
/// </summary>
internal sealed class LicenseRequest {
    private string userKey;
    private string machineId;

    public string UserKey { set { userKey = value; } }
    public string MachineId { set { machineId = value; } }
}

internal sealed class TimeResponse {
    public string Message { get; }
    public cjfovxqm Time { get; }
}

internal sealed class LicenseData {
    public int Version { get; }
    public cjfovxql Data { get; set; }
}

internal sealed class ActivationRequest {
    private string userKey;

    /// <summary>
    /// UserKey is set-only, while MachineId, ProductName and ProductVersion here have getters as
    /// well.
    /// </summary>
    public string UserKey { set { userKey = value; } }
    public string MachineId { get; set; }
    public string ProductName { get; set; }
    public string ProductVersion { get; set; }
}

internal sealed class ActivationResponse {
    public string Message { get; }
    public int Count { get; }
    public int Limit { get; }
    public cjfovxqn Counter { get; }
    public cjfovxqm Time { get; }
    public LicenseData License { get; }
}

internal sealed class DeactivationRequest {
    private string userKey;
    private string machineId;
    private string productName;
    private string productVersion;

    public string UserKey { set { userKey = value; } }
    public string MachineId { set { machineId = value; } }
    public string ProductName { set { productName = value; } }
    public string ProductVersion { set { productVersion = value; } }
}

internal sealed class DeactivationResponse {
    public string Message { get; }
    public int Count { get; }
    public int Limit { get; }
}

internal sealed class ValidationRequest {
    private string userKey;
    private string machineId;
    private string productVersion;

    public string UserKey { set { userKey = value; } }
    public string MachineId { set { machineId = value; } }
    /// <summary>
    /// LicenseText is the only member of ValidationRequest that has a getter.
    /// </summary>
    public string LicenseText { get; set; }
    public string ProductVersion { set { productVersion = value; } }
}
