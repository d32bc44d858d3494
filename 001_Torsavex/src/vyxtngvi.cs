/// <summary>
/// Fixed-message subtype of vyxtngve; catching vyxtngve also catches it.
/// </summary>
internal sealed class vyxtngvi : vyxtngve
{
	public vyxtngvi() : base(vyxtnhfr.jomalnsk(49033))
	{
	}
}
