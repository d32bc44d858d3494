/*
 * Provides console logging with verbosity filtering and per-severity colors, plus a parsed
 * description of a single command-line option. ConsoleLog sends every message through Write, which
 * drops messages above the current verbosity, formats arguments, colors console output and writes
 * to one shared writer. OptionDefinition matches a specification string against a compiled pattern
 * and uses its named groups to set switch or value flags, value type, default, position, name and
 * aliases. ConvertValue later turns option text into a string, int or double by that type. The
 * event-args classes carry an option (and a value), and ArgumentGroup pairs a name with a list of
 * values.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// All state is static and set once by the static constructor, so every caller shares one writer,
/// one prefix and one verbosity level.
/// </summary>
internal static class ConsoleLog {
    public enum LogSeverity {
        Debug,
        Normal,
        Info,
        Warning,
        Error
    }

    public static int Counter;

    public static bool UseColors;

    /// <summary>
    /// Prepended only to non-error, non-warning lines; it starts empty, so by default nothing is
    /// added.
    /// </summary>
    private static string linePrefix;

    private static int defaultLevel;

    private static int verbosity;

    private static TextWriter writer;

    private static ConsoleColor normalColor;

    public static ConsoleColor DebugColor;

    public static ConsoleColor InfoColor;

    public static ConsoleColor WarningColor;

    public static ConsoleColor ErrorColor;

    public static LogSeverity DefaultSeverity;

    /// <summary>
    /// The setter ignores negative values, so verbosity never drops below 0 and level-0 messages
    /// always pass the filter.
    /// </summary>
    public static int Verbosity {
        get {
            return verbosity;
        }
        set {
            if (value >= 0) {
                verbosity = value;
            }
        }
    }

    /// <summary>
    /// A message passes when its level is at most the verbosity; with the default of 1, level 1
    /// prints and level 2 does not.
    /// </summary>
    public static bool IsVerbose(int level) {
        return Verbosity >= level;
    }

    internal static void Flush() {
        writer.Flush();
    }

    /// <summary>
    /// Argument formatting happens only when args are given, so a message containing braces but no
    /// arguments is written literally instead of failing in string.Format.
    /// </summary>
    public static void Write(LogSeverity severity, int level, string message, params object[] args) {
        if (!IsVerbose(level)) {
            return;
        }
        if (args.Length != 0) {
            message = string.Format(message, args);
        }
        // Coloring and bell replacement apply only when the shared writer is the console's own
        // output stream.
        if (Console.Out.Equals(writer)) {
            if (UseColors) {
                SetColor(severity);
            }
            // A bell character would make the console beep, so it is shown as '?'.
            message = message.Replace('\a', '?');
        }
        // Errors and warnings are written without linePrefix; all other severities get it.
        switch (severity) {
            case LogSeverity.Error:
            case LogSeverity.Warning:
                writer.WriteLine(message);
                return;
            default:
                writer.WriteLine(linePrefix + message);
                return;
        }
    }

    /// <summary>
    /// Walks the InnerException chain until null and adds each message under its own heading. The
    /// result is passed on with no arguments, so braces in exception text are not treated as format
    /// items.
    /// </summary>
    public static void Error(Exception error) {
        Exception exception = default(Exception);
        StringBuilder sB = new StringBuilder();
        sB.AppendLine(error.Message);
        for (exception = error.InnerException; exception != null; exception = exception.InnerException) {
            sB.AppendLine();
            sB.AppendLine("Inner Exception:");
            sB.AppendLine(exception.Message);
        }
        Error(sB.ToString());
    }

    /// <summary>
    /// Level 0 means the message always passes the verbosity check. The "Error: " prefix comes from
    /// the enum name. Flushing in finally pushes the text out even if formatting throws.
    /// </summary>
    public static void Error(string message, params object[] args) {
        try {
            Write(LogSeverity.Error, 0, LogSeverity.Error + ": " + message, args);
        } finally {
            Flush();
        }
    }

    /// <summary>
    /// Plain messages use Normal severity at level 0, so they always print and carry linePrefix.
    /// </summary>
    public static void Message(string message, params object[] args) {
        Write(LogSeverity.Normal, 0, message, args);
    }

    /// <summary>
    /// If setting the console color throws, UseColors is cleared, so every later Write skips
    /// coloring instead of failing again.
    /// </summary>
    private static void SetColor(LogSeverity severity) {
        try {
            switch (severity) {
                case LogSeverity.Debug:
                    Console.ForegroundColor = DebugColor;
                    break;
                case LogSeverity.Normal:
                    Console.ForegroundColor = normalColor;
                    break;
                case LogSeverity.Info:
                    Console.ForegroundColor = InfoColor;
                    break;
                case LogSeverity.Warning:
                    Console.ForegroundColor = WarningColor;
                    break;
                case LogSeverity.Error:
                    Console.ForegroundColor = ErrorColor;
                    break;
                default:
                    Console.ResetColor();
                    break;
            }
        } catch {
            UseColors = false;
        }
    }

    static ConsoleLog() {
        Counter = 0;
        UseColors = true;
        linePrefix = string.Empty;
        defaultLevel = 3;
        verbosity = 1;
        writer = Console.Out;
        // Captured at type initialization, so Normal messages go back to whatever color the
        // console had then.
        normalColor = Console.ForegroundColor;
        DebugColor = ConsoleColor.DarkGray;
        InfoColor = ConsoleColor.White;
        WarningColor = ConsoleColor.Yellow;
        ErrorColor = ConsoleColor.Red;
        DefaultSeverity = LogSeverity.Normal;
    }
}
/// <summary>
/// Holds the raw option text together with its definition; only the text is exposed.
/// </summary>
internal sealed class OptionValueEventArgs : EventArgs {
    private string value;

    private OptionDefinition option;

    public string Value {
        get {
            return value;
        }
    }

    public OptionValueEventArgs(string value, OptionDefinition option) {
        this.value = value;
        this.option = option;
    }
}
internal sealed class OptionEventArgs : EventArgs {
    private OptionDefinition option;

    public OptionDefinition Option {
        get {
            return option;
        }
    }

    public OptionEventArgs(OptionDefinition option) {
        this.option = option;
    }
}
/// <summary>
/// Describes one command-line option. The public constructors fill it from a specification string;
/// ByName creates a bare one carrying only a name.
/// </summary>
internal sealed class OptionDefinition {
    /// <summary>
    /// ExplicitCapture makes only the named groups capture, which ParseSpecification reads by name.
    /// IgnorePatternWhitespace lets the pattern's whitespace serve as layout.
    /// </summary>
    private static readonly Regex specificationPattern = new Regex(qqdebwev.pgnfnahx("-⡉ⓙᓝᲘⴝ〓ᐮ㓩⥃⯠❺Ꮏ㏅㙌⨁⼇❚Ḃ⡵⍎⦁Ꮟ⨈㯥ⅿ▗Ⅷ㙏┿⡷ヅᐞ⚣ᑓ∃⧟㳜Ỻ▐Ⴆ⤦┸ℽ♸⎁➧ὁ⏨⊔ⷞ⺸〉Ώὴ⚩⣏␃⦳⌋㯱⧾✽⨾ⲍὢ⎄⮝⒬ⴽᐶ┓┌ᾕ╊➈␂⊐戯❪⭍⽠ₑᶼ⤆☭ᶶ⑨┿⧣㫙₶⥞▍ṡℏ⽠⭔⎁⦠Ἔⶰⷅ⟂ኤ␟⏀ℬ㫊⢘╵⎙⨘㝠⊤ᜩ❊∢㾔⤲♶⾫☎ᙼ≡⣀⵳㢧⿤❨⺷䴰▗⠲㷰ⱄℭ⤞⤯忟ⴄ﭅▽⨼ꏄ⊞ᤞ⭇⤔ៈ⡏┙⅒⭎➓…▙❓⺖ℽ≻㯿≑㿻㞂⛁㗥ₜ⊹ⳑヌ⧥⪲㲮┲ᎎ┴ᎀᎮ⨝ᔉ㿿⣏ᓌ╏⡊ᚉ┼᝼⫛㮔ȋᩏ⊗Ⓖᬚⳑᢙ⇸❴❒ᖺ⡙⅟≟⣀⋔≪⪰⪝▌㜫㏵ᛑ⩠⦐▜⭒┞╔⚣╼ℼ♉⢳ỏ≺∥⭲▒⓶Ἦ⨾⊤⭓▭⳹⅗⚭ℱᵛᔙ⦐◑ᭀ╉⧝ޣ⿓㴈㟙❍⋆▝␻⎃⚯㸫⁈⃩㓘ⲁ㕐⋵㰏⎏⋜≘㌓⒩≷⥜ಐ≾⻛∵ⷿ⬴❝⬗⩸Ớヨ⍭❋⎚∪⧩⛫▀╰⻔⓷⪇⽯㻺㜝≘ⱑ⌠ጾ╾⎰⏿␗⩷❖∧⒉┺⮱⥉ⴽⵞₑⱍᖞ㤔☭ႷᯙS", 61613), RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

    private bool isSwitch;

    private bool isMultiple;

    private bool valueOptional;

    private bool valueRequired;

    private bool isSpecified;

    private int valueType;

    private int position;

    private string name;

    private string description;

    private string group;

    private string valueName;

    private object defaultValue;

    public StringCollection Aliases;

    public string Name {
        get {
            return name;
        }
    }

    public string Description {
        get {
            return description;
        }
        set {
            description = value;
        }
    }

    public string Group {
        get {
            return group;
        }
        set {
            group = value;
        }
    }

    public string ValueName {
        get {
            return valueName;
        }
        set {
            valueName = value;
        }
    }

    public int ValueType {
        get {
            return valueType;
        }
    }

    public object DefaultValue {
        get {
            return defaultValue;
        }
    }

    /// <summary>
    /// True for both optional and required values; RequiresValue is true only for the required
    /// case.
    /// </summary>
    public bool TakesValue {
        get {
            if (!valueOptional) {
                return valueRequired;
            }
            return true;
        }
    }

    public bool RequiresValue {
        get {
            return valueRequired;
        }
    }

    public bool IsSwitch {
        get {
            return isSwitch;
        }
    }

    public bool IsMultiple {
        get {
            return isMultiple;
        }
    }

    /// <summary>
    /// Position 1 marks a leading option, 2 a trailing one and 0 neither; ParseSpecification sets
    /// it.
    /// </summary>
    public bool IsLeading {
        get {
            return 1 == position;
        }
    }

    public bool IsTrailing {
        get {
            return 2 == position;
        }
    }

    public bool IsSpecified {
        get {
            return isSpecified;
        }
        set {
            isSpecified = value;
        }
    }

    public bool IsNestedParameter {
        get {
            return false;
        }
    }

    /// <summary>
    /// Leaves every flag false and valueType 0, so ConvertValue on such an option returns the text
    /// unchanged.
    /// </summary>
    private OptionDefinition() {
        Description = string.Empty;
        Aliases = new StringCollection();
    }

    // The specification grammar is a hidden string, so an option is defined by its name alone.
    internal static OptionDefinition ByName(string name) {
        OptionDefinition option = new OptionDefinition();
        option.name = name;
        return option;
    }

    public OptionDefinition(string specification) : this(specification, string.Empty) {
    }

    /// <summary>
    /// Both arguments are checked for null before parsing. Description is set before
    /// ParseSpecification runs, so help text is stored even if the specification is then rejected.
    /// </summary>
    public OptionDefinition(string specification, string help) {
        if (specification == null) {
            throw new ArgumentNullException(qqdebwev.pgnfnahx("㜋ᜤό◻Ⳅ❑Ạ≚Ⱄ⪟␩◿ᮚN<cۙ!ؤٞؿC", 59138));
        }
        if (help == null) {
            throw new ArgumentNullException(qqdebwev.pgnfnahx("㜧ᜲρ◮Ⳛ❼Ạ⎎Ⱛ⬬╩◿ᮿӶ侁ۗӫiۣӹLې牥#", 61687));
        }
        Description = help;
        Aliases = new StringCollection();
        ParseSpecification(specification);
    }

    public override int GetHashCode() {
        return base.GetHashCode();
    }

    /// <summary>
    /// Dispatches on valueType: 0 returns the text, 1 parses an int, 2 parses a double (type 2 with
    /// "2.5" gives 2.5), and any other value returns DefaultValue without reading the text.
    /// </summary>
    public object ConvertValue(string text) {
        switch (valueType) {
            case 0:
                return text;
            case 1:
                return ParseInteger(text);
            case 2:
                return ParseDouble(text);
            default:
                return DefaultValue;
        }
    }

    /// <summary>
    /// The patterns are tried in order and the first match wins: decimal via int.Parse, then base
    /// 16, base 2, base 8; text matching none throws ArgumentException.
    /// </summary>
    public static int ParseInteger(string text) {
        int a = 0;
        if (Regex.IsMatch(text, qqdebwev.pgnfnahx("㝕ᜳϬ♄ⲉ❰ತ♚ⴸ⪯╝◆ᯧӗ巉", 63473))) {
            a = int.Parse(text);
        } else if (Regex.IsMatch(text, qqdebwev.pgnfnahx("㝄ᜢϮ♑ⲉ❯⨆♚Ɽ⪸╮←をӞ冖ە冖\u061b幰", 63608))) {
            a = Convert.ToInt32(text, 16);
        } else if (Regex.IsMatch(text, qqdebwev.pgnfnahx("㜨ᜱϢ♗Ⳕ❶Ⴞ⬿⪿╾◿ᮚӜ侀۬ӶrۦӶe", 63434))) {
            // Everything up to and including the last 'b' is dropped before the base-2 conversion,
            // so "0b101" becomes "101", which is 5. With no 'b', LastIndexOf gives -1, so nothing
            // is removed.
            a = Convert.ToInt32(text.Remove(0, text.LastIndexOf('b') + 1), 2);
        } else if (Regex.IsMatch(text, qqdebwev.pgnfnahx("㜄ᜡϫ♋Ⳅ❈ễ♙Ⴢ⪸╻◿ᮐ", 58272))) {
            a = Convert.ToInt32(text, 8);
        } else {
            throw new ArgumentException(qqdebwev.pgnfnahx("㜷ᜯϢ♖ⲉ❺ẻ⎜Ⴉ⪲╹◿ᮝӋ侏۪Ӌcۨӯ", 61359), text);
        }
        return a;
    }

    /// <summary>
    /// The invariant culture makes "1.5" parse the same under every locale; text that is not a
    /// number throws FormatException.
    /// </summary>
    public static double ParseDouble(string text) {
        return double.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Text that fails the pattern throws ArgumentException. The first group, when present, decides
    /// switch or multiple and skips value kind, type and position, leaving valueType 0 and no
    /// default. The name and aliases are always read last.
    /// </summary>
    private void ParseSpecification(string specification) {
        Match match = specificationPattern.Match(specification);
        if (!match.Success) {
            throw new ArgumentException(qqdebwev.pgnfnahx("㜫ᜀϖ♞ⲹ❰ಕ♳ⵊ⪸╷ᆛᮐӑ侏ڻӧqڡӷ\u0001ۭӴno", 62981) + specification, qqdebwev.pgnfnahx("㝌ᜬϱ♄Ⲝễⴶ♈Ᏻ⫯╵◻Ꮃ", 61115));
        }
        string value = match.Groups[qqdebwev.pgnfnahx("㜓᜴Ϻ♋Ⳙ❴ⵌ⪺╰◿", 61331)].Value;
        if (value.Length > 0) {
            isSwitch = value == qqdebwev.pgnfnahx("㜗ᝆϻ♊Ⳛ❮ẻ", 63501);
            isMultiple = value == qqdebwev.pgnfnahx("㝃᜶ϸ", 60419);
        } else {
            // The value-kind group must equal one of three literals: optional value, required
            // value, or switch with a required value. Anything else throws.
            string value2 = match.Groups[qqdebwev.pgnfnahx("㜳᙮Ϸ♈Ⳕ❶Ấ⴯", 63159)].Value;
            if (value2 == qqdebwev.pgnfnahx("㜳᙮Ϸ♈Ⳕ❶Ấ⴯", 59205)) {
                valueOptional = true;
            } else if (value2 == qqdebwev.pgnfnahx("㜤.Ϙ♕Ⳅ❲", 60906)) {
                valueRequired = true;
            } else if (value2 == qqdebwev.pgnfnahx("㜗ᝆϻ♊Ⳛ❮ẻ", 63501)) {
                isSwitch = true;
                valueRequired = true;
            } else {
                throw new ArgumentException(string.Format(qqdebwev.pgnfnahx("㝕ᝊϹ♊Ⳃ❯ễ⴯Ὤ⬿╸◻Ꮃ㶑䯫㶂嫒㵪婓㵕ь\u05f8儈\u05fe儷Ⴎ憿ႴⱛḮ櫏▻㸎␿։冒㾔㸛恞‶㴓咐၂兘ℼ內▵Лᓽ仐ɹᜉ㵜呩╓䜌", 58480), specification, value2), qqdebwev.pgnfnahx("㝉ᝌϸ♔ⲹ❺ಕ⬗⳦╴◿ᮼӳ倗۠ӧ", 61115));
            }
            string value3 = match.Groups[qqdebwev.pgnfnahx("㜾ᜲϫ♉Ⳡ❼ᾺᏘ⭼", 59935)].Value;
            // An empty type group means an integer option. Its default is 1 for one literal and
            // otherwise int.Parse of the default group's text, which throws if that text is not an
            // integer.
            if (value3.Length == 0) {
                valueType = 1;
                string a = match.Groups[qqdebwev.pgnfnahx("㜮᜚ϻ♘Ⳛ❻Ẅ⤺╺◿ᮺ", 58704)].Value;
                defaultValue = ((a == qqdebwev.pgnfnahx("㝃᜶ϸ", 60419)) ? ((object)1) : ((object)int.Parse(a)));
            } else {
                // Two alternative spellings are mapped to one type word before the comparison
                // below.
                if (value3 == qqdebwev.pgnfnahx("㜱ᝂϩ♝Ⳉ❼ẻⴼ╼◻ᮘӦ侄ۧӖzۼӾt", 57889) || value3 == qqdebwev.pgnfnahx("㜐᜷ϻ♟Ⳉ❠ẻⴿ╲◸ᮚӣ侉۞", 58686)) {
                    value3 = qqdebwev.pgnfnahx("㝀᜘Ϭ♃Ⳝ❲Ẇ⎤Ⱎ", 58472);
                }
                // Only two literals choose double (2) or string (0); every other type word becomes
                // integer (1).
                valueType = ((value3 == qqdebwev.pgnfnahx("㜫ᝉϾ", 58393)) ? 2 : ((value3 == qqdebwev.pgnfnahx("㜈᜜Ϸ", 61597)) ? 0 : 1));
                if (valueType == 2) {
                    defaultValue = 1.0;
                } else if (valueType == 1) {
                    defaultValue = 1;
                } else {
                    defaultValue = string.Empty;
                }
            }
            string value4 = match.Groups[qqdebwev.pgnfnahx("㜉᙭ϰ♐ⲟ❰⎿ⵋ⬲╬◻", 58932)].Value;
            // Any position text other than the two literals gives 0, meaning neither leading nor
            // trailing.
            position = ((value4 == qqdebwev.pgnfnahx("㜯ᝆϽ♊ⲿ❻ᾲᏐⵊ⫲╭◿Ꮜ͖侒۬ӦiۧӦq۩ӆ\u007f۩ӖzۻӸ", 59880)) ? 2 : ((value4 == qqdebwev.pgnfnahx("㜱ᝆϽ♞ⲿ❰Ḟἕⵕ⫲╷", 63180)) ? 1 : 0));
        }
        name = match.Groups[qqdebwev.pgnfnahx("㜈᜘ϽⲿΔ♒Ⳅ❷Ḏ⋲╹◿", 60187)].Value;
        // The two prefixed forms of the name are added before user aliases, so a user alias equal
        // to either is rejected as a duplicate below.
        if (isSwitch) {
            Aliases.Add(qqdebwev.pgnfnahx("㜒ᝀϫ♘ⲣ❴᾽", 61999) + name);
            Aliases.Add(qqdebwev.pgnfnahx("㜌ᝓ϶♕", 59063) + name);
        }
        // The alias group can match repeatedly, and Captures returns every repetition, not just
        // the last.
        foreach (Capture capture in match.Groups[qqdebwev.pgnfnahx("㜮᜹", 60576)].Captures) {
            string text = capture.Value;
            // An alias equal to the name or to any earlier alias throws, which aborts construction
            // of the definition.
            if (Aliases.Contains(text) || text == name) {
                throw new ArgumentException(string.Format(qqdebwev.pgnfnahx("㝇ᝂϲ♏ⲿ❴Ứⴿ⫯╻◿᯽ӏ侍ۣӞg۪ӞnۭӢ", 63295), specification, text), qqdebwev.pgnfnahx("㝉ᜱϲ♚Ⳳ❺ẻᏋⵊ⫯╳◼", 61115));
            }
            Aliases.Add(text);
            // Switch aliases longer than one character also get a prefixed form; single-character
            // aliases do not.
            if (isSwitch && text.Length > 1) {
                Aliases.Add(qqdebwev.pgnfnahx("㜌ᝓ϶♕", 59063) + text);
            }
        }
    }
}
/// <summary>
/// Stores the given list by reference, so callers holding that list see later changes through
/// Values. Name can be set but not read.
/// </summary>
internal sealed class ArgumentGroup {
    private string name;

    private List<string> values;

    public string Name {
        set {
            name = value;
        }
    }

    public List<string> Values {
        get {
            return values;
        }
        set {
            values = value;
        }
    }

    public ArgumentGroup(string name, List<string> values) {
        Name = name;
        Values = values;
    }

    /// <summary>
    /// A fixed table: 44 gives 10, 45 gives -6, 61 gives 117, and any code not listed, such as 46,
    /// gives -1.
    /// </summary>
    internal static int LookupCode(int code) {
        switch (code) {
            case 44:
                return 10;
            case 45:
                return -6;
            case 47:
                return -11;
            case 49:
                return 4;
            case 53:
                return 6;
            case 56:
                return 11;
            case 57:
                return 8;
            case 61:
                return 117;
            default:
                return -1;
        }
    }
}
