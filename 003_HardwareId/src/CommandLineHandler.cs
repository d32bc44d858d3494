/*
 * Parses command-line arguments into a HardwareId.IdModule and returns an exit code. Run builds a
 * new CommandLineParser, stores it in the static parser field, and parses against a fixed list of
 * option specifications. It then either prints help or copies each recognized option onto the
 * options object. PrintHelp and ConfigureHelp read that same field, so Run has to be called before
 * them. ParseKey and ParseComponent parse option values, and ThrowInvalidValue turns a value
 * either one rejects into an InvalidOperationException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

internal sealed class CommandLineHandler
{
    /// <summary>
    /// With no topic, writes three header lines and then the full option list. With a topic, it
    /// first hooks OnOptionHelp so the resource table can regroup that option before its help is
    /// written.
    /// </summary>
    public static void PrintHelp(HardwareId.IdModule options, string topic)
    {
        CommandLineHandler.ConfigureHelp(options);
        if (string.IsNullOrEmpty(topic))
        {
            Console.WriteLine(qqdebwev.pgnfnahx("", 60162));
            Console.WriteLine(qqdebwev.pgnfnahx("", 60271) + Environment.NewLine);
            Console.WriteLine(qqdebwev.pgnfnahx("", 61557));
            CommandLineHandler.parser.Parameters.WriteHelp();
        }
        else
        {
            CommandLineHandler.parser.Parameters.HelpRequested += new EventHandler<OptionEventArgs>(CommandLineHandler.OnOptionHelp);
            CommandLineHandler.parser.Parameters.WriteOptionHelp(topic);
        }
    }

    /// <summary>
    /// Fills in the description and value-name text used by the help output. The second description
    /// embeds the current ShowBanner setting and option5's description embeds the current
    /// ConsoleLog.Verbosity, so help shows values Run has already applied. Six options are then
    /// grouped under a single heading.
    /// </summary>
    private static void ConfigureHelp(HardwareId.IdModule options)
    {
        OptionCollection parameters = CommandLineHandler.parser.Parameters;
        parameters[qqdebwev.pgnfnahx("", 58298)].Description = qqdebwev.pgnfnahx("", 57595);
        parameters[qqdebwev.pgnfnahx("", 61337)].Description = qqdebwev.pgnfnahx("", 61694) + ((!options.ShowBanner) ? qqdebwev.pgnfnahx("", 59754) : qqdebwev.pgnfnahx("", 59773)) + qqdebwev.pgnfnahx("", 61520);
        OptionDefinition option = parameters[qqdebwev.pgnfnahx("", 62079)];
        option.Description = qqdebwev.pgnfnahx("", 60756);
        option.ValueName = qqdebwev.pgnfnahx("", 58791);
        OptionDefinition option2 = parameters[qqdebwev.pgnfnahx("", 58427)];
        option2.Description = qqdebwev.pgnfnahx("", 60006);
        option2.ValueName = qqdebwev.pgnfnahx("", 58100);
        OptionDefinition option3 = parameters[qqdebwev.pgnfnahx("", 57383)];
        option3.Description = qqdebwev.pgnfnahx("", 62383);
        option3.ValueName = qqdebwev.pgnfnahx("", 60531);
        OptionDefinition option4 = parameters[qqdebwev.pgnfnahx("", 59820)];
        option4.Description = qqdebwev.pgnfnahx("", 63524);
        option4.ValueName = qqdebwev.pgnfnahx("", 62405);
        OptionDefinition option5 = parameters[qqdebwev.pgnfnahx("", 62384)];
        option5.Description = qqdebwev.pgnfnahx("", 63008) + ConsoleLog.Verbosity.ToString() + qqdebwev.pgnfnahx("", 61520);
        option5.ValueName = qqdebwev.pgnfnahx("", 60531);
        option5.IsSpecified = true;
        parameters.AddGroup(string.Empty, qqdebwev.pgnfnahx("", 58298), new string[]
        {
            qqdebwev.pgnfnahx("", 61337),
            qqdebwev.pgnfnahx("", 62384),
            qqdebwev.pgnfnahx("", 62079),
            qqdebwev.pgnfnahx("", 58427),
            qqdebwev.pgnfnahx("", 57383),
            qqdebwev.pgnfnahx("", 59820)
        });
    }

    private static void OnOptionHelp(object sender, OptionEventArgs e)
    {
        // Looks up the option name in the Options resource table. When it finds no entry, the
        // option keeps its existing group.
        string @string = Torsavex.Licensing.Properties.Options.ResourceManager.GetString(e.Option.Name);
        if (string.IsNullOrEmpty(@string))
        {
            return;
        }
        e.Option.Group = @string;
    }

    private static void OnParserMessage(object sender, OptionValueEventArgs e)
    {
        // Sends each parser error text to the console log. This handler is attached only while
        // Parse runs.
        ConsoleLog.Error(e.Value, new object[0]);
    }

    /// <summary>
    /// Returns 0 when the options were applied, 1 on a parse failure or a bad parameter, and 2 when
    /// help was printed. A rejected component or key value throws instead of returning.
    /// </summary>
    public static int Run(string[] args, HardwareId.IdModule options)
    {
        string text = null;
        // A new parser is created on each call and replaces any earlier one held in the static
        // field.
        CommandLineHandler.parser = new CommandLineParser(11);
        EventHandler<OptionValueEventArgs> handler = new EventHandler<OptionValueEventArgs>(CommandLineHandler.OnParserMessage);
        CommandLineHandler.parser.Error += handler;
        text = qqdebwev.pgnfnahx("", 59129);
        bool parsed = CommandLineHandler.parser.Parse(args, new string[]
        {
            text + qqdebwev.pgnfnahx("", 62659),
            text + qqdebwev.pgnfnahx("", 59728),
            text + qqdebwev.pgnfnahx("", 57618),
            text + qqdebwev.pgnfnahx("", 63729),
            text + qqdebwev.pgnfnahx("", 62363),
            text + qqdebwev.pgnfnahx("", 62784),
            text + qqdebwev.pgnfnahx("", 58040)
        });
        // Detaching the handler here keeps later parser errors from being logged through it, and
        // keeps handlers from stacking up when Run is called again.
        CommandLineHandler.parser.Error -= handler;
        if (!parsed)
        {
            return 1;
        }
        List<string> list = new List<string>();
        int num4 = 0;
        // Unrecognized parameters that begin with either option prefix are reported and make the
        // run fail. Any others are left for the invalid-parameter check after the help check.
        while (num4 < CommandLineHandler.parser.InvalidParameters.Count)
        {
            string text2 = CommandLineHandler.parser.InvalidParameters[num4];
            if (text2.StartsWith(qqdebwev.pgnfnahx("", 62211)) || text2.StartsWith(qqdebwev.pgnfnahx("", 62243)))
            {
                ConsoleLog.Error(qqdebwev.pgnfnahx("", 63706), new object[]
                {
                    text2
                });
                list.Add(text2);
            }
            num4++;
        }
        if (list.Count > 0)
        {
            return 1;
        }
        // Help takes priority over every other option. Its value is the topic, and an empty topic
        // means general help. General help is preceded by the banner unless the banner option is
        // present and false.
        if (CommandLineHandler.parser.ContainsKey(qqdebwev.pgnfnahx("", 57725)))
        {
            string text3 = (string)CommandLineHandler.parser[qqdebwev.pgnfnahx("", 57725)];
            if (string.IsNullOrEmpty(text3))
            {
                if (!CommandLineHandler.parser.ContainsKey(qqdebwev.pgnfnahx("", 59804)) || Convert.ToBoolean(CommandLineHandler.parser[qqdebwev.pgnfnahx("", 59804)]))
                {
                    HardwareId.ProgramInfo.PrintBanner();
                }
            }
            CommandLineHandler.PrintHelp(options, text3);
            return 2;
        }
        // Only invalid parameters without an option prefix can reach this point, because prefixed
        // ones already returned 1.
        if (CommandLineHandler.parser.InvalidParameters.Count > 0)
        {
            CommandLineHandler.PrintHelp(options, null);
            return 1;
        }
        // Keys that match none of the branches below are ignored.
        foreach (string text4 in CommandLineHandler.parser.Keys)
        {
            if (text4 == qqdebwev.pgnfnahx("", 57373))
            {
                ConsoleLog.Verbosity = (int)CommandLineHandler.parser[qqdebwev.pgnfnahx("", 57373)];
            }
            else if (text4 == qqdebwev.pgnfnahx("", 59804))
            {
                options.ShowBanner = Convert.ToBoolean(CommandLineHandler.parser[qqdebwev.pgnfnahx("", 59804)]);
            }
            else if (text4 == qqdebwev.pgnfnahx("", 63114))
            {
                // The component option can repeat. Each value is ORed into Components in order,
                // and the first unknown value throws, with earlier values already applied.
                foreach (string text6 in ((ArrayList)CommandLineHandler.parser[text4]).Cast<string>().ToList<string>())
                {
                    if (!CommandLineHandler.ParseComponent(options, text6))
                    {
                        CommandLineHandler.ThrowInvalidValue(text4, text6);
                    }
                }
            }
            else if (text4 == qqdebwev.pgnfnahx("", 60877))
            {
                string text5 = (string)CommandLineHandler.parser[text4];
                if (!CommandLineHandler.ParseKey(options, text5))
                {
                    CommandLineHandler.ThrowInvalidValue(text4, text5);
                }
            }
            else if (text4 == qqdebwev.pgnfnahx("", 59123))
            {
                options.PluginAssemblies = ((ArrayList)CommandLineHandler.parser[text4]).Cast<string>().ToList<string>();
            }
            else if (text4 == qqdebwev.pgnfnahx("", 59826))
            {
                // This option can carry either a boolean or an integer. False sets GroupSize to 0
                // and true leaves it unchanged. An integer such as 4 becomes the group size.
                object obj = CommandLineHandler.parser[text4];
                if (obj is bool)
                {
                    if (!Convert.ToBoolean(obj))
                    {
                        options.GroupSize = 0;
                    }
                }
                else if (obj is int)
                {
                    options.GroupSize = (int)obj;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Accepts three forms. An empty value gives a 2-byte random key. A value with the hex prefix
    /// is decoded from its third character onward. A plain integer such as 16 gives that many
    /// random bytes. A prefixed value that does not decode falls through to the integer check, and
    /// anything that fails both returns false.
    /// </summary>
    private static bool ParseKey(HardwareId.IdModule options, string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            options.Key = RandomBytes.Create(2);
            return true;
        }
        byte[] array = null;
        if (value.StartsWith(qqdebwev.pgnfnahx("", 59382), StringComparison.OrdinalIgnoreCase) && Renci.SshNet.Common.Hex.TryDecode(value.Substring(2), out array))
        {
            options.Key = array;
            return true;
        }
        int size;
        if (int.TryParse(value, out size))
        {
            options.Key = RandomBytes.Create(size);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Compares the value case-insensitively against a fixed set of names and ORs the matching bit
    /// into Components, so calls accumulate: values mapped to 1 and 4 leave 5. The first name
    /// replaces the whole mask with 127, which is bits 1 through 64 combined. An unknown name
    /// returns false and leaves Components unchanged.
    /// </summary>
    internal static bool ParseComponent(HardwareId.IdModule options, string value)
    {
        if (qqdebwev.pgnfnahx("", 61399).Equals(value, StringComparison.OrdinalIgnoreCase))
        {
            options.Components = 127;
        }
        else
        {
            if (qqdebwev.pgnfnahx("", 63110).Equals(value, StringComparison.OrdinalIgnoreCase))
            {
                options.Components |= 32;
            }
            else
            {
                if (qqdebwev.pgnfnahx("", 59279).Equals(value, StringComparison.OrdinalIgnoreCase))
                {
                    options.Components |= 32;
                }
                else
                {
                    if (qqdebwev.pgnfnahx("", 58575).Equals(value, StringComparison.OrdinalIgnoreCase))
                    {
                        options.Components |= 1;
                    }
                    else
                    {
                        if (qqdebwev.pgnfnahx("", 61026).Equals(value, StringComparison.OrdinalIgnoreCase))
                        {
                            options.Components |= 2;
                        }
                        else
                        {
                            if (qqdebwev.pgnfnahx("", 57406).Equals(value, StringComparison.OrdinalIgnoreCase))
                            {
                                options.Components |= 4;
                            }
                            else
                            {
                                if (qqdebwev.pgnfnahx("", 57922).Equals(value, StringComparison.OrdinalIgnoreCase))
                                {
                                    options.Components |= 8;
                                }
                                else
                                {
                                    if (qqdebwev.pgnfnahx("", 61937).Equals(value, StringComparison.OrdinalIgnoreCase))
                                    {
                                        options.Components |= 16;
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        return true;
    }

    internal static void ThrowInvalidValue(string name, object value)
    {
        // The message is built from the option name and the rejected value.
        throw new InvalidOperationException(string.Format(qqdebwev.pgnfnahx("", 61193), name, value));
    }

    public CommandLineHandler()
    {
    }

    private static CommandLineParser parser;
}
