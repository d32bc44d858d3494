/// <summary>
/// Fixed-message subtype of PlatformException; catching PlatformException also catches it.
/// </summary>
internal sealed class vyxtngvg : PlatformException
{
	public vyxtngvg() : base(vyxtnhfr.jomalnsk(47690))
	{
	}
}
