using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Collection of options that can print their help and usage.
/// </summary>
internal sealed class OptionCollection : KeyedCollection<string, Option>
{
    private static string prefix = Strings.Get("", 60027);
    public static readonly Regex WordPattern = new Regex(Strings.Get("", 62956), RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);

    private IEqualityComparer<string> comparer;
    private Dictionary<string, OptionGroup> groups;
    private int helpColumnWidth;

    /// <summary>
    /// Raised while the usage of an option is printed.
    /// </summary>
    public event CompleteDelegate Completing;
    /// <summary>
    /// Width of the option column when printing help.
    /// </summary>
    public int HelpColumnWidth
    {
        get
        {
            return this.helpColumnWidth;
        }
    }
    /// <summary>
    /// Texts of all defined groups.
    /// </summary>
    public IEnumerable<string> GroupTexts
    {
        get
        {
            return (IEnumerable<string>) this.groups.Keys;
        }
    }
    /// <summary>
    /// Determines the number of chars in a line (width of the console window). Provides a default value in case of failure.
    /// </summary>
    public int ConsoleWidth
    {
        get
        {
          try
          {
            int width = Console.BufferWidth;
            if (width <= 0)
              width = Console.WindowWidth;
            if (width <= 0)
              width = 80;
            return width;
          }
          catch (Exception)
          {
          }
          return 80;
        }
    }
    /// <summary>
    /// Constructs an empty collection.
    /// </summary>
    public OptionCollection()
      : this((IEqualityComparer<string>) EqualityComparer<string>.Default)
    {
    }
    /// <summary>
    /// Constructs an empty collection.
    /// </summary>
    public OptionCollection(IEqualityComparer<string> comparer)
      : base(comparer)
    {
        this.comparer = comparer;
        this.groups = new Dictionary<string, OptionGroup>();
        this.helpColumnWidth = 30;
    }
    /// <summary>
    /// Gets the option with the given name or alias, or null if there is none.
    /// </summary>
    [IndexerName("Item")]
    public Option this[string name]
    {
        get
        {
            Option option;
            if (this.Dictionary != null && this.Dictionary.TryGetValue(name, out option))
                return option;
            foreach (Option keyForItem in this)
            {
                foreach (string x in keyForItem.Aliases)
                {
                    if (this.comparer.Equals(x, name))
                        return keyForItem;
                }
            }
            return (Option) null;
        }
    }
    /// <summary>
    /// Gets option names that equal the given name or, if there are none, start with it, sorted.
    /// </summary>
    /// <param name="name">Name to look for.</param>
    /// <param name="ignoreCase">Whether search ignores case.</param>
    public List<string> FindSimilarNames(string name, bool ignoreCase)
    {
        List<string> stringList = new List<string>();
        if (string.IsNullOrEmpty(name))
            return stringList;
        StringComparison comparisonType = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
        foreach (Option option in (Collection<Option>) this)
        {
            if (string.Equals(option.Name, name, comparisonType))
                stringList.Add(option.Name);
            else {
                foreach (string str in option.Aliases)
                {
                    if (string.Equals(str, name, comparisonType))
                    {
                        if (!stringList.Contains(str))
                            stringList.Add(str);
                    }
                    else
                    {
                        string strB = str.Replace(Strings.Get("", 61158), string.Empty);
                        if (string.Equals(strB, name, comparisonType) && !stringList.Contains(strB))
                            stringList.Add(strB);
                    }
                }
            }
        }
        if (stringList.Count == 0)
        {
            foreach (Option option in (Collection<Option>) this)
            {
                if (option.Name.StartsWith(name, comparisonType))
                    stringList.Add(option.Name);
                else {
                    foreach (string str in option.Aliases)
                    {
                        if (str.StartsWith(name, comparisonType))
                        {
                            string key = str.Replace(Strings.Get("", 61158), string.Empty);
                            if (!stringList.Contains(key))
                                stringList.Add(str);
                        }
                    }
                }
            }
        }
        stringList.Sort();
        return stringList;
    }
    /// <summary>
    /// Defines a group of options.
    /// </summary>
    /// <param name="text">Text printed above the options of the group.</param>
    /// <param name="optionName">Name of the first option in the group.</param>
    /// <param name="optionNames">Names of the other options in the group.</param>
    /// <exception cref="T:System.ArgumentNullException">text or optionName was null</exception>
    /// <exception cref="T:System.ArgumentException">A given option name is not in the collection.</exception>
    public OptionGroup AddGroup(string text, string optionName, params string[] optionNames)
    {
        if (text == null)
            throw new ArgumentNullException(Strings.Get("", 58377));
        if (optionName == null)
            throw new ArgumentNullException(Strings.Get("", 57844));
        List<string> stringList = new List<string>();
        if (!this.Contains(optionName))
            throw new ArgumentException(optionName);
        stringList.Add(optionName);
        if (optionNames != null)
        {
            foreach (string key in optionNames)
            {
                if (!this.Contains(key))
                    throw new ArgumentException(key);
                stringList.Add(key);
            }
        }
        OptionGroup group = new OptionGroup(text, stringList);
        this.groups.Add(text, group);
        return group;
    }
    /// <summary>
    /// Prints the help.
    /// </summary>
    public void PrintHelp()
    {
        string str1 = new string(' ', 2 + 2 * this.HelpColumnWidth / 3);
        foreach (string key1 in this.GroupTexts)
        {
            Console.WriteLine(str1 + key1);
            foreach (string key2 in (IEnumerable<string>) this.GetGroupOptionNames(key1))
            {
                Option option = this[key2];
                if (option.IsListed)
                    this.PrintOption(option);
            }
            Console.WriteLine(string.Empty);
        }
    }
    /// <summary>
    /// Prints usage of a specific (or similarly named) option.
    /// </summary>
    /// <param name="name">Name of the option.</param>
    /// <exception cref="T:System.ArgumentException">No or more than 1 option per name (can be similar).</exception>
    public void PrintUsage(string name)
    {
        Option option = this[name];
        if (option == null)
        {
            List<string> source = this.FindSimilarNames(name, true);
            if (source.Count == 0)
                throw new ArgumentException(string.Format(Strings.Get("", 60047), (object) name), Strings.Get("", 60026));
            if (source.Count > 1)
                throw new ArgumentException(string.Format(Strings.Get("", 63055), (object) name, (object) string.Join(Strings.Get("", 59116), source)));
            string str = source[0];
            option = this[str];
        }
        if (option == null)
            return;
        Console.Write(option.Name);
        if (option.Aliases.Count > 0)
        {
            StringBuilder stringBuilder = new StringBuilder();
            for (int index = 1; index < option.Aliases.Count; ++index)
            {
                if (index > 1)
                    stringBuilder.Append(Strings.Get("", 57583));
                stringBuilder.Append(option.Aliases[index]);
            }
            Console.Write(stringBuilder.ToString());
        }
        Console.WriteLine(string.Empty);
        string str1 = (option.HasPrefix ? OptionCollection.prefix : Strings.Get("", 58625)) + option.Name;
        if (option.ValueName.Length > 0)
            str1 = str1 + Strings.Get("", 57980) + option.ValueName;
        Console.WriteLine(Strings.Get("", 58230), (object) str1);
        Console.WriteLine(string.Empty);
        if (!string.IsNullOrEmpty(option.Description))
            Console.WriteLine(Strings.Get("", 60031) + option.Description);
        if (!string.IsNullOrEmpty(option.Details))
            this.OnCompleting(new CompleteEventArgs(option));
        if (string.IsNullOrEmpty(option.Details))
            return;
        this.PrintWrapped(option.Details, 2, -1, false);
    }
    protected void OnCompleting(CompleteEventArgs e)
    {
        CompleteDelegate completing = this.Completing;
        if (completing == null)
            return;
        completing((object) this, e);
    }
    /// <summary>
    /// Prints this option and the corresponding line of its help.
    /// </summary>
    /// <param name="option">Option to print.</param>
    public void PrintOption(Option option)
    {
        string input = ((option.HasPrefix ? OptionCollection.prefix : Strings.Get("", 60980)) + option.Name) + (option.ValueName.Length <= 0 ? string.Empty : Strings.Get("", 58712) + option.ValueName);
        this.PrintWrapped(input.PadRight(this.HelpColumnWidth) + option.Description, this.HelpColumnWidth, -1, true);
    }
    /// <summary>
    /// Gets the names of the options in the group with the given text.
    /// </summary>
    /// <param name="groupText">Text of the group.</param>
    /// <returns>Option names of the group, or null if there is no such group.</returns>
    public IList<string> GetGroupOptionNames(string groupText)
    {
        OptionGroup group;
        if (this.groups.TryGetValue(groupText, out group))
            return group.OptionNames;
        return (IList<string>) null;
    }
    private void PrintWrapped(string str, int indent0, int maxLineLength, bool hangingIndent)
    {
        if (indent0 < 0)
            indent0 = 0;
        int maxLineLength1 = this.ConsoleWidth;
        if (maxLineLength <= 0 || maxLineLength > maxLineLength1)
            maxLineLength = maxLineLength1;
        int num1 = maxLineLength;
        MatchCollection matchCollection = OptionCollection.WordPattern.Matches(str);
        StringBuilder stringBuilder = new StringBuilder();
        for (int index = 0; index < matchCollection.Count; ++index)
        {
            string str1 = matchCollection[index].Captures[0].Value;
            if (str1.Contains(Environment.NewLine))
            {
                Console.WriteLine(stringBuilder.ToString());
                int num2 = str1.Replace(Environment.NewLine, Strings.Get("", 58230)).Count(c => c == '_');
                for (int index1 = 1; index1 < num2; ++index1)
                    Console.WriteLine();
                stringBuilder = new StringBuilder();
            }
            else
            {
                if (stringBuilder.Length == 0)
                {
                    stringBuilder.Append(hangingIndent && index == 0 ? string.Empty : new string(' ', indent0));
                    str1 = str1.TrimStart();
                    if (str1.StartsWith(Strings.Get("", 62516)))
                        maxLineLength = int.MaxValue;
                    else
                        maxLineLength = num1;
                }
                else if (stringBuilder.Length + str1.Length + 1 >= maxLineLength)
                {
                    Console.WriteLine(stringBuilder.ToString());
                    stringBuilder = new StringBuilder();
                    --index;
                    continue;
                }
                stringBuilder.Append(str1);
            }
        }
        if (stringBuilder.Length <= 0)
            return;
        Console.WriteLine(stringBuilder.ToString());
    }

    protected override string GetKeyForItem(Option option)
    {
        return option.Name;
    }
}
