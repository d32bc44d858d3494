/// <summary>
/// Fixed-message subtype of PlatformException; catching PlatformException also catches it.
/// </summary>
internal sealed class vyxtngvf : PlatformException
{
	public vyxtngvf() : base(vyxtnhfr.jomalnsk(47648))
	{
	}
}
