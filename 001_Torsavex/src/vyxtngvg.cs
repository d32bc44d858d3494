/// <summary>
/// Fixed-message subtype of vyxtngve; catching vyxtngve also catches it.
/// </summary>
internal sealed class vyxtngvg : vyxtngve
{
	public vyxtngvg() : base(vyxtnhfr.jomalnsk(47690))
	{
	}
}
