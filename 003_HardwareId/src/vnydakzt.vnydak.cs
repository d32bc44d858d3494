/*
 * Lists serial ports and TCP/IP printer ports through WMI queries run by vnydakzr.n2, with each
 * query text and property name passed through vnydalay.kaikkoud with a key first.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Runtime.ConstrainedExecution;
using System.Security.Permissions;
internal sealed class vnydakzt : vnydaktg
{
    public IEnumerable<string> serialPorts
    {
        get { return vnydakzr.n2(vnydalay.kaikkoud(@"SELECT * FROM Win32_SerialPort", 0xF204), new string[] { vnydalay.kaikkoud("", 0xF125) }); }
    }

    public IEnumerable<string> ports
    {
        get
        {            
            var items = new List<string>();
            // Each result row is a dictionary whose values are flattened into one list, with
            // string arrays added element by element; any value that is neither a string nor a
            // string array makes its cast throw.
            foreach (var dic in vnydakzr.n2(vnydalay.kaikkoud(@"SELECT * FROM Win32_TCPIPPrinterPort", 0xE0A9)))
                foreach (var value in dic.Values)
                    if (value is Array)
                        items.AddRange((string[])value);
                    else
                        items.Add((string)value);

            return items;
        }
    }
}
