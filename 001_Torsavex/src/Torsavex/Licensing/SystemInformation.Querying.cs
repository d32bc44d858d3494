/*
 * Normalizes a raw WMI key or value: null or empty gives an empty string, otherwise surrounding
 * whitespace, quotes and brackets are stripped.
 */
using System;

namespace Torsavex.Licensing
{
    partial class SystemInformation
    {
        private static string Trim(string value)
        {
			if (String.IsNullOrEmpty(value))
			{
				return String.Empty;
			}

            return value.Trim().TrimStart("\"<(".ToCharArray()).TrimEnd("\">)".ToCharArray());
        }
    }
}
