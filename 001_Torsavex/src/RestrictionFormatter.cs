/*
 * Format returns the text of a newly created StringWriter, which is an empty string.
 */
using System;
using System.IO;

using Torsavex.Licensing;

internal static class RestrictionFormatter
{
    public static String Format(Restriction restriction, IEnvironmentInformation environment)
    {
        StringWriter writer = new StringWriter();
        return writer.ToString();
    }
}
