/*
 * Gathers machine details by passing fixed strings to qqdebwbp.ydxcrasc and picking the returned
 * text apart with regular expressions, an XML parser, or a trim and split. Four kinds of cache are
 * each filled once, on first access, by a loader: key/value pairs merged from several outputs, XML
 * sections keyed by an attribute, and four separate query dictionaries. The public properties only
 * look keys up in those caches and return an empty string, empty array, empty dictionary or zero
 * when a key is absent. A few properties call ydxcrasc directly on every access and are never
 * cached.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Runtime.Versioning;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using System.Xml.XPath;

internal sealed class qqdebwek : qqdebwbd
{
	public string vxglmxkd
	{
		get
		{
			string result;
			// The fallbacks are tried in order. The third and fourth keys are joined with a
			// separator only when both exist. If only the third key exists, the result is empty.
			if (this.CommandValues.TryGetValue(qqdebwev.pgnfnahx("", 60533), out result))
			{
				return result;
			}
			if (this.CommandValues.TryGetValue(qqdebwev.pgnfnahx("", 61151), out result))
			{
				return result;
			}
			if (this.CommandValues.TryGetValue(qqdebwev.pgnfnahx("", 58541), out result))
			{
				string str;
				if (this.CommandValues.TryGetValue(qqdebwev.pgnfnahx("", 63694), out str))
				{
					return result + qqdebwev.pgnfnahx("", 58788) + str;
				}
			}
			return string.Empty;
		}
	}

	public string vxglmxke
	{
		get
		{
			// This value is not cached, so every read calls ydxcrasc again. Any exception is
			// swallowed and becomes an empty string.
			try
			{
				return qqdebwbp.ydxcrasc(qqdebwev.pgnfnahx("", 58247), 10000).Trim();
			}
			catch (Exception)
			{
			}
			return string.Empty;
		}
	}

	public string vxglmxkf
	{
		get
		{
			object value;
			if (this.FirstQueryValues.TryGetValue(qqdebwev.pgnfnahx("", 60492), out value))
			{
				return Convert.ToString(value);
			}
			return string.Empty;
		}
	}

	public string vxglmxkg
	{
		get
		{
			object value;
			if (this.FirstQueryValues.TryGetValue(qqdebwev.pgnfnahx("", 61572), out value))
			{
				return Convert.ToString(value);
			}
			return string.Empty;
		}
	}

	public string vxglmxkh
	{
		get
		{
			object value;
			if (this.FirstQueryValues.TryGetValue(qqdebwev.pgnfnahx("", 59326), out value))
			{
				return Convert.ToString(value);
			}
			return string.Empty;
		}
	}

	public long vxglmxki
	{
		get
		{
			string s;
			long num;
			// The parsed number is scaled by 1024. For example, a stored "2048" yields 2097152. A
			// missing key or a non-numeric value yields 0.
			if (this.CommandValues.TryGetValue(qqdebwev.pgnfnahx("", 59439), out s) && long.TryParse(s, out num))
			{
				return num * 1024L;
			}
			return 0L;
		}
	}

	public long vxglmxkj
	{
		get
		{
			string s;
			long num;
			if (this.CommandValues.TryGetValue(qqdebwev.pgnfnahx("", 61487), out s) && long.TryParse(s, out num))
			{
				return num * 1024L;
			}
			return 0L;
		}
	}

	public int vxglmxkk
	{
		get
		{
			string s;
			int num;
			// The command value takes priority. The fourth query cache is consulted only when the
			// key is missing or does not parse as an int.
			if (this.CommandValues.TryGetValue(qqdebwev.pgnfnahx("", 60808), out s) && int.TryParse(s, out num))
			{
				return num;
			}
			object value;
			if (this.FourthQueryValues.TryGetValue(qqdebwev.pgnfnahx("", 62051), out value))
			{
				return Convert.ToInt32(value);
			}
			return 0;
		}
	}

	public int vxglmxkl
	{
		get
		{
			// Returns exactly the same value as vxglmxkk.
			return this.vxglmxkk;
		}
	}

	public string vxglmxkm
	{
		get
		{
			object value;
			if (this.FourthQueryValues.TryGetValue(qqdebwev.pgnfnahx("", 62820), out value))
			{
				return Convert.ToString(value);
			}
			return string.Empty;
		}
	}

	public string vxglmxkn
	{
		get
		{
			string result;
			if (this.CommandValues.TryGetValue(qqdebwev.pgnfnahx("", 59252), out result))
			{
				return result;
			}
			return string.Empty;
		}
	}

	public string vxglmxko
	{
		get
		{
			string result;
			if (this.CommandValues.TryGetValue(qqdebwev.pgnfnahx("", 61252), out result))
			{
				return result;
			}
			return string.Empty;
		}
	}

	public string vxglmxkp
	{
		get
		{
			try
			{
				return qqdebwbp.ydxcrasc(qqdebwev.pgnfnahx("", 61995), 10000).Trim();
			}
			catch (Exception)
			{
			}
			return string.Empty;
		}
	}

	public string[] vxglmxkq
	{
		get
		{
			string s;
			if (this.CommandValues.TryGetValue(qqdebwev.pgnfnahx("", 62123), out s))
			{
				// The split is on single spaces, so repeated spaces produce empty entries. For
				// example, "a  b" gives ["a", "", "b"].
				return s.Split(new char[]
				{
					' '
				});
			}
			return new string[0];
		}
	}

	public string[] vxglmxkr
	{
		get
		{
			List<string> list = new List<string>();
			try
			{
				// The whole output is matched once, not line by line. Every capture of the named
				// group is returned, so a repeated group contributes one entry per repetition.
				Match match = Regex.Match(qqdebwbp.ydxcrasc(qqdebwev.pgnfnahx("", 59550), 10000), qqdebwev.pgnfnahx("", 57679));
				if (match.Success)
				{
					Group group = match.Groups[qqdebwev.pgnfnahx("", 58550)];
					if (group != null)
					{
						foreach (Capture capture in group.Captures)
						{
							list.Add(capture.Value);
						}
					}
				}
			}
			catch (Exception)
			{
			}
			return list.ToArray();
		}
	}

	public string[] vxglmxks
	{
		get
		{
			List<string> list = new List<string>();
			try
			{
				string text = qqdebwbp.ydxcrasc(qqdebwev.pgnfnahx("", 61991), 10000);
				if (!string.IsNullOrEmpty(text))
				{
					string[] array = text.Split(new char[]
					{
						'\n'
					});
					for (int i = 0; i < array.Length; i++)
					{
						// Each line is matched separately, and captures from all matching lines
						// are appended in line order.
						Match match = Regex.Match(array[i], qqdebwev.pgnfnahx("", 57538));
						if (match.Success)
						{
							Group group = match.Groups[qqdebwev.pgnfnahx("", 62525)];
							if (group != null)
							{
								foreach (Capture capture in group.Captures)
								{
									list.Add(capture.Value);
								}
							}
						}
					}
				}
			}
			catch (Exception)
			{
			}
			return list.ToArray();
		}
	}

	public string vxglmxkt
	{
		get
		{
			object value;
			if (this.ThirdQueryValues.TryGetValue(qqdebwev.pgnfnahx("", 60806), out value))
			{
				return Convert.ToString(value);
			}
			return string.Empty;
		}
	}

	public string vxglmxku
	{
		get
		{
			object value;
			if (this.SecondQueryValues.TryGetValue(qqdebwev.pgnfnahx("", 57368), out value))
			{
				return Convert.ToString(value);
			}
			return string.Empty;
		}
	}

	public IDictionary<string, object> vxglmxkv
	{
		get
		{
			object obj;
			if (this.XmlSections.TryGetValue(qqdebwev.pgnfnahx("", 63213), out obj) && obj is IDictionary<string, object>)
			{
				return (IDictionary<string, object>)obj;
			}
			// A fresh empty dictionary is returned when the section is absent, so changes made to
			// it by callers are not kept.
			return new Dictionary<string, object>();
		}
	}

	private Dictionary<string, string> CommandValues
	{
		get
		{
			if (this.commandValues == null)
			{
				// Two threads may both run the loader on first access. CompareExchange publishes
				// only the first result, and reading the field back guarantees that every caller
				// sees that same instance.
				Interlocked.CompareExchange<Dictionary<string, string>>(ref this.commandValues, qqdebwek.LoadCommandValues(), null);
			}
			return this.commandValues;
		}
	}

	private static Dictionary<string, string> LoadCommandValues()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		// All four outputs write into one dictionary. The first and fourth use the same pattern,
		// and a key found by a later call replaces the earlier value.
		qqdebwek.ParseCommandOutput(dictionary, qqdebwev.pgnfnahx("", 60540), qqdebwev.pgnfnahx("", 61819));
		qqdebwek.ParseCommandOutput(dictionary, qqdebwev.pgnfnahx("", 58600), qqdebwev.pgnfnahx("", 59633));
		qqdebwek.ParseCommandOutput(dictionary, qqdebwev.pgnfnahx("", 59563), qqdebwev.pgnfnahx("", 61916));
		qqdebwek.ParseCommandOutput(dictionary, qqdebwev.pgnfnahx("", 61356), qqdebwev.pgnfnahx("", 61819));
		return dictionary;
	}

	private static void ParseCommandOutput(Dictionary<string, string> values, string command, string pattern)
	{
		try
		{
			string text = qqdebwbp.ydxcrasc(command, 10000);
			if (!string.IsNullOrEmpty(text))
			{
				string[] array = text.Split(new char[]
				{
					'\n'
				});
				for (int i = 0; i < array.Length; i++)
				{
					// Group 1 supplies the key and group 2 the value. A line whose groups are
					// missing or clean down to empty adds nothing.
					Match match = Regex.Match(array[i], pattern);
					if (match.Success)
					{
						string text2 = qqdebwek.CleanValue(match.Groups[1].Value);
						string text3 = qqdebwek.CleanValue(match.Groups[2].Value);
						if (!string.IsNullOrEmpty(text2) && !string.IsNullOrEmpty(text3))
						{
							values[text2] = text3;
						}
					}
				}
			}
		}
		catch (Exception ex)
		{
			// Failures are written to the trace and not rethrown, so entries parsed before the
			// failure remain.
			Trace.WriteLine(qqdebwev.pgnfnahx("", 60467), ex.ToString());
		}
	}

	private static string CleanValue(string value)
	{
		if (string.IsNullOrEmpty(value))
		{
			return string.Empty;
		}
		// Whitespace is trimmed first and the bracket or quote characters are stripped after,
		// which also removes a trailing '\r' left by splitting on '\n'. For example, " \"abc\"\r"
		// becomes "abc" and "<(x)>" becomes "x", while "\" a \"" keeps its inner spaces as " a ".
		return value.Trim().TrimStart(new char[]
		{
			'"',
			'<',
			'('
		}).TrimEnd(new char[]
		{
			'"',
			'>',
			')'
		});
	}

	private Dictionary<string, object> XmlSections
	{
		get
		{
			if (this.xmlSections == null)
			{
				Interlocked.CompareExchange<Dictionary<string, object>>(ref this.xmlSections, qqdebwek.LoadXmlSections(), null);
			}
			return this.xmlSections;
		}
	}

	private static Dictionary<string, object> LoadXmlSections()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		qqdebwek.ParseXmlSections(dictionary, new string[]
		{
			qqdebwev.pgnfnahx("", 59207),
			qqdebwev.pgnfnahx("", 63019),
			qqdebwev.pgnfnahx("", 62703),
			qqdebwev.pgnfnahx("", 58778),
			qqdebwev.pgnfnahx("", 60886)
		});
		return dictionary;
	}

	private static void ParseXmlSections(Dictionary<string, object> sections, params string[] sectionNames)
	{
		try
		{
			// The section names are joined into one string and inserted into a format string, so a
			// single call covers all five sections.
			string text = qqdebwbp.ydxcrasc(string.Format(qqdebwev.pgnfnahx("", 61990), string.Join(qqdebwev.pgnfnahx("", 61913), sectionNames)), 10000);
			if (!string.IsNullOrEmpty(text))
			{
				// Each matching element becomes one section, keyed by its attribute. Elements
				// lacking the attribute, or having an empty one, are skipped.
				foreach (XElement xelement in XDocument.Parse(text).Descendants(qqdebwev.pgnfnahx("", 62892)))
				{
					XAttribute xattribute = xelement.Attribute(qqdebwev.pgnfnahx("", 58244));
					string text2;
					if (xattribute == null)
					{
						text2 = null;
					}
					else
					{
						text2 = xattribute.Value;
					}
					string text3 = text2;
					if (!string.IsNullOrEmpty(text3))
					{
						Dictionary<string, object> dictionary = new Dictionary<string, object>();
						foreach (XElement xelement2 in xelement.Elements())
						{
							string localName;
							// Children sharing the section element's name are excluded, so nested
							// sections do not add their text to their parent's values.
							if ((localName = xelement2.Name.LocalName) != null && localName != qqdebwev.pgnfnahx("", 62892))
							{
								dictionary[localName] = xelement2.Value;
							}
						}
						object obj;
						// When the key repeats, values stored earlier are copied over the new
						// ones. The first occurrence therefore wins for shared child names, while
						// new names are added.
						if (sections.TryGetValue(text3, out obj))
						{
							Dictionary<string, object> dictionary2 = obj as Dictionary<string, object>;
							if (dictionary2 != null)
							{
								foreach (KeyValuePair<string, object> keyValuePair in dictionary2)
								{
									dictionary[keyValuePair.Key] = keyValuePair.Value;
								}
							}
						}
						sections[text3] = dictionary;
					}
				}
			}
		}
		catch (Exception)
		{
		}
	}

	private Dictionary<string, object> FirstQueryValues
	{
		get
		{
			if (this.firstQueryValues == null)
			{
				// Each of the four query caches loads its own string once, with the same
				// publish-once behavior as the command cache.
				Interlocked.CompareExchange<Dictionary<string, object>>(ref this.firstQueryValues, qqdebwek.LoadQueryValues(qqdebwev.pgnfnahx("", 62321)), null);
			}
			return this.firstQueryValues;
		}
	}

	private Dictionary<string, object> SecondQueryValues
	{
		get
		{
			if (this.secondQueryValues == null)
			{
				Interlocked.CompareExchange<Dictionary<string, object>>(ref this.secondQueryValues, qqdebwek.LoadQueryValues(qqdebwev.pgnfnahx("", 63017)), null);
			}
			return this.secondQueryValues;
		}
	}

	private Dictionary<string, object> ThirdQueryValues
	{
		get
		{
			if (this.thirdQueryValues == null)
			{
				Interlocked.CompareExchange<Dictionary<string, object>>(ref this.thirdQueryValues, qqdebwek.LoadQueryValues(qqdebwev.pgnfnahx("", 61140)), null);
			}
			return this.thirdQueryValues;
		}
	}

	private Dictionary<string, object> FourthQueryValues
	{
		get
		{
			if (this.fourthQueryValues == null)
			{
				Interlocked.CompareExchange<Dictionary<string, object>>(ref this.fourthQueryValues, qqdebwek.LoadQueryValues(qqdebwev.pgnfnahx("", 60704)), null);
			}
			return this.fourthQueryValues;
		}
	}

	private static Dictionary<string, object> LoadQueryValues(string query)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		qqdebwek.ParseQueryOutput(dictionary, query);
		return dictionary;
	}

	private static void ParseQueryOutput(Dictionary<string, object> values, string query)
	{
		try
		{
			string text = qqdebwbp.ydxcrasc(string.Format(qqdebwev.pgnfnahx("", 62309), query), 10000);
			if (!string.IsNullOrEmpty(text))
			{
				string[] array = text.Split(new char[]
				{
					'\n'
				});
				for (int i = 0; i < array.Length; i++)
				{
					Match match = Regex.Match(array[i], qqdebwev.pgnfnahx("", 61761));
					if (match.Success)
					{
						string text2 = qqdebwek.CleanValue(match.Groups[1].Value);
						string text3 = qqdebwek.CleanValue(match.Groups[2].Value);
						if (!string.IsNullOrEmpty(text2) && !string.IsNullOrEmpty(text3))
						{
							// The first occurrence of a key wins. The first repeated key stops
							// parsing entirely, so when the output lists several records, only the
							// leading one is kept.
							if (values.ContainsKey(text2))
							{
								break;
							}
							values[text2] = text3;
						}
					}
				}
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Each field stays null until its property's first read. After that, the same dictionary is
	/// reused for the object's lifetime.
	/// </summary>
	private Dictionary<string, string> commandValues;

	private Dictionary<string, object> xmlSections;

	private Dictionary<string, object> firstQueryValues;

	private Dictionary<string, object> secondQueryValues;

	private Dictionary<string, object> thirdQueryValues;

	private Dictionary<string, object> fourthQueryValues;
}
