/*
 * Adds memory figures to lilkfkvm: two totals from the ISystemInformation service, then sums of
 * four memory counters over every process that Process.GetProcesses returns. When that service is
 * not registered, nothing is added, including the per-process sums.
 */
using System.Diagnostics;
using Torsavex.Licensing;

internal sealed class kqvrbsww : kqvrbswq
{
    public kqvrbsww(kqvrbsyj parentObject) : base(parentObject)
    {
    }

    public override void xqawqfky()
    {
        Torsavex.Licensing.ISystemInformation systemInfo = LicenseServices.Current.GetService(typeof(Torsavex.Licensing.ISystemInformation)) as Torsavex.Licensing.ISystemInformation;

        if (systemInfo == null)
            return;

        lilkfkvm.eitduwdg(kqvrbtji.mlcgwrkg("\xE8A8\xE890\xE8A7\xE8B8\xE8B7\xE8AE\xE8BC\xE8BD\xE898\xE8A1\xE8B2\xE893\xE8B7\xE8A8\xE88B\xE893\xE8B7\xE890\xE8B8\xE8B7\xE8A8", 61539), systemInfo.TotalPhysicalMemory);
        lilkfkvm.eitduwdg(kqvrbtji.mlcgwrkg("", 60603), systemInfo.CurrentMemoryUsage);

        {
            // The sums start at zero, so if no process can be read, each of the four keys is still
            // written with 0.
            long workingSet = 0, privateMemory = 0, pagedMemory = 0, pagedSystemMemory = 0;

            Process[] processes = Process.GetProcesses();

            for (int i = 0; i < processes.Length; i++)
            {
                Process process = processes[i];

                // Reading counters can throw for processes that have exited or cannot be opened,
                // and the empty catch then skips to the next process. Counters already added for
                // that process before the throw stay in the sums.
                try
                {
                    workingSet += process.WorkingSet64;
                    privateMemory += process.PrivateMemorySize64;
                    pagedMemory += process.PagedMemorySize64;
                    pagedSystemMemory += process.PagedSystemMemorySize64;
                }
                catch
                {
                }
            }

            lilkfkvm.eitduwdg(kqvrbtji.mlcgwrkg("\xE8A8\xE890\xE8A7\xE8B8\xE8B7\xE8AE\xE8BC\xE8BD\xE898\xE8AD\xE8BA\xE8B1\xE893\xE8B2\xE8B8\xE8B3\xE8B8\xE893", 62764), workingSet);
            lilkfkvm.eitduwdg(kqvrbtji.mlcgwrkg("", 58335), privateMemory);
            lilkfkvm.eitduwdg(kqvrbtji.mlcgwrkg("\xE8B7\xE8B8\xE8AE\xE8B9\xE8A6\xE8A8\xE898\xE88F\xE898\xE893\xE8A3\xE893\xE8A1\xE89E\xE893\xE8A9", 61300), pagedMemory);
            lilkfkvm.eitduwdg(kqvrbtji.mlcgwrkg("\xE8B7\xE8B8\xE8AE\xE8B9\xE8A6\xE8A8\xE898\xE89B\xE89E\xE89E\xE8B2\xE8AE\xE88C\xE89B\xE893", 59442), pagedSystemMemory);
        }
    }
}
