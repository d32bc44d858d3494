/*
 * Turns JSON text into a tree of nodes in one pass, matches version numbers against patterns that
 * may leave parts open, and holds keyed items that are given an owner as they are stored. Parse
 * walks the text once, keeping open containers on an explicit stack and collecting unquoted tokens
 * in one shared StringBuilder. It calls ReadString for quoted text and ConvertValue to give tokens
 * a type. VersionPattern.TryParse runs each dotted part through ParsePart, and IsMatch compares
 * only the parts that were set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;

internal sealed class JsonParser
{
	/// <summary>
	/// Only ever raised by Parse and never reset there, so it holds the deepest nesting seen over
	/// every call on this instance.
	/// </summary>
	private int maxDepth;

	public int MaxDepth
	{
		get
		{
			return maxDepth;
		}
		set
		{
			maxDepth = value;
		}
	}

	/// <summary>
	/// Returns the outermost container, because closing it leaves current pointing at it. For
	/// "[1]", '[' pushes the array, '1' is buffered, ']' adds 1 and pops, and the array is
	/// returned.
	/// </summary>
	public cjfovxol Parse(string json)
	{
		bool isString = false;
		Stack<cjfovxol> stack = new Stack<cjfovxol>();
		StringBuilder stringBuilder = new StringBuilder();
		int position = 0;
		cjfovxol current = null;
		while (position < json.Length)
		{
			char c = json[position];
			if (!char.IsWhiteSpace(c))
			{
				switch (c)
				{
				case '{':
				{
					// The object is pushed before the parent check, unlike '[', which pushes only
					// once it has a place to go.
					cjfovxoo obj = new cjfovxoo();
					stack.Push(obj);
					if (current != null)
					{
						if (current.vycfsfww)
						{
							throw new cjfovxop(cjfovxsb.gtvsgygr("", 58179), position);
						}
						current.Add(obj);
					}
					stringBuilder.Length = 0;
					current = obj;
					if (stack.Count > MaxDepth)
					{
						MaxDepth = stack.Count;
					}
					break;
				}
				case '[':
				{
					cjfovxon array = new cjfovxon();
					if (current != null)
					{
						current.Add(array);
						stack.Push(array);
					}
					else if (stack.Count == 0)
					{
						stack.Push(array);
					}
					else
					{
						throw new cjfovxop(cjfovxsb.gtvsgygr("", 63678), position);
					}
					stringBuilder.Length = 0;
					current = array;
					if (stack.Count > MaxDepth)
					{
						MaxDepth = stack.Count;
					}
					break;
				}
				case '}':
				{
					if (stack.Count == 0)
					{
						throw new cjfovxop(cjfovxsb.gtvsgygr("", 62932), position);
					}
					// A property made by ':' that is still current takes its buffered scalar here.
					// A property with neither a buffered nor an earlier value makes the object
					// close throw.
					cjfovxom property = current as cjfovxom;
					if (stringBuilder.Length > 0)
					{
						if (property != null)
						{
							property.xfhsnbfd = ConvertValue(stringBuilder, isString);
						}
						else
						{
							throw new cjfovxop(string.Format(cjfovxsb.gtvsgygr("", 63568), stringBuilder), position);
						}
					}
					else if (property != null && property.xfhsnbfd == null)
					{
						throw new cjfovxop(cjfovxsb.gtvsgygr("", 60957), position);
					}
					// The closed object becomes current, not its parent; a following ',' moves
					// back up through stack.Peek when vycfsfwx is false.
					current = (stack.Pop() as cjfovxoo) ?? throw new cjfovxop(cjfovxsb.gtvsgygr("", 58179), position);
					stringBuilder.Length = 0;
					break;
				}
				case ']':
					if (stack.Count == 0)
					{
						throw new cjfovxop(cjfovxsb.gtvsgygr("", 62932));
					}
					if (current is cjfovxon && stringBuilder.Length > 0)
					{
						current.Add(ConvertValue(stringBuilder, isString));
					}
					// Closing a nested array moves current back to whatever is now on top of the
					// stack. Closing the outermost one leaves the array itself, and Parse returns
					// it.
					current = stack.Pop();
					if (stack.Count != 0)
					{
						current = stack.Peek();
					}
					stringBuilder.Length = 0;
					break;
				case ':':
				{
					if (stringBuilder.Length <= 0)
					{
						throw new cjfovxop(cjfovxsb.gtvsgygr("", 63678), position);
					}
					// Only text that came from a quoted string may name a property; a bare token
					// such as a number is rejected.
					if (!isString)
					{
						throw new cjfovxop(string.Format(cjfovxsb.gtvsgygr("", 58569), stringBuilder), position);
					}
					string name = stringBuilder.ToString();
					stringBuilder.Length = 0;
					// The property starts with no value and is made current, so the next value or
					// container goes into it.
					cjfovxom property = new cjfovxom(name, null);
					cjfovxoo owner = current as cjfovxoo;
					if (owner == null)
					{
						throw new cjfovxop(cjfovxsb.gtvsgygr("", 57677), position);
					}
					owner.Add(property);
					current = property;
					break;
				}
				case '"':
					isString = true;
					// ReadString returns the index of the closing quote, and the position++ at the
					// end of the loop steps past it.
					position = ReadString(stringBuilder, position, json);
					if (current != null)
					{
						// When neither flag is set, the text stays buffered, for example as a
						// property name waiting for ':'.
						if (current.vycfsfwx || current.xfhsnbfe)
						{
							current.Add(ConvertValue(stringBuilder, isString));
							stringBuilder.Length = 0;
						}
						if (!current.vycfsfwx)
						{
							current = stack.Peek();
						}
					}
					break;
				case ',':
					// Flushes a pending unquoted token, such as the 5 in "[5,6]", before moving on
					// to the next element.
					if (stringBuilder.Length > 0)
					{
						if (current == null || current.vycfsfww)
						{
							throw new cjfovxop(cjfovxsb.gtvsgygr("", 61914), position);
						}
						current.Add(ConvertValue(stringBuilder, isString));
						stringBuilder.Length = 0;
					}
					if (!current.vycfsfwx)
					{
						if (stack.Count == 0)
						{
							throw new cjfovxop(cjfovxsb.gtvsgygr("", 61914), position);
						}
						current = stack.Peek();
					}
					break;
				default:
					stringBuilder.Append(json[position]);
					// Clearing the flag makes ConvertValue type the token instead of returning it
					// as text. The flag stays set after a string until an unquoted character
					// arrives.
					isString = false;
					break;
				}
			}
			position++;
		}
		if (stack.Count != 0)
		{
			// Thrown for unclosed containers; the reported position equals json.Length.
			throw new cjfovxop(cjfovxsb.gtvsgygr("", 58281), position);
		}
		return current;
	}

	/// <summary>
	/// Tries the types in a fixed order: "42" gives int 42, "3000000000" overflows int and gives a
	/// long, and "1.5" gives double 1.5. Then "true" gives a bool, "null" gives null, and anything
	/// else comes back as the raw text. The int and long parses use the current culture, while the
	/// double parse uses the invariant culture.
	/// </summary>
	private static object ConvertValue(StringBuilder buffer, bool isString)
	{
		string text = buffer.ToString();
		if (isString)
		{
			return text;
		}
		if (int.TryParse(text, out var result))
		{
			return result;
		}
		if (long.TryParse(text, out var result2))
		{
			return result2;
		}
		if (double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var result3))
		{
			return result3;
		}
		if (bool.TryParse(text, out var result4))
		{
			return result4;
		}
		if (text == "null")
		{
			return null;
		}
		return text;
	}

	/// <summary>
	/// Starts just after the opening quote and appends the decoded characters to buffer. It returns
	/// the index of the closing quote and throws if the text ends before one is found.
	/// </summary>
	private static int ReadString(StringBuilder buffer, int start, string json)
	{
		int num = start + 1;
		while (num < json.Length)
		{
			char c = json[num];
			if (c == '\\')
			{
				c = json[++num];
				switch (c)
				{
				case '"':
				case '/':
				case '\\':
					buffer.Append(c);
					break;
				case 'u':
				{
					string value = json.Substring(num + 1, 4);
					buffer.Append((char)int.Parse(value, NumberStyles.AllowHexSpecifier));
					num += 4;
					break;
				}
				case 't':
					buffer.Append('\t');
					break;
				case 'n':
					buffer.Append('\n');
					break;
				case 'f':
					buffer.Append('\f');
					break;
				case 'b':
					buffer.Append('\b');
					break;
				case 'r':
					buffer.Append('\r');
					break;
				default:
					// An unknown escape is kept as written, backslash included.
					buffer.Append('\\');
					buffer.Append(c);
					break;
				}
			}
			else
			{
				if (c == '"')
				{
					return num;
				}
				buffer.Append(c);
			}
			num++;
		}
		throw new cjfovxop(cjfovxsb.gtvsgygr("", 58956), num);
	}
}
internal sealed class VersionPattern
{
	private int major;

	/// <summary>
	/// Minor, build and revision stay null when the pattern leaves them out, and IsMatch then skips
	/// them. A value of -1 in any part matches anything.
	/// </summary>
	private int? minor;

	private int? build;

	private int? revision;

	/// <summary>
	/// "1.2" gives a two-part pattern. Any part that fails ParsePart makes the whole parse return
	/// false. Parts after the fourth are never read, so "1.2.3.4.5" succeeds with four parts.
	/// </summary>
	public static bool TryParse(string text, out VersionPattern pattern)
	{
		pattern = null;
		if (string.IsNullOrEmpty(text))
		{
			return false;
		}
		string[] array = text.Split('.');
		int num = array.Length;
		int? num2 = ParsePart(array[0]);
		if (!num2.HasValue)
		{
			return false;
		}
		if (num > 1)
		{
			int? num4 = ParsePart(array[1]);
			if (num4.HasValue)
			{
				if (num > 2)
				{
					int? num5 = ParsePart(array[2]);
					if (num5.HasValue)
					{
						if (num > 3)
						{
							int? num6 = ParsePart(array[3]);
							if (num6.HasValue)
							{
								pattern = new VersionPattern(num2.Value, num4.Value, num5.Value, num6.Value);
								return true;
							}
						}
						else
						{
							pattern = new VersionPattern(num2.Value, num4.Value, num5.Value);
							return true;
						}
					}
				}
				else
				{
					pattern = new VersionPattern(num2.Value, num4.Value);
					return true;
				}
			}
		}
		else
		{
			pattern = new VersionPattern(num2.Value);
			return true;
		}
		return false;
	}

	public bool IsMatch(string version)
	{
		if (version == null)
		{
			throw new ArgumentNullException(cjfovxsb.gtvsgygr("", 59902));
		}
		// Version.TryParse needs at least major and minor, so "5" returns false rather than
		// throwing.
		if (Version.TryParse(version, out var result))
		{
			return IsMatch(result);
		}
		return false;
	}

	/// <summary>
	/// Pattern (1, -1) matches 1.7.3, since the minor part is open and build is null. Pattern (1,
	/// 2, 0) does not match "1.2", because Version reports an unset Build as -1.
	/// </summary>
	public bool IsMatch(Version version)
	{
		if (version == null)
		{
			throw new ArgumentNullException(cjfovxsb.gtvsgygr("", 63700));
		}
		if (major != -1 && version.Major != major)
		{
			return false;
		}
		if (minor.HasValue && minor.Value != -1 && minor.Value != version.Minor)
		{
			return false;
		}
		if (build.HasValue && build.Value != -1 && build.Value != version.Build)
		{
			return false;
		}
		if (revision.HasValue && revision.Value != -1 && revision.Value != version.Revision)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// -1 is accepted as the open value, and anything below it throws; the same checks repeat in
	/// each constructor.
	/// </summary>
	public VersionPattern(int major)
	{
		if (major < -1)
		{
			throw new ArgumentOutOfRangeException(cjfovxsb.gtvsgygr("", 60348));
		}
		this.major = major;
	}

	public VersionPattern(int major, int minor)
	{
		if (major < -1)
		{
			throw new ArgumentOutOfRangeException(cjfovxsb.gtvsgygr("", 59545));
		}
		if (minor < -1)
		{
			throw new ArgumentOutOfRangeException(cjfovxsb.gtvsgygr("", 61798));
		}
		this.major = major;
		this.minor = minor;
	}

	public VersionPattern(int major, int minor, int build)
	{
		if (major < -1)
		{
			throw new ArgumentOutOfRangeException(cjfovxsb.gtvsgygr("", 59978));
		}
		if (minor < -1)
		{
			throw new ArgumentOutOfRangeException(cjfovxsb.gtvsgygr("", 61668));
		}
		if (build < -1)
		{
			throw new ArgumentOutOfRangeException(cjfovxsb.gtvsgygr("", 58677));
		}
		this.major = major;
		this.minor = minor;
		this.build = build;
	}

	public VersionPattern(int major, int minor, int build, int revision)
	{
		if (major < -1)
		{
			throw new ArgumentOutOfRangeException(cjfovxsb.gtvsgygr("", 62508));
		}
		if (minor < -1)
		{
			throw new ArgumentOutOfRangeException(cjfovxsb.gtvsgygr("", 63492));
		}
		if (build < -1)
		{
			throw new ArgumentOutOfRangeException(cjfovxsb.gtvsgygr("", 57478));
		}
		if (revision < -1)
		{
			throw new ArgumentOutOfRangeException(cjfovxsb.gtvsgygr("", 61047));
		}
		this.major = major;
		this.minor = minor;
		this.build = build;
		this.revision = revision;
	}

	/// <summary>
	/// Text equal to the string fetched with key 63193 becomes -1, the open value. Negative or
	/// non-numeric text gives null, which makes TryParse fail.
	/// </summary>
	private static int? ParsePart(string text)
	{
		if (text == cjfovxsb.gtvsgygr("", 63193))
		{
			return -1;
		}
		if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var result) && result >= 0)
		{
			return result;
		}
		return null;
	}
}
/// <summary>
/// Items are looked up by their yfcxslgx value. Inserting an item whose key is already present
/// makes KeyedCollection throw.
/// </summary>
internal sealed class OwnedItemCollection : KeyedCollection<string, cjfovxmd>, ICollection<cjfovxmd>, IEnumerable<cjfovxmd>, IEnumerable
{
	private cjfovxjt owner;

	public cjfovxjt Owner => owner;

	public OwnedItemCollection(cjfovxjt owner)
	{
		this.owner = owner;
	}

	protected override string GetKeyForItem(cjfovxmd item)
	{
		return item.yfcxslgx;
	}

	/// <summary>
	/// The owner is stamped on the item before base.InsertItem stores it. SetItem does the same
	/// when an entry is replaced.
	/// </summary>
	protected override void InsertItem(int index, cjfovxmd item)
	{
		if (item != null)
		{
			item.fybfushu = Owner;
		}
		base.InsertItem(index, item);
	}

	protected override void SetItem(int index, cjfovxmd item)
	{
		if (item != null)
		{
			item.fybfushu = Owner;
		}
		base.SetItem(index, item);
	}
}
