/// <summary>
/// Fixed-message subtype of vyxtngve; catching vyxtngve also catches it.
/// </summary>
internal sealed class vyxtngvf : vyxtngve
{
	public vyxtngvf() : base(vyxtnhfr.jomalnsk(47648))
	{
	}
}
