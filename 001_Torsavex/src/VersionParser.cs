using System;
using System.Globalization;

internal static class VersionParser
{
    #region Public Methods

    /// <summary>
    /// Converts string representation of a System.Version instance.
    /// </summary>
    /// <param name="versionString">String representation of version.</param>
    /// <param name="result">System.Version representation of input string.</param>
    /// <returns> true if input string may be converted, false otherwise.</returns>
    public static bool TryParseVersion(string versionString, out Version result)
    {
        result = null;

        if (string.IsNullOrEmpty(versionString))
        {
            return false;
        }

        string[] v = versionString.Split('.');
                
        if (v.Length < 2)
            return false;

        if (v.Length > 4)
            return false;
        
        if (!TryParseInt32(v[0], out int major))
            return false;

        if (!TryParseInt32(v[1], out int minor))
            return false;

        if (v.Length > 2)
        {
            if (!TryParseInt32(v[2], out int build))
                return false;

            if (v.Length > 3)
            {
                if (!TryParseInt32(v[3], out int revision))
                    return false;

                result = new Version(major, minor, build, revision);
            }

            else
                result = new Version(major, minor, build);
        }

        else
            result = new Version(major, minor);

        return true;
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Converts string representation of int.
    /// </summary>
    /// <param name="value">String representation of value.</param>
    /// <param name="result">int value converted from string value.</param>
    /// <returns>true if input string may be converted to a non-negative int, false otherwise.</returns>
    private static bool TryParseInt32(string value, out int result)
    {
        return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) && result >= 0;
    }

    #endregion
}
