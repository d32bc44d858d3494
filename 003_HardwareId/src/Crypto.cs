/*
 * Turns JSON text into a tree of vnydakxn nodes, matches System.Version values against a dotted
 * pattern with wildcard parts, and keeps a keyed collection of vnydakvf items that points each
 * stored item back at an owner. JsonParser.Parse scans the text once, with a stack of open
 * containers and a "current" node that receives each finished value, and calls ReadString and
 * ParseValue to build scalars. VersionPattern is built by TryParse or a constructor and then
 * queried through either Matches overload. OwnedItemCollection shares only its
 * constructor-supplied owner, which it writes into every non-null item it stores.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;

/// <summary>
/// Single-pass, character-driven parser. Each instance remembers the deepest container nesting seen
/// across all its Parse calls.
/// </summary>
internal sealed class JsonParser
{
    /// <summary>
    /// Only ever raised by Parse and never reset by it, so reusing one instance reports the largest
    /// depth over every document parsed so far.
    /// </summary>
    private int maxDepth;
    public JsonParser()
    {
    }
    public int MaxDepth
    {
        get
        {
            return this.maxDepth;
        }
        set
        {
            this.maxDepth = value;
        }
    }
    /// <summary>
    /// Returns the outermost container once the stack empties, or null when the input holds no
    /// container at all ("" or a bare "123" both yield null). Errors throw vnydakxr, mostly with
    /// the index reached.
    /// </summary>
    public vnydakxn Parse(string json)
    {
        // True only while the builder holds text that came from a quoted string; any unquoted
        // character clears it, and that decides whether ParseValue returns the text as is or tries
        // number, bool and null conversions.
        bool quoted = false;
        // Holds open arrays and objects only. Properties are never pushed, so Peek always returns
        // the enclosing container.
        Stack<vnydakxn> stack = new Stack<vnydakxn>();
        StringBuilder builder = new StringBuilder();
        // The node the next value attaches to: an array, an object, or a property awaiting its
        // value.
        vnydakxn current = null;
        int index = 0;
        char ch = '\0';
        for (; index < json.Length; index++)
        {
            ch = json[index];
            // Whitespace outside strings is dropped entirely, so the characters of an unquoted
            // token are joined even when separated by spaces.
            if (char.IsWhiteSpace(ch))
            {
                continue;
            }
            switch (ch)
            {
                case '"':
                    {
                        quoted = true;
                        // ReadString appends the decoded string to the builder and returns the
                        // closing quote's index; the loop's increment then steps past it.
                        index = ReadString(builder, index, json);
                        if (current != null)
                        {
                            // When current reports either flag, the string is stored at once.
                            // Otherwise it stays in the builder, which is how an object key
                            // survives until the following ':' consumes it.
                            if (current.wblthgmw || current.fslodmez)
                            {
                                current.Add(ParseValue(builder, quoted));
                                builder.Length = 0;
                            }
                            // Unless current reports wblthgmw, control returns to the container on
                            // top of the stack, e.g. after a property's string value, back to its
                            // object.
                            if (!current.wblthgmw)
                            {
                                current = stack.Peek();
                                continue;
                            }
                        }
                        continue;
                    }
                case ',':
                    {
                        bool keepCurrent = false;
                        // Pending text here is an unquoted scalar such as 12 in [12,13]. Quoted
                        // values were already added when their closing quote was read.
                        if (builder.Length > 0)
                        {
                            if ((current == null) || current.ygcqytax)
                            {
                                throw new vnydakxr("", index);
                            }
                            current.Add(ParseValue(builder, quoted));
                            builder.Length = 0;
                        }
                        // A node reporting wblthgmw stays current across commas; any other node
                        // hands control back to the top container.
                        if (current.wblthgmw)
                        {
                            keepCurrent = true;
                        }
                        if (!keepCurrent)
                        {
                            if (stack.Count == 0)
                            {
                                throw new vnydakxr("", index);
                            }
                            current = stack.Peek();
                        }
                        continue;
                    }
                case ':':
                    {
                        if (builder.Length == 0)
                        {
                            throw new vnydakxr("", index);
                        }
                        // A key must be the string just read: in "a"x: the x clears the quoted
                        // flag, so this throws.
                        if (!quoted)
                        {
                            throw new vnydakxr(string.Format("[1]", builder), index);
                        }
                        string name = builder.ToString();
                        builder.Length = 0;
                        // The property starts with a null value, joins the current object, and
                        // becomes current so the next value lands in it. A non-object current
                        // throws.
                        vnydakxo property = new vnydakxo(name, null);
                        vnydakxq obj = current as vnydakxq;
                        if (!(current is vnydakxq))
                        {
                            throw new vnydakxr("", index);
                        }
                        obj.Add(property);
                        current = property;
                        continue;
                    }
                case '[':
                    {
                        vnydakxp array = new vnydakxp();
                        // A nested array is added to its parent and pushed. With no current node
                        // it may only be the root, so an empty stack is required.
                        if (current != null)
                        {
                            current.Add(array);
                            stack.Push(array);
                        }
                        else if (stack.Count != 0)
                        {
                            throw new vnydakxr("", index);
                        }
                        else
                        {
                            stack.Push(array);
                        }
                        builder.Length = 0;
                        current = array;
                        // Stack height equals nesting depth, so [[1]] raises MaxDepth to 2 if it
                        // was lower.
                        if (stack.Count > this.MaxDepth)
                        {
                            this.MaxDepth = stack.Count;
                        }
                        continue;
                    }
                case ']':
                    {
                        if (stack.Count == 0)
                        {
                            throw new vnydakxr("");
                        }
                        // Adds a trailing unquoted element, such as the 2 in [1,2], that no comma
                        // has flushed.
                        if (current is vnydakxp)
                        {
                            if (builder.Length != 0)
                            {
                                current.Add(ParseValue(builder, quoted));
                            }
                        }
                        // After popping, current becomes the parent container, or stays on the
                        // popped array when it was the root, which is what Parse returns.
                        current = stack.Pop();
                        if (stack.Count != 0)
                        {
                            current = stack.Peek();
                        }
                        builder.Length = 0;
                        continue;
                    }
                case '{':
                    {
                        vnydakxq obj = new vnydakxq();
                        // The object is pushed before its parent is checked, and it is added to
                        // current whether that is an array or a property.
                        stack.Push(obj);
                        if (current != null)
                        {
                            if (current.ygcqytax)
                            {
                                throw new vnydakxr("", index);
                            }
                            current.Add(obj);
                        }
                        builder.Length = 0;
                        current = obj;
                        if (stack.Count <= this.MaxDepth)
                        {
                            continue;
                        }
                        this.MaxDepth = stack.Count;
                        continue;
                    }
                case '}':
                    {
                        if (stack.Count == 0)
                        {
                            throw new vnydakxr("", index);
                        }
                        vnydakxo property = current as vnydakxo;
                        // Pending text becomes the value of the open property, e.g. 5 in {"a":5}.
                        // It is assigned to fslodmey directly rather than through Add.
                        if (builder.Length != 0)
                        {
                            if (property == null)
                            {
                                throw new vnydakxr(string.Format("", builder), index);
                            }
                            property.fslodmey = ParseValue(builder, quoted);
                        }
                        else if (property != null)
                        {
                            // A property left with a null value and nothing pending, as in {"a":},
                            // is rejected. {"a":null} passes because "null" was pending text.
                            if (property.fslodmey == null)
                            {
                                throw new vnydakxr("", index);
                            }
                        }
                        // current becomes the closed object itself, not its parent. A following
                        // ',' moves back up through stack.Peek. A popped array means mismatched
                        // brackets and throws.
                        current = stack.Pop() as vnydakxq;
                        if (current == null)
                        {
                            throw new vnydakxr("", index);
                        }
                        builder.Length = 0;
                        continue;
                    }
                default:
                    {
                        // Unquoted characters of numbers, true, false, null or any bare word
                        // accumulate here until a delimiter flushes them.
                        builder.Append(json[index]);
                        quoted = false;
                        continue;
                    }
            }
        }
        // Any container left open throws. Otherwise the last closed root is returned.
        if (stack.Count != 0)
        {
            throw new vnydakxr("", index);
        }
        return current;
    }
    /// <summary>
    /// Conversions are tried in a fixed order so the narrowest type wins: "42" gives int,
    /// "3000000000" gives long, "1.5e3" gives double 1500, "1,000" gives double 1000 via
    /// AllowThousands, "TRUE" gives bool true. Anything unrecognised comes back as its raw text.
    /// </summary>
    private static object ParseValue(StringBuilder builder, bool quoted)
    {
        string text = builder.ToString();
        if (quoted)
        {
            return text;
        }
        int intValue = 0;
        if (int.TryParse(text, out intValue))
        {
            return intValue;
        }
        long longValue = 0L;
        if (long.TryParse(text, out longValue))
        {
            return longValue;
        }
        double doubleValue = 0.0;
        // Unlike the integer attempts, which use the current culture, this one uses invariant
        // culture, so '.' is always the decimal point.
        if (double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out doubleValue))
        {
            return doubleValue;
        }
        bool boolValue = false;
        if (bool.TryParse(text, out boolValue))
        {
            return boolValue;
        }
        // Only lowercase "null" maps to null; "Null" is returned as text.
        if (text == "null")
        {
            return null;
        }
        return text;
    }
    /// <summary>
    /// Starts one past the opening quote at start and decodes escapes into the builder. Running off
    /// the end without a closing quote throws vnydakxr carrying json.Length.
    /// </summary>
    private static int ReadString(StringBuilder builder, int start, string json)
    {
        int i = start + 1;
        for (; i < json.Length; i++)
        {
            char ch = json[i];
            if (ch == '\\')
            {
                switch ((ch = json[++i]))
                {
                    case '\\':
                    case '/':
                    case '"':
                        {
                            builder.Append(ch);
                            break;
                        }
                    case 'b':
                        {
                            builder.Append('\b');
                            break;
                        }
                    default:
                        {
                            switch (ch)
                            {
                                case 't':
                                    {
                                        builder.Append('\t');
                                        break;
                                    }
                                case 'n':
                                    {
                                        builder.Append('\n');
                                        break;
                                    }
                                case 'f':
                                    {
                                        builder.Append('\f');
                                        break;
                                    }
                                case 'r':
                                    {
                                        builder.Append('\r');
                                        break;
                                    }
                                case 'u':
                                    {
                                        string hex = json.Substring(i + 1, 4);
                                        builder.Append((char)int.Parse(hex, NumberStyles.AllowHexSpecifier));
                                        i += 4;
                                        break;
                                    }
                                // An unrecognised escape is kept literally, so \x appends both the
                                // backslash and the x.
                                default:
                                    {
                                        builder.Append('\\');
                                        builder.Append(ch);
                                        break;
                                    }
                            }
                            break;
                        }
                }
                continue;
            }
            if (ch == '"')
            {
                return i;
            }
            builder.Append(ch);
        }
        throw new vnydakxr("", i);
    }
}
/// <summary>
/// A version pattern of one to four parts. A part of -1 or a part never given matches any value,
/// and major is always present.
/// </summary>
internal sealed class VersionPattern
{
    private int major;
    private int? minor;
    private int? build;
    private int? revision;
    public static bool TryParse(string text, out VersionPattern pattern)
    {
        pattern = null;
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }
        // Parts beyond the fourth are ignored, so "1.2.3.4.5" reads as 1.2.3.4. An empty part
        // becomes the -1 wildcard: "1..3" is major 1, any minor, build 3.
        string[] parts = text.Split('.');
        int length = parts.Length;
        int? major = ParsePart(parts[0]);
        if (!major.HasValue)
        {
            return false;
        }
        if (length > 1)
        {
            int? minor = ParsePart(parts[1]);
            if (!minor.HasValue)
            {
                return false;
            }
            if (length > 2)
            {
                int? build = ParsePart(parts[2]);
                if (!build.HasValue)
                {
                    return false;
                }
                if (length > 3)
                {
                    int? revision = ParsePart(parts[3]);
                    if (!revision.HasValue)
                    {
                        return false;
                    }
                    pattern = new VersionPattern(major.Value, minor.Value, build.Value, revision.Value);
                    return true;
                }
                pattern = new VersionPattern(major.Value, minor.Value, build.Value);
                return true;
            }
            pattern = new VersionPattern(major.Value, minor.Value);
            return true;
        }
        pattern = new VersionPattern(major.Value);
        return true;
    }
    /// <summary>
    /// Text that System.Version cannot parse, including a single number such as "5", matches
    /// nothing rather than throwing.
    /// </summary>
    public bool Matches(string text)
    {
        if (text == null)
        {
            throw new ArgumentNullException("");
        }
        System.Version version = null;
        return ((System.Version.TryParse(text, out version) && Matches(version)));
    }
    public bool Matches(System.Version version)
    {
        if (version == null)
        {
            throw new ArgumentNullException("");
        }
        // Fails on the first specified, non-wildcard part that differs. An unspecified Version
        // part is -1, so pattern 1.2.3 rejects "1.2" while pattern 1.2 accepts "1.2.9".
        if (((this.major != -1) && (version.Major != this.major)) || (this.minor.HasValue && (((this.minor.Value != -1) && (this.minor.Value != version.Minor)) || ((this.build.HasValue && (this.build.Value != -1)) && (this.build.Value != version.Build)))) || (this.revision.HasValue && (this.revision.Value != -1) && (this.revision.Value != version.Revision)))
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// -1 is the lowest value allowed because it is the wildcard. Unset minor, build and revision
    /// stay null and are never compared.
    /// </summary>
    public VersionPattern(int major)
    {
        if (major < -1)
        {
            throw new ArgumentOutOfRangeException("");
        }
        this.major = major;
    }
    public VersionPattern(int major, int minor)
    {
        if (major < -1)
        {
            throw new ArgumentOutOfRangeException("");
        }
        if (minor < -1)
        {
            throw new ArgumentOutOfRangeException("");
        }
        this.major = major;
        this.minor = new int?(minor);
    }
    public VersionPattern(int major, int minor, int build)
    {
        if (major < -1)
        {
            throw new ArgumentOutOfRangeException("");
        }
        if (minor < -1)
        {
            throw new ArgumentOutOfRangeException("");
        }
        if (build < -1)
        {
            throw new ArgumentOutOfRangeException("");
        }
        this.major = major;
        this.minor = new int?(minor);
        this.build = new int?(build);
    }
    public VersionPattern(int major, int minor, int build, int revision)
    {
        if (major < -1)
        {
            throw new ArgumentOutOfRangeException("");
        }
        if (minor < -1)
        {
            throw new ArgumentOutOfRangeException("");
        }
        if (build < -1)
        {
            throw new ArgumentOutOfRangeException("");
        }
        if (revision < -1)
        {
            throw new ArgumentOutOfRangeException("");
        }
        this.major = major;
        this.minor = new int?(minor);
        this.build = new int?(build);
        this.revision = new int?(revision);
    }
    /// <summary>
    /// An empty part means wildcard. Parts that are negative or not integers, "*" included, return
    /// null and make TryParse fail.
    /// </summary>
    private static int? ParsePart(string part)
    {
        if (part == "")
        {
            return new int?(-1);
        }
        int result = 0;
        if (int.TryParse(part, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
        {
            if (result >= 0)
            {
                return new int?(result);
            }
            return null;
        }
        return null;
    }
}
/// <summary>
/// Items are keyed by their xkxkjitk value. The owner given at construction is written into each
/// non-null item on insert or replace.
/// </summary>
internal sealed class OwnedItemCollection : KeyedCollection<string, vnydakvf>, ICollection<vnydakvf>, IEnumerable<vnydakvf>, IEnumerable
{
    private vnydaksx owner;
    public vnydaksx Owner
    {
        get
        {
            return this.owner;
        }
    }

    public OwnedItemCollection(vnydaksx owner)
    {
        this.owner = owner;
    }
    protected override string GetKeyForItem(vnydakvf item)
    {
        return item.xkxkjitk;
    }
    /// <summary>
    /// Add and Insert both route here. The owner is set before the base call, so it is already
    /// assigned even if the base rejects a duplicate key.
    /// </summary>
    protected override void InsertItem(int index, vnydakvf item)
    {
        if (item != null)
        {
            item.cxjhhwqo = this.Owner;
        }
        base.InsertItem(index, item);
    }
    /// <summary>
    /// Indexer assignment routes here, so a replacement item gets the same owner. Removal is not
    /// overridden and leaves a removed item's owner as it was.
    /// </summary>
    protected override void SetItem(int index, vnydakvf item)
    {
        if (item != null)
        {
            item.cxjhhwqo = this.Owner;
        }
        base.SetItem(index, item);
    }
}
