using System;
using System.Collections.Specialized;
using System.Text.RegularExpressions;

internal sealed class SettingsProperty
{
    /// <summary>
    /// Gets the name of the setting.
    /// </summary>
    public string Name { get { return name; } }
    /// <summary>
    /// Gets or sets the name used for the setting as an argument.
    /// </summary>
    public string NameForArg { get { return nameForArg; } set { nameForArg = value; } }
    /// <summary>
    /// Gets the short name for the property (e.g. something -q -query)
    /// </summary>
    public string ShortName { get { return shortName; } set { shortName = value; } }
    /// <summary>
    /// Gets the description for the property. Used in -help files.
    /// </summary>
    public string Description
    {
        get
        {
            if (string.IsNullOrEmpty(description)) { }
            return description;
        }
        set { description = value; }
    }
    /// <summary>
    /// Gets the type of the property (0 = string, 1 = integer, 2 = double)
    /// </summary>
    public int NetType { get { return nettype; } }
    /// <summary>
    /// Gets the value stored in this property.
    /// </summary>
    public object Value { get { return value; } }

    //States
    public bool IsSwitch { get { return isSwitch || cantSetValue; } }
    public bool IsBoolean { get { return isBoolean; } }
    public bool DoRequired { get { return cantSetValue; } }
    public bool IsOptional { get { return isOptional; } }
    public bool IsEnum { get { return 1 == count; } }
    public bool IsList { get { return 2 == count; } }
    /// <summary>
    /// Gets whether required or not
    /// </summary>
    public bool Required { get { return doRequired; } set { doRequired = value; } }

    //Internals
    private bool isBoolean = false;
    private bool isOptional = false;
    private bool isSwitch = false;
    private bool cantSetValue = false;
    private bool doRequired = false;
    private int nettype;
    private int count;
    private string name;
    private string shortName;
    private string nameForArg;
    private string description;
    private object value;

    public StringCollection Aliases;
    private const RegexOptions OPTIONS = RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace;
    private static readonly Regex PROPERTY_REGEX = new Regex(@"^\s*(?<id>(>|!|\?|&)?)(?<name>\w+?)(:(?<type>[isdgqw])(:((?<Default>.+?);?((?<A>.+?)(;(?<A>.+?))*?()))?)?)?\s*?$", OPTIONS);
    private static Regex HEX_REGEX = new Regex("0x", RegexOptions.Compiled);

    public SettingsProperty(string s) : this(s, string.Empty) { }
    public SettingsProperty(string s, string shrt)
    {
        if (s == null) throw new ArgumentNullException("s");
        if (shrt == null) throw new ArgumentNullException("shrt");

        // Setup Property Name
        ShortName = shrt;

        // Setup Property aliases.
        Aliases = new StringCollection();

        ParseName(s);
    }

    /// <summary>
    /// Gets a hash code for the value stored in this property
    /// </summary>
    /// <returns></returns>
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    /// <summary>
    /// Determines whether the specified string is a valid value of this type.
    /// </summary>
    /// <param name="s">The string to test</param>
    /// <returns>An object of the converted or rejected type</returns>
    public object IsValid(string s)
    {
        switch (nettype)
        {
            case 0:
                return s;
            case 1:
                return IsInt(s);
            case 2:
                return IsDouble(s);
        }
        return this.Value;
    }

    /// <summary>
    /// Converts a decimal, hexadecimal, binary or octal string to an integer.
    /// </summary>
    /// <param name="s">A string to convert</param>
    /// <returns>The integer the string represents</returns>
    public static int IsInt(string s)
    {
        int result = 0;
        if (Regex.IsMatch(s, @"^\d+$"))
        {
            result = Int32.Parse(s);
        }
        else if (Regex.IsMatch(s, @"0[Xx][\da-fA-F]+$"))
        {
            result = Convert.ToInt32(s, 16);
        }
        else if (Regex.IsMatch(s, @"^([01]{4})+[bB]?$"))
        {
            result = Convert.ToInt32(s.TrimEnd('b', 'B'), 2);
        }
        else if (Regex.IsMatch(s, @"0[0-7]+$"))
        {
            result = Convert.ToInt32(s, 8);
        }
        else
        {
            throw new ArgumentException("Value not recognized", s);
        }
        return result;
    }

    /// <summary>
    /// Converts a string to a double.
    /// </summary>
    /// <param name="s">A string to convert</param>
    /// <returns>The double the string represents</returns>
    public static double IsDouble(string s)
    {
        return Double.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Parses a property definition into its name, kind, type, default value and aliases
    /// </summary>
    /// <param name="s">The string to parse</param>
    private void ParseName(string s)
    {
        Match matchName = PROPERTY_REGEX.Match(s);
        if (!matchName.Success) throw new ArgumentException("Could not recognize Property defintion: " + s, "s");

        string type = matchName.Groups["id"].Value;

        if (type == "?" || type == "&")
        {
            isOptional = (type == "?");
            isBoolean = (type == "&");
        }
        else
        {
            string btype = type;
            if (btype == ">")
            {
                isSwitch = true;
            }
            else if (btype == "!")
            {
                cantSetValue = true;
            }
            else if (btype == "&")
            {
                isBoolean = true;
                cantSetValue = true;
            }
            else if (btype.Length > 0)
            {
                throw new ArgumentException(String.Format("Unknown Property kind in: {0} (for {1})", s, btype), "s");
            }

            string nettype = matchName.Groups["type"].Value;
            if (nettype.Length == 0)
            {
                this.nettype = 1;
                string defaultValue = matchName.Groups["Default"].Value;
                value = (defaultValue.Length == 0 || defaultValue == "?") ? 1 : Int32.Parse(defaultValue);
            }
            else
            {
                if (nettype == "i" || nettype == "integer")
                    nettype = "int";

                this.nettype = (nettype == "d" || nettype == "double") ? 2 : (nettype == "s" || nettype == "str") ? 0 : 1;
                if (this.nettype == 2)
                    value = 1d;
                else if (this.nettype == 1)
                    value = 1;
                else
                    value = string.Empty;
            }

            string newType = matchName.Groups["kind"].Value;
            this.count = newType == "list" ? 2 : newType == "enum" ? 1 : 0;
        }

        this.name = matchName.Groups["name"].Value;
        if (isBoolean)
        {
            Aliases.Add("with-" + this.name);
            Aliases.Add("no-" + this.name);
        }

        foreach (Capture capture in matchName.Groups["A"].Captures)
        {
            string cap = capture.Value;

            if (Aliases.Contains(cap) || cap == this.name)
                throw new ArgumentException(String.Format("Duplicate Aliases in: {0} (for {1})", s, cap), "s");

            Aliases.Add(cap);
            if (!isBoolean) continue;
            if (cap.Length <= 1) continue;
            Aliases.Add("no-" + cap);
        }
    }
}
