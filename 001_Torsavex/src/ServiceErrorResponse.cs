/// <summary>
/// Carries a service error reply: an optional success flag, an optional numeric code and the
/// message text.
/// </summary>
internal sealed class ServiceErrorResponse
{
    public bool? Success { get; set; }

    public int? Code { get; set; }

    public string Message { get; set; }
}
