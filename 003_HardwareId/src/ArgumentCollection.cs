/*
 * Holds command-line argument definitions keyed by their name, finds them by name, alias or
 * partial match, groups them into named sets, and prints usage and per-argument help to the
 * console. Sets are built by AddArgumentSet from arguments already in the collection, and
 * PrintUsage walks each set and prints a one-line summary per visible argument. PrintArgumentHelp
 * resolves a possibly partial name through the indexer and FindMatchingNames, then prints the full
 * entry. Both printing paths end in WriteWrapped, which wraps words to the console width given by
 * ConsoleWidth.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

internal sealed class ArgumentCollection : KeyedCollection<string, ArgumentDefinition>
{
    /// <summary>
    /// Column where summaries start in PrintUsage output; the constructor sets it to 30 and nothing
    /// changes it.
    /// </summary>
    public int DescriptionColumn
    {
        get
        {
            return this.descriptionColumn;
        }
    }

    public IEnumerable<string> SetNames
    {
        get
        {
            return this.argumentSets.Keys;
        }
    }

    /// <summary>
    /// Tries the buffer width, then the window width, then 80, so each non-positive value falls
    /// through to the next choice. Any exception from the console, such as one raised when output
    /// has no console attached, also gives 80.
    /// </summary>
    public int ConsoleWidth
    {
        get
        {
            int result;
            try
            {
                result = Console.BufferWidth;
                if (result <= 0)
                {
                    result = Console.WindowWidth;
                }
                if (result <= 0)
                {
                    result = 80;
                }
            }
            catch (Exception)
            {
                result = 80;
            }
            return result;
        }
    }

    public ArgumentCollection() : this(EqualityComparer<string>.Default)
    {
    }

    /// <summary>
    /// The comparer is passed to the base class for name keys and also kept, so the indexer
    /// compares aliases in the same way. The set dictionary uses the default comparer whatever is
    /// passed here.
    /// </summary>
    public ArgumentCollection(IEqualityComparer<string> comparer) : base(comparer)
    {
        this.comparer = comparer;
        this.argumentSets = new Dictionary<string, ArgumentSet>();
        this.descriptionColumn = 30;
    }

    public event ArgumentHelpEventHandler HelpRequested;

    /// <summary>
    /// Looks up the name as a key first, then scans every argument's aliases one by one using the
    /// stored comparer. Returns null rather than throwing when nothing matches.
    /// </summary>
    public ArgumentDefinition this[string name]
    {
        get
        {
            ArgumentDefinition result;
            if (base.Dictionary.TryGetValue(name, out result))
            {
                return result;
            }
            foreach (ArgumentDefinition argument in this)
            {
                foreach (string alias in argument.Aliases)
                {
                    if (this.comparer.Equals(alias, name))
                    {
                        return argument;
                    }
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Collects candidate names in two passes and sorts them. The first pass takes exact matches
    /// against names, against aliases, and against aliases with underscores removed; for example
    /// the input "dryrun" matches the alias "dry_run" and adds "dryrun". The second pass runs only
    /// if the first found nothing and takes names and aliases that start with the input. A null or
    /// empty name gives an empty list.
    /// </summary>
    public List<string> FindMatchingNames(string name, bool ignoreCase)
    {
        List<string> list = new List<string>();
        if (string.IsNullOrEmpty(name))
        {
            return list;
        }
        StringComparison comparisonType = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
        foreach (ArgumentDefinition argument in this)
        {
            if (string.Equals(argument.Name, name, comparisonType))
            {
                list.Add(argument.Name);
            }
            else
            {
                // An argument's aliases are checked only when its name did not match.
                foreach (string alias in argument.Aliases)
                {
                    if (string.Equals(alias, name, comparisonType))
                    {
                        if (!list.Contains(alias))
                        {
                            list.Add(alias);
                        }
                    }
                    else
                    {
                        string item = alias.Replace("_", string.Empty);
                        if (string.Equals(item, name, comparisonType) && !list.Contains(item))
                        {
                            list.Add(item);
                        }
                    }
                }
            }
        }
        if (list.Count == 0)
        {
            foreach (ArgumentDefinition argument2 in this)
            {
                if (argument2.Name.StartsWith(name, comparisonType))
                {
                    list.Add(argument2.Name);
                }
                else
                {
                    foreach (string alias2 in argument2.Aliases)
                    {
                        if (alias2.StartsWith(name, comparisonType))
                        {
                            string item2 = alias2.Replace("_", string.Empty);
                            if (!list.Contains(item2))
                            {
                                list.Add(alias2);
                            }
                        }
                    }
                }
            }
        }
        list.Sort();
        return list;
    }

    /// <summary>
    /// Every listed argument must already be in the collection, and an ArgumentException naming the
    /// first missing one is thrown before anything is stored. So a failed call adds no set, while a
    /// duplicate set name throws from the dictionary itself.
    /// </summary>
    public ArgumentSet AddArgumentSet(string setName, string firstArgument, params string[] otherArguments)
    {
        if (setName == null)
        {
            throw new ArgumentNullException("key");
        }
        if (firstArgument == null)
        {
            throw new ArgumentNullException("argSetName");
        }
        List<string> list = new List<string>();
        if (!this.Contains(firstArgument))
        {
            throw new ArgumentException(firstArgument);
        }
        list.Add(firstArgument);
        if (otherArguments != null)
        {
            int index = 0;
            while (index < otherArguments.Length)
            {
                string text = otherArguments[index];
                if (!this.Contains(text))
                {
                    throw new ArgumentException(text);
                }
                list.Add(text);
                index++;
            }
        }
        ArgumentSet argumentSet = new ArgumentSet(setName, list);
        this.argumentSets.Add(setName, argumentSet);
        return argumentSet;
    }

    /// <summary>
    /// For each set, prints the set name indented by 2 + 2 * 30 / 3 = 22 spaces, then a summary of
    /// each argument that is not hidden, then a blank line.
    /// </summary>
    public void PrintUsage()
    {
        string text = new string(' ', 2 + 2 * this.DescriptionColumn / 3);
        using (IEnumerator<string> enumerator = this.SetNames.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                string setName = enumerator.Current;
                Console.WriteLine(text + setName);
                // The names come from SetNames, so GetArgumentNames finds each of them here and
                // does not return null.
                using (IEnumerator<string> enumerator2 = this.GetArgumentNames(setName).GetEnumerator())
                {
                    while (enumerator2.MoveNext())
                    {
                        string name = enumerator2.Current;
                        ArgumentDefinition argument = this[name];
                        if (!argument.IsHidden)
                        {
                            this.PrintArgumentSummary(argument);
                        }
                    }
                }
                Console.WriteLine(string.Empty);
            }
        }
    }

    /// <summary>
    /// An exact name or alias wins. Otherwise a case-insensitive search must give exactly one
    /// candidate, and zero or several throw an ArgumentException. The output is the name with its
    /// aliases in brackets, a usage line, the summary and then the detailed help.
    /// </summary>
    public void PrintArgumentHelp(string name)
    {
        ArgumentDefinition argument = this[name];
        if (argument == null)
        {
            List<string> list = this.FindMatchingNames(name, true);
            if (list.Count == 0)
            {
                throw new ArgumentException(string.Format("Key '{0}' not found.", name), "key");
            }
            if (list.Count > 1)
            {
                throw new ArgumentException(string.Format("Key '{0}' is ambiguous and could match any of: {1}", name, ArgumentHelpers.FormatList(list)));
            }
            argument = this[list[0]];
        }
        if (argument == null)
        {
            return;
        }
        Console.Write(argument.Name);
        if (argument.Aliases.Count > 0)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(" [");
            for (int index = 0; index != argument.Aliases.Count; index++)
            {
                if (index > 0)
                {
                    stringBuilder.Append(", ");
                }
                stringBuilder.Append(argument.Aliases[index]);
            }
            stringBuilder.Append(']');
            Console.Write(stringBuilder.ToString());
        }
        Console.WriteLine(string.Empty);
        string text = (argument.IsOption ? ArgumentCollection.OptionPrefix : string.Empty) + argument.Name;
        if (argument.ValueHint.Length > 0)
        {
            text = text + " - " + argument.ValueHint;
        }
        Console.WriteLine("    {0}", text);
        Console.WriteLine("    e.g. " + argument.Summary);
        Console.WriteLine(string.Empty);
        // When no detailed help is set, the HelpRequested event is raised. The value is checked
        // again afterwards, so text present after the handlers have run is still printed.
        if (string.IsNullOrEmpty(argument.DetailedHelp))
        {
            this.OnHelpRequested(new ArgumentHelpEventArgs(argument));
        }
        if (!string.IsNullOrEmpty(argument.DetailedHelp))
        {
            // Indent 2 and width -1, which WriteWrapped turns into the full console width.
            this.WriteWrapped(argument.DetailedHelp, 2, -1, false);
        }
    }

    protected void OnHelpRequested(ArgumentHelpEventArgs e)
    {
        // Copying the delegate to a local means an unsubscribe between the null check and the call
        // cannot leave a null to invoke.
        ArgumentHelpEventHandler handler = this.HelpRequested;
        if (handler != null)
        {
            handler(this, e);
        }
    }

    /// <summary>
    /// Options get the "--" prefix and other arguments three spaces. The name part is padded to the
    /// description column before the summary, and the first-line indent is skipped, so only
    /// continuation lines are indented to column 30.
    /// </summary>
    public void PrintArgumentSummary(ArgumentDefinition argument)
    {
        string text = (argument.IsOption ? ArgumentCollection.OptionPrefix : "   ") + argument.Name;
        if (argument.ValueHint.Length > 0)
        {
            text = text + " - " + argument.ValueHint;
        }
        this.WriteWrapped(text.PadRight(this.DescriptionColumn) + argument.Summary, this.DescriptionColumn, -1, true);
    }

    /// <summary>
    /// Returns null for an unknown set name.
    /// </summary>
    public IList<string> GetArgumentNames(string setName)
    {
        ArgumentSet result;
        if (this.argumentSets.TryGetValue(setName, out result))
        {
            return result.ArgumentNames;
        }
        return null;
    }

    /// <summary>
    /// Splits text into tokens with WordPattern and prints each line once the next token would no
    /// longer fit. A negative indent becomes 0, and a width that is not positive or is wider than
    /// the console becomes the console width.
    /// </summary>
    private void WriteWrapped(string text, int indent, int width, bool skipFirstIndent)
    {
        if (indent < 0)
        {
            indent = 0;
        }
        int consoleWidth = this.ConsoleWidth;
        if (width <= 0 || width > consoleWidth)
        {
            width = consoleWidth;
        }
        int lineWidth = width;
        // Each match starts where the previous one ended and carries the whitespace before its
        // word, so tokens are appended without adding spaces.
        MatchCollection matchCollection = ArgumentCollection.WordPattern.Matches(text);
        StringBuilder stringBuilder = new StringBuilder();
        string indentText = new string(' ', indent);
        for (int index = 0; index != matchCollection.Count; index++)
        {
            string value = matchCollection[index].Captures[0].Value;
            // A token holding a line break prints the line built so far and starts an empty one,
            // and the token's own text is not appended.
            if (value.Contains(Environment.NewLine))
            {
                Console.WriteLine(stringBuilder.ToString());
                int lineCount = Enumerable.Count<char>(Enumerable.Where<char>(value.Replace(Environment.NewLine, "\n"), (char obj) => obj == '_'));
                for (int line = 1; line < lineCount; line++)
                {
                    Console.WriteLine();
                }
                stringBuilder = new StringBuilder();
                continue;
            }
            else if (stringBuilder.Length == 0)
            {
                stringBuilder.Append((skipFirstIndent && index == 0) ? string.Empty : indentText);
                value = value.TrimStart(new char[0]);
                if (value.StartsWith("-"))
                {
                    width = int.MaxValue;
                }
                else
                {
                    width = lineWidth;
                }
            }
            else if (stringBuilder.Length + value.Length + 1 >= width)
            {
                Console.WriteLine(stringBuilder.ToString());
                stringBuilder = new StringBuilder();
                // Stepping back makes the same token start the next line. The loop always ends
                // because a token on an empty line is appended without any width check.
                index--;
                continue;
            }
            stringBuilder.Append(value);
        }
        if (stringBuilder.Length > 0)
        {
            Console.WriteLine(stringBuilder.ToString());
        }
    }

    /// <summary>
    /// Only Name is a key; aliases are not stored in the base dictionary, which is why the indexer
    /// scans them.
    /// </summary>
    protected override string GetKeyForItem(ArgumentDefinition item)
    {
        return item.Name;
    }

    private readonly IEqualityComparer<string> comparer;

    private readonly Dictionary<string, ArgumentSet> argumentSets;

    private readonly int descriptionColumn;

    private static string OptionPrefix = "--";

    /// <summary>
    /// Lazily consumes characters, treating CRLF as one unit, up to the first non-space character.
    /// It then stops before the next CRLF, the next run of whitespace or the end of the text.
    /// </summary>
    public static readonly Regex WordPattern = new Regex("\\G(\\r\\n|.)*?\\S(\\r\\n|.)*?(?=\\r\\n|\\s+|$)", RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);
}
