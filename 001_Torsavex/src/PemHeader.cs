/// <summary>
/// Immutable name and value pair for a PEM header, with equality and hashing over both strings,
/// either of which may be null.
/// </summary>
internal sealed class PemHeader
{
	private string name;

	private string val;

	public PemHeader(string name, string val)
	{
		this.name = name;
		this.val = val;
	}

	public string Name
	{
		get { return name; }
	}

	public string Value
	{
		get { return val; }
	}

	public override int GetHashCode()
	{
		// For example, a null name adds 1 and a null value adds 31 to the other part's hash.
		return GetHashCodeOf(name) + 31 * GetHashCodeOf(val);
	}

	public override bool Equals(object obj)
	{
		if (obj == this)
			return true;

		if (!(obj is PemHeader))
			return false;

		var other = (PemHeader) obj;

		// Static object.Equals, so two null names or two null values match.
		return Equals(name, other.name)
			&& Equals(val, other.val);
	}

	private int GetHashCodeOf(string s)
	{
		if (s == null)
		{
			// Intentionally different from the string hash so it distinguishes a missing name
			return 1;
		}

		return s.GetHashCode();
	}
}
