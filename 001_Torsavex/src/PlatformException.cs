/// <summary>
/// Platform-failure exception built from a message or from an error code formatted into a template.
/// </summary>
internal class PlatformException : System.Exception
{
	public PlatformException(string message) : base(message)
	{
	}

	public PlatformException(int errorCode) : base(string.Format(vyxtnhfr.jomalnsk(48150), errorCode))
	{
	}
}
