/*
 * Runs WMI queries and flattens their results. QueryProperties joins selected properties of each
 * returned object into one string per object. QueryObjects lazily yields each object's non-null
 * properties as a dictionary. Both methods dispose the searcher and the result collection when
 * they finish.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Text;

namespace Torsavex.Licensing.Internal
{
	internal static class WmiHelper
	{
		public static string[] QueryProperties(string query, params string[] propertyNames)
		{
			if (query == null)
			{
				throw new ArgumentNullException(yujlvgfv.wlwbpyjg(string.Empty, 59254));
			}
			if (propertyNames == null)
			{
				throw new ArgumentNullException(yujlvgfv.wlwbpyjg(string.Empty, 57985));
			}

			List<string> values = new List<string>();

			using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(query))
			using (ManagementObjectCollection results = searcher.Get())
			{
				foreach (ManagementObject item in results)
				{
					// A ManagementException drops only the current object's line, and later
					// objects are still read.
					try
					{
						StringBuilder builder = new StringBuilder();

						for (int i = 0; i < propertyNames.Length; i++)
						{
							object value = item.GetPropertyValue(propertyNames[i]);
							if (value == null)
							{
								continue;
							}

							string text = value.ToString();
							if (text.Length <= 0)
							{
								continue;
							}

							// The separator depends on i > 0, not on the builder being non-empty.
							// For example, if A is null and B is "x", the line is the separator
							// followed by "x".
							if (i > 0)
							{
								builder.Append(yujlvgfv.wlwbpyjg(string.Empty, 60203));
							}
							builder.Append(text);
						}

						string line = builder.ToString();
						// Objects whose requested properties are all null or empty add no entry.
						if (!string.IsNullOrEmpty(line))
						{
							values.Add(line);
						}
					}
					catch (ManagementException)
					{
					}
				}
			}

			return values.ToArray();
		}

		public static IEnumerable<Dictionary<string, object>> QueryObjects(string query)
		{
			if (query == null)
			{
				throw new ArgumentNullException(yujlvgfv.wlwbpyjg(string.Empty, 60956));
			}

			// This is an iterator, so the query runs only when enumeration starts. The searcher
			// stays open until enumeration ends or is disposed.
			using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(query))
			using (ManagementObjectCollection results = searcher.Get())
			{
				foreach (ManagementObject item in results)
				{
					Dictionary<string, object> properties = new Dictionary<string, object>();

					try
					{
						foreach (PropertyData property in item.Properties)
						{
							object value = property.Value;
							if (value != null)
							{
								properties[property.Name] = value;
							}
						}
					}
					catch (ManagementException)
					{
					}

					// After a ManagementException, the dictionary is still yielded with the
					// properties read before the failure.
					yield return properties;
				}
			}
		}
	}
}
