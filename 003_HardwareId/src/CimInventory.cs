using System;
using System.Collections.Generic;
using System.Management;

#nullable enable

/// <summary>
/// Management Objects Kernel (ROOT\CIMV2)
/// </summary>
internal sealed class CimInventory : IInventory
{
    /// <summary>
    /// Windows provided Videocontroller names. May return empty results on System.UnauthorizedAccessException
    /// </summary>
    public IEnumerable<string> VideoControllers
    {
        get
        {
            return CimUtils.QueryWmiData("SELECT Name FROM Win32_VideoController", "Name");
        }
    }

    /// <summary>
    /// Product Data, May return empty results on System.UnauthorizedAccessException
    /// </summary>
    public IEnumerable<string> HardDisks
    {
        get
        {
            var tempHardDisks = new List<string>();

            var tempData = CimUtils.QueryWmi("SELECT * FROM Win32_DiskDrive");

            foreach (var dictValue in tempData)
            {
                foreach (var dictValues in dictValue.Values)
                {
                    if (dictValues is Array arrayValues)
                    {
                        foreach (var arrayValue in arrayValues)
                        {
                            tempHardDisks.Add(arrayValue?.ToString() ?? string.Empty);
                        }
                    }
                    else
                    {
                        tempHardDisks.Add(dictValues.ToString() ?? string.Empty);
                    }
                }
            }

            return tempHardDisks;
        }
    }
}
