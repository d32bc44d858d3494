// Stand-in for WMI (System.Management), which this Linux machine lacks. Get() runs the WQL
// "SELECT ... FROM <class> [WHERE ...]" against the facts this machine exposes (MachineFacts).
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Management
{
	public class ManagementObjectSearcher : IDisposable
	{
		private static readonly Regex Wql = new Regex(
			@"^\s*SELECT\s+(?<props>.+?)\s+FROM\s+(?<class>\w+)(\s+WHERE\s+(?<where>.+))?\s*$",
			RegexOptions.IgnoreCase | RegexOptions.Singleline);

		public ManagementObjectSearcher(ObjectQuery query)
		{
			Query = query;
		}

		public ManagementObjectSearcher(string queryString) : this(new ObjectQuery(queryString))
		{
		}

		public ObjectQuery Query { get; }

		public ManagementObjectCollection Get()
		{
			var match = Wql.Match(Query.QueryString ?? string.Empty);
			if (!match.Success)
				throw new ManagementException("Invalid query");
			var where = match.Groups["where"].Success ? match.Groups["where"].Value : null;
			var selected = match.Groups["props"].Value.Trim() == "*" ? null
				: match.Groups["props"].Value.Split(',').Select(p => p.Trim()).ToList();
			var items = MachineFacts.Instances(match.Groups["class"].Value)
				.Where(instance => where == null || WqlCondition.Matches(where, instance))
				.Select(instance => selected == null ? instance
					: selected.ToDictionary(p => p, p => instance.TryGetValue(p, out var value) ? value : null, StringComparer.OrdinalIgnoreCase))
				.Select(instance => (ManagementBaseObject)new ManagementObject(instance))
				.ToList();
			return new ManagementObjectCollection(items);
		}

		public void Dispose()
		{
		}
	}

	public class ManagementException : SystemException
	{
		public ManagementException(string message) : base(message)
		{
		}
	}

	// Evaluates a WQL WHERE clause: comparisons "is [not] NULL", "like", "=", "<>" joined by and/or, with parentheses.
	internal static class WqlCondition
	{
		private static readonly Regex Token = new Regex(
			@"\s*(\(|\)|""[^""]*""|'[^']*'|<>|!=|=|[^\s()=<>!]+)", RegexOptions.Compiled);

		public static bool Matches(string clause, IDictionary<string, object> instance)
		{
			var tokens = Token.Matches(clause).Select(m => m.Groups[1].Value).ToList();
			var position = 0;
			var result = Or(tokens, ref position, instance);
			if (position != tokens.Count)
				throw new ManagementException("Invalid query");
			return result;
		}

		private static bool Or(List<string> t, ref int p, IDictionary<string, object> i)
		{
			var value = And(t, ref p, i);
			while (p < t.Count && t[p].Equals("or", StringComparison.OrdinalIgnoreCase))
			{
				p++;
				value |= And(t, ref p, i);
			}
			return value;
		}

		private static bool And(List<string> t, ref int p, IDictionary<string, object> i)
		{
			var value = Term(t, ref p, i);
			while (p < t.Count && t[p].Equals("and", StringComparison.OrdinalIgnoreCase))
			{
				p++;
				value &= Term(t, ref p, i);
			}
			return value;
		}

		private static bool Term(List<string> t, ref int p, IDictionary<string, object> i)
		{
			if (p >= t.Count)
				throw new ManagementException("Invalid query");
			if (t[p] == "(")
			{
				p++;
				var inner = Or(t, ref p, i);
				if (p >= t.Count || t[p++] != ")")
					throw new ManagementException("Invalid query");
				return inner;
			}
			if (t[p].Equals("not", StringComparison.OrdinalIgnoreCase))
			{
				p++;
				return !Term(t, ref p, i);
			}
			if (p + 2 > t.Count)
				throw new ManagementException("Invalid query");
			i.TryGetValue(t[p++], out var actual);
			var op = t[p++].ToLowerInvariant();
			if (op == "is")
			{
				var negate = t[p].Equals("not", StringComparison.OrdinalIgnoreCase);
				if (negate)
					p++;
				p++; // NULL
				return (actual == null) != negate;
			}
			var expected = t[p++].Trim('"', '\'');
			var text = actual == null ? null : Convert.ToString(actual, Globalization.CultureInfo.InvariantCulture);
			switch (op)
			{
				case "like":
					return text != null && Regex.IsMatch(text,
						"^" + Regex.Escape(expected).Replace("%", ".*").Replace("_", ".") + "$", RegexOptions.IgnoreCase);
				case "=":
					return string.Equals(text, expected, StringComparison.OrdinalIgnoreCase);
				case "<>":
				case "!=":
					return !string.Equals(text, expected, StringComparison.OrdinalIgnoreCase);
				default:
					throw new ManagementException("Invalid query");
			}
		}
	}
}
