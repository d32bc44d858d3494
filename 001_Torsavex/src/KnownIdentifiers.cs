/// <summary>
/// Holds a fixed set of Identifier values as static read-only fields, each built by passing the
/// result of StringDecoder.Decode, given a literal string and a number, to the Identifier
/// constructor. The fields are assigned once, in declaration order, during type initialization, and
/// code reads them directly rather than creating the class.
/// </summary>
internal abstract class KnownIdentifiers
{
	/// <summary>
	/// The decoded text is computed when the type initializes, so any exception thrown by Decode or
	/// the Identifier constructor surfaces as a TypeInitializationException on first use.
	/// </summary>
	public static readonly Identifier Entry1 = new Identifier(StringDecoder.Decode("澊澭汆㽌㛷㽅㘘㚘㋠㋝㙙㙅源瀎濕澱", 61364));

	public static readonly Identifier Entry2 = new Identifier(StringDecoder.Decode("澊澭様㛷㽅㘘㚘㋠㋝㙙㙅澵安濐瀝汽漡漶漰漸洸渺漵渶", 59140));

	public static readonly Identifier Entry3 = new Identifier(StringDecoder.Decode("澊澭様瀐㛷㽅㘘㚘㋠㋝㙙㙅漳洼濅源灏", 58056));

	public static readonly Identifier Entry4 = new Identifier(StringDecoder.Decode("澊澭様氎㛷㽅㘘㚘㋠㋝㙙㙅灐淐淸源", 60137));

	public static readonly Identifier Entry5 = new Identifier(StringDecoder.Decode("澊澭様㛷㽅㘘㚘㋠㋝㙙㙅澯濃濊濏濟濃濌濅源瀎濕澱", 63202));

	public static readonly Identifier Entry6 = new Identifier(StringDecoder.Decode("澊澭様㛷㽅㘘㚘㋠㋝㙙㙅澯濄濊潁濏濆漱漪澳濂濄潁源", 63241));

	public static readonly Identifier Entry7 = new Identifier(StringDecoder.Decode("澊澭様㙴㧈㛷㽅㘘㚘㋠㋝㙙㙅灀濈漽澵", 60458));

	public static readonly Identifier Entry8 = new Identifier(StringDecoder.Decode("澊澭様㛷㽅㘘㚘㋠㋝㙙㙅源瀎濕澱㛳㛴㛵", 62423));

	public static readonly Identifier Entry9 = new Identifier(StringDecoder.Decode("澊澭様㛷㽅㘘㚘㋠㋝㙙㙅源瀎濕澱㛳㛴㜏", 62310));

	public static readonly Identifier Entry10 = new Identifier(StringDecoder.Decode("澊澭様㛷㽅㘘㚘㋠㋝㙙㙅源瀃瀋瀀濄㧹", 58751));

	public static readonly Identifier Entry11 = new Identifier(StringDecoder.Decode("澊澭様㛷㽅㘘㚘㋠㋝㙙㙅源瀎濕澱㛳㛴㛷", 63352));

	public static readonly Identifier Entry12 = new Identifier(StringDecoder.Decode("澊澭様㛷㽅㘘㚘㋠㋝㙙㙅潃瀇濆㧹", 58457));

	public static readonly Identifier Entry13 = new Identifier(StringDecoder.Decode("澊澭様㙴㧈㛷㽅㘘㚘㋠㋝㙙㙅潃瀇濆㧹", 59982));

	public static readonly Identifier Entry14 = new Identifier(StringDecoder.Decode("澊澭様瀐㛷㽅㘘㚘㋠㋝㙙㙅澯濄濊潁濏濆漱漪澳濂濄潁源濟濂瀍灉潎", 60363));

	public static readonly Identifier Entry15 = new Identifier(StringDecoder.Decode("澊澭様㛷㽅㘘㚘㋠㋝㙙㙅澯濄濊潁濏濆漱漪澳濂濄潁源灐淸淸潁", 59394));

	public static readonly Identifier Entry16 = new Identifier(StringDecoder.Decode("澊澭様瀐㛷㽅㘘㚘㋠㋝㙙㙅洱㧈漶漱漰漸洸渺漵渶㧭濂濇濃濊濁㧿", 61571));

	public static readonly Identifier Entry17 = new Identifier(StringDecoder.Decode("澊澭様瀐㛷㽅㘘㚘㋠㋝㙙㙅濇濈濌潃瀇濆", 59465));

	public static readonly Identifier Entry18 = new Identifier(StringDecoder.Decode("澊澭様㙴㧈㛷㽅㘘㚘㋠㋝㙙㙅源瀎濕澱㛳㛴㙴", 58277));

	public static readonly Identifier Entry19 = new Identifier(StringDecoder.Decode("澊澭様㙴㧈㛷㽅㘘㚘㋠㋝㙙㙅源瀍瀉瀌濄㧹", 62018));

	/// <summary>
	/// This shares its numeric argument 58277 with Entry18, just as Entry21 shares 62018 with
	/// Entry19.
	/// </summary>
	public static readonly Identifier Entry20 = new Identifier(StringDecoder.Decode("澊澭様㙴㧈㛷㽅㘘㚘㋠㋝㙙㙅源瀎濕澱㛳㛴㙵", 58277));

	public static readonly Identifier Entry21 = new Identifier(StringDecoder.Decode("澊澭様㙴㧈㛷㽅㘘㚘㋠㋝㙙㙅澯濄濊潁濏濆漱漪澳濂濄潁源激漮濚瀃濁瀗瀀濆", 62018));

	/// <summary>
	/// Being abstract with a protected constructor, the class is created only through a derived
	/// type.
	/// </summary>
	protected KnownIdentifiers()
	{
	}

	/// <summary>
	/// An explicit static constructor, even an empty one, keeps the field initializers from running
	/// before the first access to a member of this class.
	/// </summary>
	static KnownIdentifiers()
	{
	}
}
