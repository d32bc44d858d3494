/// <summary>
/// Options whose sender and handler settings bmhipxba copies onto each request.
/// </summary>
internal sealed class vnydakvp : vnydakvu {
private vnydakto senderSettings;
public vnydakto tcwxcmtf { get { return senderSettings; } }
private vnydaktq handlerSettings;
public vnydaktq tcwxcmtg { get { return handlerSettings; } }
}
