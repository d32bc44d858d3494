/*
 * Value key pairing two non-null strings, and two keys are equal only when both parts match by
 * ordinal string equality. Its hash XORs the cjfovxov.agtmnqxm result of each part, so swapping
 * the parts gives the same hash but not an equal key.
 */
using System;

internal struct cjfovxma : IEquatable<cjfovxma>
{
	public cjfovxma(string first, string second)
	{
		if (first == null)
		{
			throw new ArgumentNullException(cjfovxsb.gtvsgygr("§¯©¡\u0086\u0081´\u0083\u008a\u008d\u0094", 57512));
		}
		if (second == null)
		{
			throw new ArgumentNullException(cjfovxsb.gtvsgygr("\u0081³¬¢§\u0082\u0085«¦\u0089\u0091\u0093", 62371));
		}
		this.paxkwduv = first;
		this.paxkwduw = second;
	}

	public bool Equals(cjfovxma other)
	{
		return string.Equals(this.paxkwduv, other.paxkwduv) && string.Equals(this.paxkwduw, other.paxkwduw);
	}

	public override int GetHashCode()
	{
		return cjfovxov.agtmnqxm(this.paxkwduv) ^ cjfovxov.agtmnqxm(this.paxkwduw);
	}

	public readonly string paxkwduv;

	public readonly string paxkwduw;
}
