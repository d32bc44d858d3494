/*
 * Gathers machine details for IHardwareIdAccessor by running shell commands through
 * CmdAssist.RunBatch and parsing their text or XML output with regular expressions. Public
 * properties read from six lazily built caches: a string map filled by several wmic commands, a
 * map of WMI instances built from XML, and four key/value maps filled from one processor query
 * that selects different fields. OsLanguage, MasterBoot, GpuPcIds and Gpu3DControllers instead run
 * their own command on every read. Most failures are swallowed and show up as empty strings, zero
 * or empty arrays.
 */
using Crypto;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;

internal sealed partial class HardwareIdAccessor : IHardwareIdAccessor
{
    /// <summary>
    /// Each cache stays null until its private property is first read, then holds the map that
    /// property built; nothing here clears them.
    /// </summary>
    private Dictionary<string, string> systemInfoCache;
    private Dictionary<string, object> os;
    private Dictionary<string, object> cpuCache;
    private Dictionary<string, object> securityCache;
    private Dictionary<string, object> bootCache;
    private Dictionary<string, object> boardCache;

    public string OsVersion
    {
      get
      {
        // Falls back in order: "os", then "osBrief", then "onlyOs" joined to "version"; with
        // onlyOs "A" and version "B" the result is "A" + SpaceSlash + "B", but onlyOs without
        // version gives an empty string.
        string str;
        if (this.systemInfo.TryGetValue("os", out str))
          return str;
        if (this.systemInfo.TryGetValue("osBrief", out str))
          return str;
        string os;
        if (!this.systemInfo.TryGetValue("onlyOs", out os))
          return string.Empty;
        string version;
        return this.systemInfo.TryGetValue("version", out version) ? os + SpaceSlash + version : string.Empty;
      }
    }

    public string OsLanguage
    {
      get
      {
        try
        {
          // Runs the command on every read instead of caching; any exception, including one from
          // the 10000 limit passed to RunBatch, yields an empty string.
          return CmdAssist.RunBatch(LangBat, 10000).Trim();
        }
        catch (Exception ex)
        {
        }
        return string.Empty;
      }
    }

    public string CpuModel
    {
      get
      {
        object obj;
        return this.cpuLd.TryGetValue("model", out obj) ? Convert.ToString(obj) : string.Empty;
      }
    }

    public string CpuVendor
    {
      get
      {
        object obj;
        return this.cpuLd.TryGetValue("vendor", out obj) ? Convert.ToString(obj) : string.Empty;
      }
    }

    public string CpuSerial
    {
      get
      {
        object obj;
        return this.cpuLd.TryGetValue("serial", out obj) ? Convert.ToString(obj) : string.Empty;
      }
    }

    public long CpuMemory
    {
      get
      {
        long num;
        string str;
        // A missing or non-numeric "totalVisibleMem" gives 0; otherwise the parsed number is
        // multiplied by 1024, so "16" becomes 16384.
        if (this.systemInfo.TryGetValue("totalVisibleMem", out str) && long.TryParse(str, out num))
          return num * 1024L;
        return 0;
      }
    }

    public long CpuMemoryFree
    {
      get
      {
        long num;
        string str;
        if (this.systemInfo.TryGetValue("physicalMemAvail", out str) && long.TryParse(str, out num))
          return num * 1024L;
        return 0;
      }
    }

    public int CpuClock
    {
      get
      {
        int num;
        string str;
        // Prefers an integer "clock" from systemInfo; otherwise falls back to boardInfo "cpu",
        // where a non-numeric value makes Convert.ToInt32 throw, and nothing in this getter
        // catches it.
        if (this.systemInfo.TryGetValue("clock", out str) && int.TryParse(str, out num))
          return num;
        object cpuInfo;
        return this.boardInfo.TryGetValue("cpu", out cpuInfo) ? Convert.ToInt32(cpuInfo) : 0;
      }
    }

    public int CpuCount
    {
      get
      {
        // Counts logical processors visible to the current process, not physical sockets or cores.
        return Environment.ProcessorCount;
      }
    }

    public string BoardModel
    {
      get
      {
        object obj;
        return this.boardInfo.TryGetValue("Win32_BaseBoard", out obj) ? Convert.ToString(obj) : string.Empty;
      }
    }

    public string BoardVendor
    {
      get
      {
        string str;
        return !this.systemInfo.TryGetValue("board", out str) ? string.Empty : str;
      }
    }

    public string BoardSerial
    {
      get
      {
        string str;
        return !this.systemInfo.TryGetValue("productSerial", out str) ? string.Empty : str;
      }
    }

    public string MasterBoot
    {
      get
      {
        try
        {
          return CmdAssist.RunBatch(MasterBootBat, 10000).Trim();
        }
        catch (Exception ex)
        {
        }
        return string.Empty;
      }
    }

    public string[] GpuModels
    {
      get
      {
        string str;
        // Splits on single spaces, so a model name containing spaces becomes several entries and
        // an empty stored value gives one empty entry.
        return !this.systemInfo.TryGetValue("gpu", out str) ? new string[0] : str.Split(' ');
      }
    }

    public string[] GpuPcIds
    {
      get
      {
        List<string> list1 = new List<string>();
        try
        {
          // Only the first match over the whole output is used, and every repetition captured by
          // its "hid" group becomes one entry.
          Match match = Regex.Match(CmdAssist.RunBatch(GpuPcIdsBat, 10000), GpuPaIdPattern);
          if (match.Success)
          {
            Group group = match.Groups["hid"];
            if (group != null)
            {
              IEnumerator enumerator = group.Captures.GetEnumerator();
              try
              {
                while (enumerator.MoveNext())
                {
                  Capture capture = (Capture) enumerator.Current;
                  list1.Add(capture.Value);
                }
              }
              finally
              {
                // The enumerator is disposed only if it implements IDisposable.
                if (enumerator is IDisposable disposable)
                  disposable.Dispose();
              }
            }
          }
        }
        catch (Exception ex)
        {
        }
        // If the command or regex throws, the entries collected so far are still returned.
        return list1.ToArray();
      }
    }

    public string[] Gpu3DControllers
    {
      get
      {
        List<string> list1 = new List<string>();
        try
        {
          string str = CmdAssist.RunBatch(Gpu3DControllersBat, 10000);
          if (!string.IsNullOrEmpty(str))
          {
            // Unlike GpuPcIds, each output line is matched on its own, and all "index" captures
            // from every matching line are appended in line order.
            string[] strArray = str.Split('\n');
            for (int index = 0; index < strArray.Length; ++index)
            {
              Match match = Regex.Match(strArray[index], Gpu3DControllerIndexPattern);
              if (match.Success)
              {
                Group group = match.Groups["index"];
                if (group != null)
                {
                  IEnumerator enumerator = group.Captures.GetEnumerator();
                  try
                  {
                    while (enumerator.MoveNext())
                    {
                      Capture capture = (Capture) enumerator.Current;
                      list1.Add(capture.Value);
                    }
                  }
                  finally
                  {
                    if (enumerator is IDisposable disposable)
                      disposable.Dispose();
                  }
                }
              }
            }
          }
        }
        catch (Exception ex)
        {
        }
        return list1.ToArray();
      }
    }

    public string UefiBoot
    {
      get
      {
        object obj;
        return this.bootInfo.TryGetValue("uefiBoot", out obj) ? Convert.ToString(obj) : string.Empty;
      }
    }

    public string VmBasedSecurity
    {
      get
      {
        object obj;
        return this.securityInfo.TryGetValue("vbs", out obj) ? Convert.ToString(obj) : string.Empty;
      }
    }

    public IDictionary<string, object> Sensors
    {
      get
      {
        object obj;
        // Returns the cached dictionary instance itself, so changes a caller makes to it are seen
        // by later reads; a missing or differently typed entry yields a new empty map.
        if (this.osInfo.TryGetValue("sensors", out obj) && obj is IDictionary<string, object>)
          return (IDictionary<string, object>) obj;
        return new Dictionary<string, object>();
      }
    }

    private Dictionary<string, string> systemInfo
    {
      get
      {
        // If two threads race on first access, each may run BuildSystemInfo, but CompareExchange
        // keeps only the first result, so every caller gets the same map.
        if (this.systemInfoCache == null)
          Interlocked.CompareExchange<Dictionary<string, string>>(ref this.systemInfoCache, HardwareIdAccessor.BuildSystemInfo(), (Dictionary<string, string>) null);
        return this.systemInfoCache;
      }
    }

    private static Dictionary<string, string> BuildSystemInfo()
    {
      Dictionary<string, string> info = new Dictionary<string, string>();
      // The commands run in sequence into one map, and a key produced by a later command
      // overwrites the same key from an earlier one.
      HardwareIdAccessor.CollectMatches(info, "wmic path Win32_PnPEntity WHERE \"DeviceID = \'PCI\\\\VEN_10DE&DEV_0F00&SUBSYS_21951462&REV_A2\\\\0\'\" GET Name", "| Names=\\\"(?<name>.+)\\\"");
      HardwareIdAccessor.CollectMatches(info, "wmic path Win32_VideoController WHERE \"Name LIKE \'%NVIDIA%\'\" GET Name", "|(?<name>.+)");
      HardwareIdAccessor.CollectMatches(info, "wmic path Win32_PnPEntity WHERE \"deviceid=\'root\\WMI\\0000\' And DeviceClass=\'MONITOR\'\" GET Name", "|(?<name>.+)");
      HardwareIdAccessor.CollectMatches(info, "wmic path Win32_PnPEntity WHERE \"DeviceID = \'PCI\\\\VEN_10DE&DEV_0F00&SUBSYS_21951462&REV_A2\\\\0\'\" GET Name", "| Names=\\\"(?<name>.+)\\\"");
      return info;
    }

    private static void CollectMatches(
      Dictionary<string, string> info,
      string command,
      string pattern)
    {
      try
      {
        // Output is split on newlines and each line is matched separately; group 1 becomes the key
        // and group 2 the value.
        string str = CmdAssist.RunBatch(command, 10000);
        if (!string.IsNullOrEmpty(str))
        {
          string[] strArray = str.Split('\n');
          for (int index = 0; index < strArray.Length; ++index)
          {
            Match match = Regex.Match(strArray[index], pattern);
            if (match.Success)
            {
              string key = HardwareIdAccessor.CleanValue(match.Groups[1].Value);
              string value = HardwareIdAccessor.CleanValue(match.Groups[2].Value);
              // A pair is stored only when both cleaned parts are non-empty, and a repeated key
              // keeps the last line's value.
              if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
                info[key] = value;
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Any failure is written to Trace and leaves the map with whatever was added before it.
        Trace.WriteLine("", ex.ToString());
      }
    }

    private static string CleanValue(string value)
    {
      // Trims whitespace, then strips any leading quote, '<' or '(' characters and any trailing
      // quote, '>' or ')' characters: " \"(abc)\" " becomes "abc".
      return string.IsNullOrEmpty(value) ? string.Empty : value.Trim().TrimStart('"', '<', '(').TrimEnd('"', '>', ')');
    }

    private Dictionary<string, object> osInfo
    {
      get
      {
        if (this.os == null)
          Interlocked.CompareExchange<Dictionary<string, object>>(ref this.os, HardwareIdAccessor.BuildOsInfo(), (Dictionary<string, object>) null);
        return this.os;
      }
    }

    private static Dictionary<string, object> BuildOsInfo()
    {
      Dictionary<string, object> info = new Dictionary<string, object>();
      // The property names are joined with commas into a single query: "wmic os GET
      // Version,Caption,InstallDate,uefiBoot,vbs /format:rawxml".
      HardwareIdAccessor.CollectWmiInstances(info, new string[5]
      {
        "Version",
        "Caption",
        "InstallDate",
        "uefiBoot",
        "vbs"
      });
      return info;
    }

    private static void CollectWmiInstances(
      Dictionary<string, object> info,
      params string[] properties)
    {
      try
      {
        string str = CmdAssist.RunBatch(string.Format("wmic os GET {0} /format:rawxml", (object) string.Join(",", properties)), 10000);
        if (!string.IsNullOrEmpty(str))
        {
          // Each INSTANCE element with a non-empty CLASSNAME becomes a map from PROPERTY NAME to
          // its text, stored under that class name.
          foreach (XElement element in XDocument.Parse(str).Descendants((XName) "INSTANCE"))
          {
            XAttribute attribute = element.Attribute((XName) "CLASSNAME");
            string str2 = attribute == null ? (string) null : attribute.Value;
            if (!string.IsNullOrEmpty(str2))
            {
              Dictionary<string, object> dictionary1 = new Dictionary<string, object>();
              foreach (XElement xelement in element.Elements())
              {
                string localName = xelement.Name.LocalName;
                if (localName == "PROPERTY")
                  dictionary1[(string) xelement.Attribute((XName) "NAME")] = (object) xelement.Value;
              }
              object obj1;
              // When the class was already seen, the earlier instance's values are copied over the
              // new ones, so for a shared property name the first instance's value wins.
              if (info.TryGetValue(str2, out obj1))
              {
                if (obj1 is Dictionary<string, object> dictionary3)
                {
                  foreach (KeyValuePair<string, object> keyValuePair in dictionary3)
                    dictionary1[keyValuePair.Key] = keyValuePair.Value;
                }
              }
              // An exception while parsing ends collection silently and keeps the instances
              // already stored.
              info[str2] = (object) dictionary1;
            }
          }
        }
      }
      catch (Exception ex)
      {
      }
    }

    private Dictionary<string, object> cpuLd
    {
      get
      {
        if (this.cpuCache == null)
          Interlocked.CompareExchange<Dictionary<string, object>>(ref this.cpuCache, HardwareIdAccessor.BuildWmiInfo("Description,Manufacturer,ProcessorId,DeviceID"), (Dictionary<string, object>) null);
        return this.cpuCache;
      }
    }

    private Dictionary<string, object> securityInfo
    {
      get
      {
        if (this.securityCache == null)
          Interlocked.CompareExchange<Dictionary<string, object>>(ref this.securityCache, HardwareIdAccessor.BuildWmiInfo("PnPEntity"), (Dictionary<string, object>) null);
        return this.securityCache;
      }
    }

    private Dictionary<string, object> bootInfo
    {
      get
      {
        if (this.bootCache == null)
          Interlocked.CompareExchange<Dictionary<string, object>>(ref this.bootCache, HardwareIdAccessor.BuildWmiInfo("Win32_BaseBoard"), (Dictionary<string, object>) null);
        return this.bootCache;
      }
    }

    private Dictionary<string, object> boardInfo
    {
      get
      {
        if (this.boardCache == null)
          Interlocked.CompareExchange<Dictionary<string, object>>(ref this.boardCache, HardwareIdAccessor.BuildWmiInfo("Win32_OperatingSystem"), (Dictionary<string, object>) null);
        return this.boardCache;
      }
    }

    private static Dictionary<string, object> BuildWmiInfo(string query)
    {
      Dictionary<string, object> info = new Dictionary<string, object>();
      HardwareIdAccessor.CollectWmiValues(info, query);
      return info;
    }

    private static void CollectWmiValues(
      Dictionary<string, object> info,
      string query)
    {
      try
      {
        // The query text is placed into the command unchanged, such as "select
        // Description,Manufacturer,ProcessorId,DeviceID from Win32_Processor".
        string str = CmdAssist.RunBatch(string.Format("rap.py hwerrcpu.i . \"(*root/wmi>select {0} from Win32_Processor\"", (object) query), 10000);
        if (!string.IsNullOrEmpty(str))
        {
          string[] strArray = str.Split('\n');
          for (int index = 0; index < strArray.Length; ++index)
          {
            Match match = Regex.Match(strArray[index], DictKVPattern);
            if (match.Success)
            {
              string key = HardwareIdAccessor.CleanValue(match.Groups[1].Value);
              string value = HardwareIdAccessor.CleanValue(match.Groups[2].Value);
              if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
              {
                // The first repeated key stops the scan, so only the first block of key/value
                // lines is kept; with two processor records, the second record's fields are
                // dropped.
                if (info.ContainsKey(key))
                  break;
                info[key] = (object) value;
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
      }
    }

    /// <summary>
    /// Does no work; every command runs lazily on the first read of a property that needs it.
    /// </summary>
    public HardwareIdAccessor()
    {
    }
}
