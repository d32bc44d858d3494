using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

internal static class Utils
{
   internal static string ToHexString(byte[] data, bool upperCase)
   {
      if (data == null)
      {
         return string.Empty;
      }

      char[] chars = new char[data.Length * 2];
      int position = 0;
      for (int index = 0; index < data.Length; index++)
      {
         byte value = data[index];
         chars[position++] = ToHexDigit(value >> 4, upperCase);
         chars[position++] = ToHexDigit(value & 0xF, upperCase);
      }

      return new string(chars);
   }

   private static char ToHexDigit(int value, bool upperCase)
   {
      if (value >= 0 && value <= 9)
      {
         return (char)(value + '0');
      }

      return (char)(value - 10 + (upperCase ? 65 : 97));
   }

   internal static byte[] FromHexString(string hex)
   {
      try
      {
         if ((hex.Length % 2) != 0)
         {
            return null;
         }

         byte[] bytes = new byte[hex.Length / 2];
         for (int index = 0; index < hex.Length; index += 2)
         {
            int high = FromHexDigit(hex[index]);
            int low = FromHexDigit(hex[index + 1]);

            if (high < 0 || low < 0)
            {
               return null;
            }

            bytes[index / 2] = (byte)(high << 4 | low);
         }

         return bytes;
      }
      catch
      {
         return null;
      }
   }

   private static int FromHexDigit(char c)
   {
      if (c >= '0' && c <= '9')
      {
         return c - '0';
      }

      if (c >= 'a' && c <= 'f')
      {
         return 10 + c - 'a';
      }

      if (c >= 'A' && c <= 'F')
      {
         return 10 + c - 'A';
      }

      return -1;
   }

   public static byte[] ReadReversedBytes(BinaryReader reader, int count)
   {
      byte[] bytes = reader.ReadBytes(count);
      if (bytes.Length != count)
      {
         throw new InvalidOperationException(ktxxmrfd.yrebargx("", 62479));
      }

      Array.Reverse(bytes);
      return bytes;
   }

   public static void WriteReversedBytes(BinaryWriter writer, byte[] data)
   {
      byte[] bytes = (byte[])data.Clone();
      Array.Reverse(bytes);
      writer.Write(bytes);
   }

   public static void XorBytes(byte[] data, byte[] key, int offset, int count)
   {
      int keyLength = key.Length;
      for (int index = 0; index < count; ++index)
      {
         data[index + offset] ^= key[index % keyLength];
      }
   }

   public static byte[] GetRandomBytes(int length)
   {
      byte[] bytes = new byte[length];
      new ktxxmqyo().NextBytes(bytes);
      return bytes;
   }

   public static bool IsNullOrEmpty(byte[] data)
   {
      return data == null || data.Length == 0;
   }

   public static bool IsNullOrEmpty<T>(this T[] items)
   {
      return items == null || items.Length == 0;
   }

   public static bool MatchesAny(List<string> patterns, string value, StringComparison comparison)
   {
      if (patterns == null || patterns.Count == 0)
      {
         return true;
      }

      using (var enumerator = patterns.GetEnumerator())
      {
         while (enumerator.MoveNext())
         {
            string pattern = enumerator.Current;

            Regex regex = null;
            if (ktxxmqus.hnmcyard(pattern))
            {
               if (comparison == StringComparison.Ordinal)
               {
                  regex = new ktxxmqus(pattern);
               }
               else
               {
                  regex = new ktxxmqus(pattern, RegexOptions.IgnoreCase);
               }
            }

            if (string.Equals(pattern, value, comparison))
            {
               return true;
            }

            if (regex != null && regex.IsMatch(value))
            {
               return true;
            }
         }
      }

      return false;
   }

   public static int GetStableHashCode(string text)
   {
      if (string.IsNullOrEmpty(text))
      {
         return 19218983;
      }

      int hash = 0;
      int shift = 0;
      for (int index = 0; index < text.Length; index++)
      {
         int c = text[index];
         hash ^= (c << shift) | ((c >> shift) ^ 1160882098);
         shift = (shift + 1) % 32;
      }

      return hash;
   }

   public static Guid CreateGuid(string text)
   {
      ktxxmqvq generator = new ktxxmqvq(text.GetHashCode());
      byte[] bytes = Encoding.UTF8.GetBytes(text);
      generator.rlrjosst(bytes, 0, bytes.Length);
      return generator.rlrjossu();
   }

   public static bool IsNullOrWhiteSpace(string text)
   {
      if (text == null)
      {
         return true;
      }

      for (int index = 0; index < text.Length; index++)
      {
         if (!char.IsWhiteSpace(text[index]))
         {
            return false;
         }
      }

      return true;
   }

   public static string Truncate(string text, int maxLength)
   {
      if (text == null)
      {
         return null;
      }

      text = text.Trim();
      if (text.Length > maxLength)
      {
         text = text.Substring(0, maxLength) + ktxxmrfd.yrebargx("", 58045);
      }

      return text;
   }

   public static string ToCamelCase(string text)
   {
      if (string.IsNullOrEmpty(text) || char.IsLower(text, 0))
      {
         return text;
      }

      if (text.Length > 1 && char.IsUpper(text, 1))
      {
         return text;
      }

      char first = char.ToLowerInvariant(text[0]);

      return first.ToString() + text.Substring(1);
   }

   public static string ToSafeFileName(string name)
   {
      var invalidChars = Path.GetInvalidFileNameChars();
      return string.Join(ktxxmrfd.yrebargx("", 58630), name.Split(invalidChars, StringSplitOptions.RemoveEmptyEntries)).TrimEnd('.');
   }

   internal static object CreateInstance(Type type)
   {
      return CreateInstance(type, null);
   }

   internal static object CreateInstance(Type type, object[] args)
   {
      if (type == null)
      {
         throw new ArgumentNullException(ktxxmrfd.yrebargx("", 60211));
      }

      return Activator.CreateInstance(type, args);
   }

   internal static Attribute GetAttribute(Type type, Type attributeType, bool inherit = false)
   {
      return Attribute.GetCustomAttribute(type, attributeType, inherit);
   }

   internal static byte[] GetPublicKey(Type type)
   {
      if (type == null)
      {
         throw new ArgumentNullException(ktxxmrfd.yrebargx("", 62046));
      }
      return GetPublicKey(type.Assembly);
   }

   internal static byte[] GetPublicKey(Assembly assembly)
   {
      if (assembly == null)
      {
         throw new ArgumentNullException(ktxxmrfd.yrebargx("", 57532));
      }

      var publicKey = assembly.GetName().GetPublicKey();
      if (!IsValidPublicKey(publicKey))
      {
         return null;
      }

      return publicKey;
   }

   private static bool IsValidPublicKey(byte[] publicKey)
   {
      if (publicKey == null)
      {
         return false;
      }

      return publicKey.Length >= 160;
   }

   public static string GetElementValue(this XElement element, string name)
   {
      var child = element.Element(name);
      if (child != null)
      {
         return child.Value;
      }
      return null;
   }

   public static byte[] GetElementBytes(this XElement element, string name)
   {
      var child = element.Element(name);
      if (child != null)
      {
         return GetBytes(child);
      }
      return null;
   }

   public static byte[] GetBytes(this XElement element)
   {
      var value = element.Value;
      if (value != null)
      {
         return Convert.FromBase64String(value);
      }
      return null;
   }

   public static string GetAttributeValue(this XElement element, string name)
   {
      XAttribute attribute = element.Attribute(name);
      if (attribute == null)
      {
         return null;
      }

      return attribute.Value;
   }

   public static int? GetAttributeInt32(this XElement element, string name)
   {
      try
      {
         var attribute = element.Attribute(name);
         if (attribute != null)
         {
            return XmlConvert.ToInt32(attribute.Value);
         }
      }
      catch (Exception)
      {
      }
      return (int?)null;
   }

   public static DateTime? GetAttributeDateTime(this XElement element, string name)
   {
      try
      {
         var attribute = element.Attribute(name);
         if (attribute != null)
         {
            return DateTime.Parse(attribute.Value, null, System.Globalization.DateTimeStyles.RoundtripKind);
         }
      }
      catch (Exception)
      {
      }
      return (DateTime?)null;
   }

   public static string ToXmlDateString(DateTime date)
   {
      return XmlConvert.ToString(date, ktxxmrfd.yrebargx("", 63073));
   }

   public static ktxxmqty GetExceptionInfo(Exception exception, bool includeInner = true, bool includeStackTrace = true)
   {
      var info = new ktxxmqty();
      info.rbxpblge(ktxxmrfd.yrebargx("", 57494), exception.Message);
      info.rbxpblge(ktxxmrfd.yrebargx("", 58959), exception.GetType().FullName);
      info.rbxpblge(ktxxmrfd.yrebargx("", 58454), exception.Source);
      if (includeStackTrace)
      {
         info.rbxpblge(ktxxmrfd.yrebargx("", 62273), SplitLines(exception.StackTrace));
      }

      if (includeInner && exception.InnerException != null)
      {
         List<ktxxmqtv> innerInfos = new List<ktxxmqtv>();
         var inner = exception.InnerException;
         while (inner != null)
         {
            innerInfos.Add((ktxxmqtv)GetExceptionInfo(inner, false, true));
            inner = inner.InnerException;
         }

         info.rbxpblge(ktxxmrfd.yrebargx("", 59767), innerInfos.ToArray());
      }

      return info;
   }

   private static string[] SplitLines(string text)
   {
      if (string.IsNullOrEmpty(text))
      {
         return null;
      }

      return text.Split(new string[] { ktxxmrfd.yrebargx("", 62777), ktxxmrfd.yrebargx("", 59437) }, StringSplitOptions.RemoveEmptyEntries);
   }

   public static ktxxmqty GetAssemblyInfo(Assembly assembly)
   {
      ktxxmqty info = new ktxxmqty();
      info.rbxpblge(ktxxmrfd.yrebargx("", 62006), assembly.FullName);

      if (!string.IsNullOrEmpty(assembly.Location))
      {
         try
         {
            FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
            info.rbxpblgg(ktxxmrfd.yrebargx("", 60717), versionInfo.FileVersion);
         }
         catch (Exception)
         {
         }
      }

      info.rbxpblge(ktxxmrfd.yrebargx("", 60180), assembly.IsFullyTrusted);
      return info;
   }

   public static ktxxmqty GetProcessInfo(Process process, bool includeModules = false)
   {
      var info = new ktxxmqty();
      info.rbxpblge(ktxxmrfd.yrebargx("", 60859), process.Id);
      info.rbxpblge(ktxxmrfd.yrebargx("", 62556), process.SessionId);
      info.rbxpblgg(ktxxmrfd.yrebargx("", 60468), process.ProcessName);
      if (process.MainModule != null)
      {
         var mainModule = process.MainModule;
         info.rbxpblgg(ktxxmrfd.yrebargx("", 63179), mainModule.FileName);
         info.rbxpblgg(ktxxmrfd.yrebargx("", 58709), mainModule.FileVersionInfo == null ? null : mainModule.FileVersionInfo.FileVersion);
      }

      if (process.StartInfo != null)
      {
         var startInfo = process.StartInfo;
         info.rbxpblgg(ktxxmrfd.yrebargx("", 62988), startInfo.Arguments);
         info.rbxpblgg(ktxxmrfd.yrebargx("", 60470), startInfo.UserName);
         info.rbxpblgg(ktxxmrfd.yrebargx("", 62305), startInfo.WorkingDirectory);
      }

      info.rbxpblgg(ktxxmrfd.yrebargx("", 57999), process.MainWindowTitle);
      info.rbxpblge(ktxxmrfd.yrebargx("", 63597), process.Responding);
      info.rbxpblge(ktxxmrfd.yrebargx("", 58105), process.HandleCount);
      info.rbxpblge(ktxxmrfd.yrebargx("", 61173), process.Threads.Count);
      info.rbxpblge(ktxxmrfd.yrebargx("", 60933), process.BasePriority);
      try
      {
         info.rbxpblge(ktxxmrfd.yrebargx("", 58315), process.PriorityClass);
         info.rbxpblge(ktxxmrfd.yrebargx("", 61761), process.StartTime);
         info.rbxpblge(ktxxmrfd.yrebargx("", 61440), process.HasExited);
         if (process.HasExited)
         {
            info.rbxpblge(ktxxmrfd.yrebargx("", 59345), process.ExitCode);
            info.rbxpblge(ktxxmrfd.yrebargx("", 62558), process.ExitTime);
         }

         info.rbxpblge(ktxxmrfd.yrebargx("", 63577), process.TotalProcessorTime);
         info.rbxpblge(ktxxmrfd.yrebargx("", 58355), process.UserProcessorTime);
      }
      catch (Exception)
      {
      }
      info.rbxpblge(ktxxmrfd.yrebargx("", 63263), process.PrivateMemorySize64);
      info.rbxpblge(ktxxmrfd.yrebargx("", 62275), process.WorkingSet64);
      info.rbxpblge(ktxxmrfd.yrebargx("", 61381), process.PeakWorkingSet64);
      info.rbxpblge(ktxxmrfd.yrebargx("", 61309), process.PagedMemorySize64);
      info.rbxpblge(ktxxmrfd.yrebargx("", 58750), process.PeakPagedMemorySize64);
      info.rbxpblge(ktxxmrfd.yrebargx("", 59582), process.VirtualMemorySize64);
      info.rbxpblge(ktxxmrfd.yrebargx("", 58465), process.PeakVirtualMemorySize64);
      if (includeModules && process.Modules != null)
      {
         var modules = process.Modules;
         List<ktxxmqtv> moduleInfos = new List<ktxxmqtv>();
         for (int index = 0; index < modules.Count; ++index)
         {
            var module = modules[index];
            try
            {
               if (module != process.MainModule)
               {
                  moduleInfos.Add((ktxxmqtv)GetModuleInfo(module));
               }
            }
            catch
            {
            }
         }

         info.rbxpblge(ktxxmrfd.yrebargx("", 60091), moduleInfos);
      }

      return info;
   }

   public static ktxxmqty GetModuleInfo(ProcessModule module)
   {
      ktxxmqty info = new ktxxmqty();
      info.rbxpblge(ktxxmrfd.yrebargx("", 59474), module.FileName);
      info.rbxpblgg(ktxxmrfd.yrebargx("", 60285), module.FileVersionInfo == null ? null : module.FileVersionInfo.FileVersion);
      info.rbxpblgg(ktxxmrfd.yrebargx("", 62616), ktxxmrfd.yrebargx("", 62649) + module.BaseAddress.ToString(ktxxmrfd.yrebargx("", 61548)));
      return info;
   }

   public static byte[] ComputeShortHash(string text)
   {
      byte[] hash = ComputeHash(text);
      byte[] shortHash = new byte[10];
      Array.Copy(hash, 22, shortHash, 0, shortHash.Length);
      return shortHash;
   }

   public static byte[] ComputeHash(string text)
   {
      var digest = new ktxxmrav();
      var hash = new byte[digest.toslnryb()];
      var bytes = Encoding.UTF8.GetBytes(text);
      digest.qcasixwl(bytes, 0, bytes.Length);
      digest.toslnryc(hash, 0);
      return hash;
   }

   public static string BytesToHex(byte[] data)
   {
      StringBuilder builder = new StringBuilder();
      if (data != null)
      {
         for (int i = 0; i < data.Length; i++)
         {
            builder.Append(data[i].ToString(ktxxmrfd.yrebargx("", 58501)));
         }
      }

      return builder.ToString();
   }

   public static Uri CombineUri(Uri baseUri, params string[] segments)
   {
      string uri = baseUri.AbsoluteUri;
      for (int index = 0; index < segments.Length; ++index)
      {
         string segment = segments[index];
         if (string.IsNullOrEmpty(segment))
         {
            continue;
         }

         uri = string.Format(ktxxmrfd.yrebargx("", 63155), uri.TrimEnd('/'), segment.TrimStart('/'));
      }

      return new Uri(uri);
   }
}
