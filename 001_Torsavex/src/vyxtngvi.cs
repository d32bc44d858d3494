/// <summary>
/// Fixed-message subtype of PlatformException; catching PlatformException also catches it.
/// </summary>
internal sealed class vyxtngvi : PlatformException
{
	public vyxtngvi() : base(vyxtnhfr.jomalnsk(49033))
	{
	}
}
