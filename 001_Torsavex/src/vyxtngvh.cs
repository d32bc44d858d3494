/// <summary>
/// Fixed-message subtype of vyxtngve; catching vyxtngve also catches it.
/// </summary>
internal sealed class vyxtngvh : vyxtngve
{
	public vyxtngvh() : base(vyxtnhfr.jomalnsk(48960))
	{
	}
}
