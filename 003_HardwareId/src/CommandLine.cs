/*
 * Parses the command line into an xcjfovxp options object. Parse builds a fresh xcjfovxn parser
 * and stores it in the static field. Errors are reported through xcjfovxf.ihiaqusd. Leftover
 * arguments are rejected, the /trialwindow help path is handled, and the recognized keys are
 * copied into options. Parse returns 0 on success, 1 on failure or leftover arguments, and 2 after
 * help is shown. ShowHelp reads that static parser, so it works only after Parse has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Torsavex.Licensing.Properties;

internal static class CommandLine
{
    private static xcjfovxn parser;

    /// <summary>
    /// With no topic this prints spacing lines and then the full usage. With a topic it first hooks
    /// OnHelpTextRequested so resource text can replace the entry's text, then asks for that topic.
    /// </summary>
    public static void ShowHelp(xcjfovxp options, string topic)
    {
        ConfigureHelp(options);
        if (string.IsNullOrEmpty(topic))
        {
            Console.WriteLine("");
            Console.WriteLine(" " + Environment.NewLine);
            Console.WriteLine(" ");
            parser.ghgytjrb.bpsqletl();
            return;
        }

        parser.ghgytjrb.mpwqynfn += OnHelpTextRequested;
        parser.ghgytjrb.bpsqletm(topic);
    }

    /// <summary>
    /// Sets the huiljrkp and huiljrko texts on the usage entries, then registers them under the
    /// "license" group in the order listed at the end.
    /// </summary>
    private static void ConfigureHelp(xcjfovxp options)
    {
        xcjfovxm usage = parser.ghgytjrb;
        usage["license"].huiljrkp = "licence";

        {
            xcjfovxk network = usage["network"];
            // For example, when options.xxlcfhdq is true the label becomes "NetworkOn.".
            network.huiljrkp = "Network" + (options.xxlcfhdq ? "On" : "Off") + ".";
        }

        {
            xcjfovxk hardwareId = usage["Hardware_Id"];
            hardwareId.huiljrkp = "Hardware Id.";
            hardwareId.huiljrko = "Hardware Id";
        }

        {
            xcjfovxk id = usage["id"];
            id.huiljrkp = "id";
            id.huiljrko = "HardwareId.exe";
        }

        {
            xcjfovxk username = usage["username"];
            username.huiljrkp = "username";
            username.huiljrko = "";
        }

        {
            xcjfovxk other = usage[xcjfowkc.mpsvpjxl("", 59802)];
            other.huiljrkp = xcjfowkc.mpsvpjxl("", 58877);
            other.huiljrko = xcjfowkc.mpsvpjxl("", 59651);
        }

        {
            xcjfovxk c = usage["c"];
            // The label embeds the current xcjfovxf.nrhmakvo value, which /flagfile can change
            // during Parse.
            c.huiljrkp = "Phone Magic ." + xcjfovxf.nrhmakvo.ToString() + ".";
            c.huiljrko = "";
            c.huiljrkz = true;
        }
        usage.bpsqletk(string.Empty, "license", new string[] { "network", "c", "Hardware_Id", "id", "username", xcjfowkc.mpsvpjxl("", 59802) });
    }

    private static void OnHelpTextRequested(object sender, xcjfovxi e)
    {
        // The entry's huiljrkn is the resource key. A missing or empty resource leaves the
        // existing text untouched.
        var res = Torsavex.Licensing.Properties.Options.xtqcopcd.GetString(e.xdtsjyjx.huiljrkn);
        if (string.IsNullOrEmpty(res)) return;
        e.xdtsjyjx.huiljrkq = res;
    }

    public static int Parse(string[] args, xcjfovxp options)
    {
        string baseName = "";
        // Each call replaces the static parser that ShowHelp later reads.
        parser = new xcjfovxn(11);
        // The lambda is kept in a variable so that the same delegate instance can be unsubscribed
        // once parsing ends.
        xcjfovxg onError = (sender, e) => xcjfovxf.ihiaqusd(e.gossrelq);
        parser.hkjfgrnw += onError;
        bool parsed = parser.feuohtqa(args, new string[] { $"{baseName}.li", $"{baseName}.licence.li",
            $"{baseName}.lic", $"{baseName}.licx", $"{baseName}.lice", $"{baseName}.licdata", baseName + xcjfowkc.mpsvpjxl("", 59668) });
        parser.hkjfgrnw -= onError;
        if (!parsed) return 1;

        var unknown = new List<string>();

        // Entries in ghgytjqv that start with /flagfile or /support are logged and collected. Any
        // one of them makes Parse return 1 before options changes.
        for (int i = 0; i < parser.ghgytjqv.Count; i++)
        {
            string argument = parser.ghgytjqv[i];
            if (argument.StartsWith("/flagfile") || argument.StartsWith("/support"))
            {
                xcjfovxf.ihiaqusd("Commandline argument {0}", argument);
                unknown.Add(argument);
            }
        }

        if (unknown.Count > 0) return 1;

        if (parser.feuohtpy("/trialwindow"))
        {
            string topic = (string) parser["/trialwindow"];
            // xcjfovxo.rwpyfldv runs only when the topic is empty and /runlocal is either absent
            // or true. Help is shown in every case.
            if (string.IsNullOrEmpty(topic) && (!parser.feuohtpy("/runlocal") || Convert.ToBoolean(parser["/runlocal"])))
                xcjfovxo.rwpyfldv();
            ShowHelp(options, topic);
            return 2;
        }

        // Any other entries in ghgytjqv print the full usage and fail.
        if (parser.ghgytjqv.Count > 0)
        {
            ShowHelp(options, null);
            return 1;
        }

        // Keys are applied in the parser's key order. Keys not matched below are ignored.
        foreach (string key in parser.Keys)
        {
            if (key == "/flagfile")
            {
                xcjfovxf.nrhmakvo = (int) parser["/flagfile"];
            }
            else if (key == "/runlocal")
            {
                options.xxlcfhdq = Convert.ToBoolean(parser["/runlocal"]);
            }
            else if (key == "/dumpcalls")
            {
                // The /dumpcalls value is an ArrayList of strings. Each one goes through
                // TryApplyFlag, and the first unrecognized value throws InvalidOperationException.
                var values = System.Linq.Enumerable
                    .ToList(System.Linq.Enumerable
                        .Cast<string>((System.Collections.IEnumerable)
                            (System.Collections.ArrayList)parser[key]));
                foreach (string value in values)
                {
                    if (!TryApplyFlag(options, value))
                        ThrowInvalidValue(key, value);
                }
            }
            else if (key == "/logcalls")
            {
                string value = (string) parser[key];
                if (!TryParseKey(options, value))
                    ThrowInvalidValue(key, value);
            }
            else if (key == "/releaseid")
            {
                options.xxlcfhdw = System.Linq.Enumerable
                    .ToList(System.Linq.Enumerable
                        .Cast<string>((System.Collections.IEnumerable)
                            (System.Collections.ArrayList)parser[key]));
            }
            else if (key == xcjfowkc.mpsvpjxl("", 61215))
            {
                // A bool false sets xxlcfhdv to 0, a bool true leaves it unchanged, an int is
                // stored as given, and any other type is ignored.
                object value = parser[key];
                if (value is bool)
                {
                    if (!Convert.ToBoolean(value))
                        options.xxlcfhdv = new int?(0);
                }
                else if (value is int)
                {
                    options.xxlcfhdv = new int?((int) value);
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// An empty value gives 2 random bytes. A "0x" prefix is read as hex through xcjfowbi.vqaxebwv.
    /// A plain integer gives that many random bytes, so "16" yields 16 nonzero bytes. If the hex
    /// read fails, int.TryParse also fails on the "0x" text, so the method returns false.
    /// </summary>
    private static bool TryParseKey(xcjfovxp options, string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            options.xxlcfhdu = RandomBytes.Generate(2);
            return true;
        }

        if (value.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
        {
            byte[] bytes = null;
            if (xcjfowbi.vqaxebwv(value.Substring(2), out bytes))
            {
                options.xxlcfhdu = bytes;
                return true;
            }
        }

        int length;
        if (int.TryParse(value, out length))
        {
            // A negative length makes the array allocation inside Generate throw
            // OverflowException.
            options.xxlcfhdu = RandomBytes.Generate(length);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Each recognized value ORs one bit into xxlcfhdt, so "/lic" followed by "/hide" gives
    /// 4|16=20. "/?" assigns 127 instead of ORing, which sets all seven bits, including 64, a bit
    /// no other value sets. "-?" and "/help" share bit 32.
    /// </summary>
    internal static bool TryApplyFlag(xcjfovxp options, string value)
    {
        if ("/?".Equals(value, StringComparison.OrdinalIgnoreCase))
            options.xxlcfhdt = 127;
        else if ("-?".Equals(value, StringComparison.OrdinalIgnoreCase))
            options.xxlcfhdt |= 32;
        else if ("/help".Equals(value, StringComparison.OrdinalIgnoreCase))
            options.xxlcfhdt |= 32;
        else if ("/machinekeyid".Equals(value, StringComparison.OrdinalIgnoreCase))
            options.xxlcfhdt |= 1;
        else if ("/buypro".Equals(value, StringComparison.OrdinalIgnoreCase))
            options.xxlcfhdt |= 2;
        else if ("/lic".Equals(value, StringComparison.OrdinalIgnoreCase))
            options.xxlcfhdt |= 4;
        else if ("/attachmentInformation".Equals(value, StringComparison.OrdinalIgnoreCase))
            options.xxlcfhdt |= 8;
        else if ("/hide".Equals(value, StringComparison.OrdinalIgnoreCase))
            options.xxlcfhdt |= 16;
        else
            return false;

        return true;
    }

    internal static void ThrowInvalidValue(string option, object value)
    {
        // This always throws, so callers never continue past an invalid value.
        throw new InvalidOperationException(string.Format("Invalid value for option {0}: {1}", option, value));
    }
}
