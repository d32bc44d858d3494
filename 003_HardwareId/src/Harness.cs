using System;
using System.Reflection;

internal static class Harness
{
    private static string _productName;
    private static string _productVersion;
    private static string _copyright;

    public static string ProductName
    {
        get
        {
            if (_productName == null)
            {
                object[] attrs = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                // A missing attribute returns an empty string without caching it, so each later
                // call repeats the reflection lookup.
                if (attrs.Length == 0)
                    return string.Empty;

                _productName = ((AssemblyTitleAttribute)attrs[0]).Title;
                return _productName;
            }

            return _productName;
        }
    }
    
    public static string ProductVersion
    {
        get
        {
            if (_productVersion == null)
            {
                object[] attrs = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);
                // As with the title, a missing file version attribute is not cached.
                if (attrs.Length == 0)
                    return string.Empty;

                _productVersion = ((AssemblyFileVersionAttribute)attrs[0]).Version;
                return _productVersion;
            }

            return _productVersion;
        }
    }

    public static string Copyright
    {
        get
        {
            if (_copyright == null)
            {
                object[] attrs = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                if (attrs.Length == 0)
                    return string.Empty;

                _copyright = ((AssemblyCopyrightAttribute)attrs[0]).Copyright;
                return _copyright;
            }

            return _copyright;
        }
    }

    public static void DisplayHeader()
    {
        Output.WriteLine(string.Format("{0} version {1}", ProductName, ProductVersion));
        // Replaces the © sign with the ASCII text "(C)".
        Output.WriteLine(Copyright.Replace("©", "(C)"));
        // Separates the header from the output that follows.
        Output.WriteLine(string.Empty);
    }
}
