/*
 * Holds command-line option definitions keyed by name, resolves them by name or alias, and prints
 * help text to the console. Lookups go through the custom indexer, which falls back to scanning
 * aliases with the collection's comparer, and FindMatches supplies candidates when a name does not
 * resolve directly. Groups registered with AddGroup drive WriteHelp, which prints each group's
 * options through WriteOptionLine and WriteWrapped. WriteWrapped splits text with WordRegex and
 * breaks lines against ConsoleWidth. Options must be in the collection before a group naming them
 * is added.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;

internal sealed class OptionCollection : System.Collections.ObjectModel.KeyedCollection<string, OptionDefinition>
{
    /// <summary>
    /// The same comparer given to the base keys, so alias matching in the indexer uses the same
    /// equality as name lookups.
    /// </summary>
    private IEqualityComparer<string> comparer;
    /// <summary>
    /// Uses the default ordinal, case-sensitive key comparison, not the option comparer; a
    /// duplicate group key makes AddGroup throw.
    /// </summary>
    private Dictionary<string, ArgumentGroup> groups;
    private int columnWidth;

    public OptionCollection()
        : this(EqualityComparer<string>.Default)
    {
    }

    public OptionCollection(IEqualityComparer<string> columnComparer)
        : base(columnComparer)
    {
        this.comparer = columnComparer;
        this.groups =
            new Dictionary<string, ArgumentGroup>();
        // Fixed at 30 here, with no setter, so help columns always split at 30 characters.
        this.columnWidth = 30;
    }

    /// <summary>
    /// Shadows the base keyed indexer: an unknown key yields null instead of an exception.
    /// </summary>
    [IndexerName("Item")]
    public OptionDefinition this[string name]
    {
        get
        {
            OptionDefinition option;
            if (base.Dictionary.TryGetValue(name, out option))
            {
                return option;
            }

            // Scans aliases in insertion order, so if two options share an alias, the
            // earlier-added option wins.
            IEnumerator<OptionDefinition> enumerator = this.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    OptionDefinition current = enumerator.Current;
                    StringEnumerator enumerator2 = current.Aliases.GetEnumerator();
                    try
                    {
                        while (enumerator2.MoveNext())
                        {
                            string alias = enumerator2.Current;
                            if (
                                this.comparer.Equals(
                                alias,
                                name))
                            {
                                return current;
                            }
                        }
                    }
                    finally
                    {
                        IDisposable disposable = enumerator2 as IDisposable;
                        if (disposable !=
                            null)
                        {
                            disposable.Dispose();
                        }
                    }
                }
            }
            finally
            {
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }
            // Reached when neither a name nor any alias equals the requested string.
            return null;
        }
    }


    public event EventHandler<OptionEventArgs> HelpRequested;

    public int ColumnWidth
    {
        get
        {
            return this.columnWidth;
        }
    }


    public IEnumerable<string> GroupNames
    {
        get
        {
            return this.groups.Keys;
        }
    }

    public int ConsoleWidth
    {
        get
        {
            // Prefers the buffer width, then the window width, and falls back to 80 when both are
            // non-positive or reading either throws.
            int consoleBufferWidth;
            try
            {
                consoleBufferWidth = System.Console.BufferWidth;
                if (consoleBufferWidth <= 0)
                {
                    consoleBufferWidth =
                        System.Console.WindowWidth;
                    if (consoleBufferWidth <= 0)
                    {
                        return 80;
                    }
                }
            }
            catch (System.Exception)
            {
                return 80;
            }
            return consoleBufferWidth;
        }
    }

    public List<string> FindMatches(string name,
        bool partial)
    {
        List<string> list = new List<string>();
        if (string.IsNullOrEmpty(name))
        {
            return list;
        }

        // The flag only picks case sensitivity; both passes below run either way, e.g. "OUT"
        // matches option "out" only when partial is true.
        StringComparison comparisonType =
            (partial ? StringComparison.OrdinalIgnoreCase :
            StringComparison.Ordinal);
        // Names are unique keys, so a name hit is added without a duplicate check and its aliases
        // are skipped.
        foreach (OptionDefinition column in
            this)
        {
            if (string.Equals(column.Name, name, comparisonType))
            {
                list.Add(column.Name);
                continue;
            }

            foreach (string alias in
                column.Aliases)
            {
                if (string.Equals(alias,
                    name, comparisonType))
                {
                    if (!list.Contains(alias))
                    {
                        list.Add(alias);
                    }
                }
                else
                {
                    // An alias also matches with underscores removed, e.g. alias "out_file"
                    // matches "outfile", and the stripped form is what gets added.
                    string item = alias.Replace("_",
                        string.Empty);
                    if (string.Equals(item, name, comparisonType))
                    {
                        if (!list.Contains(item))
                        {
                            list.Add(item);
                        }
                    }
                }
            }
        }

        // Prefix matching runs only when the exact pass found nothing, so an exact hit is never
        // reported as ambiguous with longer names.
        if (list.Count == 0)
        {
            foreach (OptionDefinition column in
                this)
            {
                if (column.Name.StartsWith(name,
                    comparisonType))
                {
                    list.Add(column.Name);
                    continue;
                }


                foreach (string alias in
                    column.Aliases)
                {
                    if (
                        alias.StartsWith(name,
                            comparisonType))
                    {
                        string item = alias.Replace("_",
                            string.Empty);
                        if (!list.Contains(item))
                        {
                            list.Add(alias);
                        }
                    }
                }
            }
        }

        // Sorted so the result order does not depend on insertion order.
        list.Sort();
        return list;
    }

    /// <summary>
    /// Every member must already be an option name; Contains checks keys only, so aliases are
    /// rejected. The group's list is the column followed by the aliases in order.
    /// </summary>
    public ArgumentGroup AddGroup(
        string key,
        string column,
        params string[] aliases)
    {
        if (key == null)
        {
            throw new ArgumentNullException(
                "key");
        }

        if (column == null)
        {
            throw new ArgumentNullException(
                "column");
        }

        List<string> list = new List<string>();
        // All validation throws before groups is touched, so a failed call leaves no partial
        // group.
        if (!this.Contains(column))
        {
            throw new ArgumentException(column);
        }

        list.Add(column);
        if (aliases != null)
        {
            string[] array = aliases;
            for (int i = 0; i < array.Length; i++)
            {
                string text = array[i];
                if (!this.Contains(text))
                {
                    throw new
                        ArgumentException(text);
                }

                list.Add(text);
            }
        }

        ArgumentGroup group = new
            ArgumentGroup(key, list);
        this.groups.Add(key,
            group);
        return group;
    }

    public void WriteHelp()
    {
        // With ColumnWidth 30 this is 2 + 60/3 = 22 spaces before each group header.
        string pad = new string(' ',
            2 + ((2 * this.ColumnWidth) / 3));
        // Only grouped options are listed; an option belonging to no group never appears here.
        foreach (string name in this.GroupNames)
        {
            System.Console.WriteLine(pad + name);
            foreach (string name2 in this.GetGroup(
                name))
            {
                OptionDefinition option = this[name2];
                // Options already marked specified are left out of the listing.
                if (!option.IsSpecified)
                {
                    this.WriteOptionLine(option);
                }
            }
            System.Console.WriteLine("");
        }
    }

    public void WriteOptionHelp(string name)
    {
        OptionDefinition option = this[name];
        if (option == null)
        {
            // Falls back to loose matching; exactly one candidate is required, otherwise the call
            // throws naming the switch.
            List<string> list = this.FindMatches(name,
                true);
            if (list.Count == 0)
            {
                throw new ArgumentException(
                    string.Format(
                        "Unrecognized switch: {0}",
                        name), "name");
            }

            if (list.Count > 1)
            {
                throw new ArgumentException(
                    string.Format(
                        "Ambiguous switch: {0}:{1}", name,
                        CommandLineParser.TernaryConjuctionString(list)));
            }

            name = list[0];
            // A candidate built by removing underscores may not resolve through the indexer, which
            // is why option is checked for null again.
            option = this[name];
        }

        if (option == null)
        {
            return;
        }

        System.Console.Write(
            option.Name);
        if (option.Aliases.Count > 0)
        {
            StringBuilder stringBuilder =
                new StringBuilder();
            // Aliases are printed after the name as one bracketed run, e.g. aliases "o" and "out"
            // give "_o|out_".
            stringBuilder.Append('_');
            for (int i = 0;
                 i <
                 option.Aliases.Count;
                 i++)
            {
                if (i > 0)
                {
                    stringBuilder.Append('|');
                }

                stringBuilder.Append(option.Aliases[i]);
            }

            stringBuilder.Append('_');
            System.Console.Write(
                stringBuilder.ToString());
        }

        System.Console.WriteLine("");
        // Switches get the "/" prefix; e.g. switch "out" with value name "file" gives "/out=file".
        string str =
            (option.IsSwitch ?
            SwitchPrefix : string.Empty) + option.Name;
        if (option.ValueName.Length >
            0)
        {
            str += "=" + option.ValueName;
        }

        System.Console.WriteLine("  Syntax: {0}",
            str);
        System.Console.WriteLine("  " +
            option.Description);
        System.Console.WriteLine("");
        // The event is raised only when the option has no group text; otherwise that text is
        // printed instead, indented by 2 at console width.
        if (string.IsNullOrEmpty(option.Group))
        {
            this.OnHelpRequested(new OptionEventArgs(
                option));
        }

        if (!string.IsNullOrEmpty(
            option.Group))
        {
            this.WriteWrapped(option.Group, 2, -1,
                false);
        }
    }

    protected void OnHelpRequested(
        OptionEventArgs eventArgs)
    {
        // Copying to a local keeps a handler removed between the check and the call from causing a
        // null invocation.
        EventHandler<OptionEventArgs> handler = this.HelpRequested;
        if (handler != null)
        {
            handler(this, eventArgs);
        }
    }

    public void WriteOptionLine(OptionDefinition column)
    {
        // The syntax is padded to ColumnWidth and the description follows, e.g. "/v" plus 28
        // spaces then the description. Tab is true so the first line starts at column 0 while
        // later lines are indented 30 to sit under the description.
        string str =
            (column.IsSwitch ? SwitchPrefix :
            string.Empty) + column.Name;
        if (column.ValueName.Length > 0)
        {
            str += "=" + column.ValueName;
        }

        this.WriteWrapped(
            str.PadRight(this.ColumnWidth) +
            column.Description, this.ColumnWidth, -1, true);
    }

    public IList<string> GetGroup(string name)
    {
        ArgumentGroup group;
        if (this.groups.TryGetValue(name,
            out group))
        {
            // Returns null for an unknown group; WriteHelp only passes names taken from groups.
            return group.Values;
        }

        return null;
    }

    private void WriteWrapped(string text,
        int pad, int width, bool tab)
    {
        MatchCollection matchCollection =
            OptionCollection.WordRegex.Matches(text);
        // A negative pad becomes 0; a width of zero or less, or wider than the console, becomes
        // the console width.
        if (pad < 0)
        {
            pad = 0;
        }

        string arg = new string(' ', pad);
        int consoleBufferWidth = this.ConsoleWidth;
        if ((width <= 0) || (width > consoleBufferWidth))
        {
            width = consoleBufferWidth;
        }

        // Keeps the requested width so it can be restored after a line whose first token starts
        // with "_" has wrapping switched off via int.MaxValue.
        int num2 = width;
        StringBuilder stringBuilder = new StringBuilder();
        int i = 0;
        while (i < matchCollection.Count)
        {
            string text2 = matchCollection[i].Captures[0].Value;
            // A token holding a newline flushes the current line, then prints one more blank line
            // for each '_' beyond the first, e.g. "__" gives one blank line.
            if (text2.Contains(Environment.NewLine))
            {
                System.Console.WriteLine(stringBuilder.ToString());
                string str2 = text2.Replace(Environment.NewLine, "");

                IEnumerable<char> source = str2;
                Func<char, bool> predicate = ch => ch == '_';

                int num4 = source.Where(predicate).Count();
                for (int j = 1; j < num4; j++)
                {
                    System.Console.WriteLine("");
                }

                stringBuilder = new StringBuilder();
            }
            else
            {
                if (stringBuilder.Length == 0)
                {
                    // Only the very first token of a tabbed call skips the indent, because the
                    // caller's padded syntax already fills that space.
                    stringBuilder.Append((tab && (i == 0)) ?
                        string.Empty : arg);
                    text2 = text2.TrimStart();
                    if (text2.StartsWith("_"))
                    {
                        width = int.MaxValue;
                    }
                    else
                    {
                        width = num2;
                    }
                }
                else
                {
                    // Wraps when the line would reach width, e.g. width 80, builder 70, token 10:
                    // 71 + 10 = 81 >= 80. The continue skips i++, so the same token starts the
                    // fresh line.
                    if ((stringBuilder.Length + 1) + text2.Length >= width)
                    {
                        System.Console.WriteLine(
                            stringBuilder.ToString());
                        stringBuilder = new StringBuilder();
                        continue;
                    }
                }
                stringBuilder.Append(text2);
            }
            i++;
        }
        // Flushes the last partial line, which the loop never prints itself.
        if (stringBuilder.Length > 0)
        {
            System.Console.WriteLine(stringBuilder.ToString());
        }
    }

    protected override string GetKeyForItem(
        OptionDefinition column)
    {
        // Only Name is the key, so aliases are found by the indexer's scan, and adding a second
        // option with an existing name throws from the base.
        return column.Name;
    }


    /// <summary>
    /// Prepended only to switch options in syntax strings.
    /// </summary>
    private static string SwitchPrefix = "/";
    /// <summary>
    /// Static and compiled once, shared by every instance; WriteWrapped treats the first capture of
    /// each match as one token to place on a line.
    /// </summary>
    public static readonly Regex WordRegex =
        new Regex(@"(?>((?'s'(?'b')\\s|(?'b-b'\\s)|.)*(?(b)(?!)))_|[\s_]*)", ((RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace) | RegexOptions.IgnoreCase) | RegexOptions.CultureInvariant);
}
