/// <summary>
/// Fixed-message subtype of PlatformException; catching PlatformException also catches it.
/// </summary>
internal sealed class vyxtngvh : PlatformException
{
	public vyxtngvh() : base(vyxtnhfr.jomalnsk(48960))
	{
	}
}
