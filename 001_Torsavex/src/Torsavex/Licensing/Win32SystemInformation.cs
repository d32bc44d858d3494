/*
 * Builds a Windows machine identifier from the binary DigitalProductId registry value under the
 * local machine's Windows NT CurrentVersion key.
 */
using System;

namespace Torsavex.Licensing
{
    sealed class Win32SystemInformation : SystemInformation
    {
        public Win32SystemInformation()
        {            
        }

        protected override string RetrieveMachineId()
        {
            using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
            {
                // Returns null when the key or a binary value is absent; otherwise the bytes are
                // Base64-encoded behind a WIN: prefix.
                if (key == null)
                    return null;
                var id = key.GetValue("DigitalProductId") as byte[];
                if (id != null)
                    return "WIN:" + System.Convert.ToBase64String(id);
                return null;
            }
        }
    }
}
