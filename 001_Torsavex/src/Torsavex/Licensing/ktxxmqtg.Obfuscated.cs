/*
 * Builds a system-information section for a license report from the current user, the application,
 * the virtual environment, loaded assemblies, environment variables and running processes. Each
 * part is gated by a flag in EnvironmentReportOptions, and the parts are gathered in a fresh
 * ktxxmqty. That ktxxmqty goes through oxxmkugm and is then passed to xietlptu under
 * "SystemInformation". A failure in one part is passed to oxxmkugn, so the remaining parts still
 * run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;



namespace Torsavex.Licensing
{
internal sealed class SystemInfoCollector : ktxxmqta 
{
    /// <summary>
    /// The Add methods read this without a null check, so they depend on the guard in vpslcffs.
    /// </summary>
    private EnvironmentReportOptions options;

    /// <summary>
    /// This is resolved at each vpslcffs call, before the Add methods run. It is null when no
    /// service is registered or the service does not implement IEnvironmentInformation, because it
    /// is cast with "as".
    /// </summary>
    private IEnvironmentInformation environmentInformation;

	public SystemInfoCollector(ktxxmqty report, EnvironmentReportOptions options) : base(report)
	{
		this.options = options;
	}

	public override void vpslcffs()
	{
		EnvironmentReportOptions options = this.options;
		// With no options, nothing is collected and no "SystemInformation" entry is added.
		if (options == null)
		{
			return;
		}

		this.environmentInformation = LicenseServices.Current.GetService(typeof(IEnvironmentInformation)) as IEnvironmentInformation;

		// The parts go into this separate ktxxmqty, so they end up nested under one
		// "SystemInformation" entry rather than added directly.
		ktxxmqty systemData = new ktxxmqty();
		AddUserInformation(systemData);
		AddApplicationInformation(systemData);
		AddVirtualMachineInformation(systemData);
		AddLoadedAssemblies(systemData);
		AddEnvironmentVariables(systemData);
		AddProcesses(systemData);
		this.oxxmkugm(systemData);
		this.xietlptu.rbxpblge(@"SystemInformation", systemData);
	}

    private void AddApplicationInformation(ktxxmqty report)
    {
        if(!options.CollectApplicationInformation)
        {
            return;
        }

        try
        {
            // This part is built by ktxxmqsz, which gets the same report and options.
            var task = new ktxxmqsz(report, options);
            task.vpslcffs();
        }
        catch(Exception ex)
        {
            // The exception is passed on rather than rethrown, so later parts are still collected.
            this.oxxmkugn(ex);
        }
    }

    private void AddUserInformation(ktxxmqty report)
    {
        if(!options.CollectUserInformation)
        {
            return;
        }

        try
        {
            report.rbxpblge(@"UserName", Environment.UserName);
        }
        catch(Exception ex)
        {
            this.oxxmkugn(ex);
        }
    }

    private void AddVirtualMachineInformation(ktxxmqty report)
    {
         if(!options.CollectVirtualMachineInformation)
         {
             return;
         }
         
         // When the service was not found, this part is skipped without reporting anything.
         if(environmentInformation == null)
         {
            return;
         }

        try
        {
            report.rbxpblge(@"IsVirtualMachine", environmentInformation.IsVirtualEnvironment);
            report.rbxpblge(@"IsSystemClockRollback", environmentInformation.IsSystemClockRollback);
            // VirtualEnvironment goes through rbxpblgg, while the two flags above go through
            // rbxpblge.
            report.rbxpblgg(@"VirtualEnvironment", environmentInformation.VirtualEnvironment);
        }
        catch(Exception ex)
        {
            this.oxxmkugn(ex);
        }
    }

    private void AddEnvironmentVariables(ktxxmqty report)
    {
        if(!options.CollectEnvironmentVariables)
        {
            return;
        }

        List<string> envNames = options.EnvironmentVariables;
        try
        {
            ktxxmqty envData = new ktxxmqty();
            foreach(System.Collections.DictionaryEntry entry in Environment.GetEnvironmentVariables())
            {
                string key = (string)entry.Key;
                // A variable is kept only when ktxxmqur.yeepwudr returns true for its name against
                // the configured list, with case ignored.
                if(!ktxxmqur.yeepwudr(envNames, key, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                envData.rbxpblgc(key, entry.Value);
            }

            // The entry is added only if enumeration finishes; an exception leaves out the whole
            // set.
            report.rbxpblge(@"EnvironmentVariables", envData);
        }
        catch(Exception ex)
        {
            this.oxxmkugn(ex);
        }
    }

    private void AddLoadedAssemblies(ktxxmqty report)
    {
        if(!options.CollectLoadedAssemblies)
        {
            return;
        }

        List<ktxxmqtv> assemblies = new List<ktxxmqtv>();
        List<string> includeNames = options.AssemblyNames;
        try
        {
            Assembly[] loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();
            for(int i = 0; i < loadedAssemblies.Length; ++i)
            {
                Assembly assembly = loadedAssemblies[i];

                if(!ktxxmqur.yeepwudr(includeNames, assembly.FullName, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                assemblies.Add((ktxxmqtv)ktxxmqur.yeepwuen(assembly));
            }
        }
        catch(Exception ex)
        {
            this.oxxmkugn(ex);
        }

        // The entry is added even after a failure, holding whatever was gathered before it, or an
        // empty list.
        report.rbxpblge(@"LoadedAssemblies", assemblies);
    }
    private void AddProcesses(ktxxmqty report)
    {
        if(!options.CollectProcessInformation)
        {
            return;
        }

        List<ktxxmqtv> collectedProcesses = new List<ktxxmqtv>();
        List<string> processNames = options.ProcessNames;

        try
        {
            Process[] processes = Process.GetProcesses();
            for(int i = 0; i < processes.Length; ++i)
            {
                Process process = processes[i];
                // Reading a process name can throw, for example when the process has exited. Such
                // a process is skipped silently, and the rest are still checked.
                try
                {
                    if(ktxxmqur.yeepwudr(processNames, process.ProcessName, StringComparison.OrdinalIgnoreCase))
                    {
                        collectedProcesses.Add((ktxxmqtv)ktxxmqur.yeepwueo(process, false));
                    }
                }
                catch
                {
                    continue;
                }
            }
        }
        catch(Exception ex)
        {
            this.oxxmkugn(ex);
        }

        // As with assemblies, the list is added even when enumerating processes failed.
        report.rbxpblge(@"Processes", collectedProcesses);
    }
}
}
