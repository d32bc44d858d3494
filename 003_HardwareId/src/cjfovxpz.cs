/// <summary>
/// Holds the response shape for validation and the request and response shapes for license queries.
/// Counts, limits, counters and times are get-only, and only License on LicenseQueryResponse can
/// also be set.
/// </summary>
internal sealed class ValidationResponse {
    public int Count { get; }
    public int Limit { get; }
    public cjfovxqn Counter { get; }
    public cjfovxqm Time { get; }
}

internal sealed class LicenseQueryRequest {
    private string userKey;

    public string UserKey { set { userKey = value; } }
    public string MachineId { get; set; }
    public string ProductName { get; set; }
    public string ProductVersion { get; set; }
}

internal sealed class LicenseQueryResponse {
    public string Message { get; }
    public cjfovxqn Counter { get; }
    public int Count { get; }
    public int Limit { get; }
    public LicenseData License { get; set; }
}
