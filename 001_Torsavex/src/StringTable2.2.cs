/*
 * Holds a fixed set of AlgorithmOid values that are built once, when the class is first used.
 * Fragment01 comes from its field initializer. The static constructor then builds each later value
 * by combining an earlier field with a piece of text, either a literal or a StringLookup.GetString
 * result, and passing the combination to a new AlgorithmOid. Fragment02 to 05 and Fragment28 are
 * built from Fragment01, Fragment07 to 27 from Fragment06, and Fragment29 to 32 from Fragment28.
 */
using System.Management;
using System.Security.Cryptography;
using System.Text;

internal sealed class StringTable2
{
	/// <summary>
	/// The constructor is private and every member is static, so callers only read the fields and
	/// never create an instance.
	/// </summary>
	private StringTable2()
	{
	}

	static StringTable2()
	{
		// Each GetString call passes an empty first argument and a numeric key, and its result is
		// combined with the base exactly as the literal tags are on other lines.
		StringTable2.Fragment02 = new AlgorithmOid(StringTable2.Fragment01 + StringLookup.GetString("", 58812));
		StringTable2.Fragment03 = new AlgorithmOid(StringTable2.Fragment01 + "</License>");
		StringTable2.Fragment04 = new AlgorithmOid(StringTable2.Fragment01 + StringLookup.GetString("", 63038));
		StringTable2.Fragment05 = new AlgorithmOid(StringTable2.Fragment01 + "<LicenseType>");
		StringTable2.Fragment06 = new AlgorithmOid(StringTable2.Fragment01 + "</Customer>");
		StringTable2.Fragment07 = new AlgorithmOid(StringTable2.Fragment06 + "</Customer>");
		StringTable2.Fragment08 = new AlgorithmOid(StringTable2.Fragment06 + "<i_0>");
		// This line uses the same inputs as Fragment08, but it still makes its own construction.
		// Several other pairs repeat inputs in the same way, such as Fragment19, 21 and 23, or
		// Fragment30 and 31.
		StringTable2.Fragment09 = new AlgorithmOid(StringTable2.Fragment06 + "<i_0>");
		StringTable2.Fragment10 = new AlgorithmOid(StringTable2.Fragment06 + "<Customer>");
		StringTable2.Fragment11 = new AlgorithmOid(StringTable2.Fragment06 + "<Quantity>");
		StringTable2.Fragment12 = new AlgorithmOid(StringTable2.Fragment06 + "<SupportExpiry>");
		StringTable2.Fragment13 = new AlgorithmOid(StringTable2.Fragment06 + StringLookup.GetString("", 61462));
		StringTable2.Fragment14 = new AlgorithmOid(StringTable2.Fragment06 + "<Name>");
		StringTable2.Fragment15 = new AlgorithmOid(StringTable2.Fragment06 + StringLookup.GetString("", 58400));
		StringTable2.Fragment16 = new AlgorithmOid(StringTable2.Fragment06 + "</User>");
		StringTable2.Fragment17 = new AlgorithmOid(StringTable2.Fragment06 + "<Expiry>");
		StringTable2.Fragment18 = new AlgorithmOid(StringTable2.Fragment06 + StringLookup.GetString("", 61167));
		StringTable2.Fragment19 = new AlgorithmOid(StringTable2.Fragment06 + StringLookup.GetString("", 60437));
		StringTable2.Fragment20 = new AlgorithmOid(StringTable2.Fragment06 + "</License>");
		StringTable2.Fragment21 = new AlgorithmOid(StringTable2.Fragment06 + "</Customer>");
		StringTable2.Fragment22 = new AlgorithmOid(StringTable2.Fragment06 + "<Customer>");
		StringTable2.Fragment23 = new AlgorithmOid(StringTable2.Fragment06 + "</Customer>");
		StringTable2.Fragment24 = new AlgorithmOid(StringTable2.Fragment06 + StringLookup.GetString("", 60666));
		StringTable2.Fragment25 = new AlgorithmOid(StringTable2.Fragment06 + StringLookup.GetString("", 58299));
		StringTable2.Fragment26 = new AlgorithmOid(StringTable2.Fragment06 + "</License>");
		StringTable2.Fragment27 = new AlgorithmOid(StringTable2.Fragment06 + "<i_1>");
		StringTable2.Fragment28 = new AlgorithmOid(StringTable2.Fragment01 + "<i_0>");
		StringTable2.Fragment29 = new AlgorithmOid(StringTable2.Fragment28 + "</Customer>");
		StringTable2.Fragment30 = new AlgorithmOid(StringTable2.Fragment28 + "<i_0>");
		StringTable2.Fragment31 = new AlgorithmOid(StringTable2.Fragment28 + "<i_0>");
		StringTable2.Fragment32 = new AlgorithmOid(StringTable2.Fragment28 + "<Customer>");
	}

	public static readonly AlgorithmOid Fragment01 = new AlgorithmOid("<Customer>");

	/// <summary>
	/// Because the fields are readonly, only the static constructor or an initializer can set them.
	/// They keep their values after type initialization.
	/// </summary>
	public static readonly AlgorithmOid Fragment02;

	public static readonly AlgorithmOid Fragment03;

	public static readonly AlgorithmOid Fragment04;

	public static readonly AlgorithmOid Fragment05;

	public static readonly AlgorithmOid Fragment06;

	public static readonly AlgorithmOid Fragment07;

	public static readonly AlgorithmOid Fragment08;

	public static readonly AlgorithmOid Fragment09;

	public static readonly AlgorithmOid Fragment10;

	public static readonly AlgorithmOid Fragment11;

	public static readonly AlgorithmOid Fragment12;

	public static readonly AlgorithmOid Fragment13;

	public static readonly AlgorithmOid Fragment14;

	public static readonly AlgorithmOid Fragment15;

	public static readonly AlgorithmOid Fragment16;

	public static readonly AlgorithmOid Fragment17;

	public static readonly AlgorithmOid Fragment18;

	public static readonly AlgorithmOid Fragment19;

	public static readonly AlgorithmOid Fragment20;

	public static readonly AlgorithmOid Fragment21;

	public static readonly AlgorithmOid Fragment22;

	public static readonly AlgorithmOid Fragment23;

	public static readonly AlgorithmOid Fragment24;

	public static readonly AlgorithmOid Fragment25;

	public static readonly AlgorithmOid Fragment26;

	public static readonly AlgorithmOid Fragment27;

	public static readonly AlgorithmOid Fragment28;

	public static readonly AlgorithmOid Fragment29;

	public static readonly AlgorithmOid Fragment30;

	public static readonly AlgorithmOid Fragment31;

	public static readonly AlgorithmOid Fragment32;
}
