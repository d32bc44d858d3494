/*
 * Builds one environment section from EnvironmentReportOptions: application data through yujlvftp,
 * virtual machine flags, matching loaded assemblies, matching environment variables and matching
 * processes, each behind its own option flag. A section's failure is caught and stored with
 * vgveysdu, and the errors are attached after all sections have run. The section's entries are
 * then sorted and the section is stored in the report.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using Torsavex.Licensing;

internal sealed class yujlvftt : yujlvftq
{
    /// <summary>
    /// A null value turns off the whole section; yucethck returns before anything is added.
    /// </summary>
    private EnvironmentReportOptions options;
    private IEnvironmentInformation environmentInformation;

    public yujlvftt(yujlvfva report, EnvironmentReportOptions options) : base(report)
    {
        this.options = options;
    }

    public override void yucethck()
    {
        if (options == null)
        {
            return;
        }
        // Looked up again on each run; a null result only skips the virtual machine part.
        environmentInformation = LicenseServices.Current.GetService(typeof(IEnvironmentInformation)) as IEnvironmentInformation;
        yujlvfva environment = new yujlvfva();
        AddApplicationInformation(environment);
        AddVirtualMachineInformation(environment);
        AddLoadedAssemblies(environment);
        AddEnvironmentVariables(environment);
        AddProcesses(environment);
        // This must follow every Add call so that errors from all sections are included.
        vgveysdt(environment);
        // Entries whose value is not a yujlvfux come first, by name; yujlvfux entries follow, with
        // a wlwsxmrz one before a jbjbvjgn one, else by name. For example, a plain entry "Z" sorts
        // before any yujlvfux entry "A".
        environment.wlwsxmrx.Sort((x, y) =>
        {
            yujlvfux first = x.xdfmncnu as yujlvfux;
            yujlvfux second = y.xdfmncnu as yujlvfux;
            if (first == null && second == null)
            {
                return string.Compare(x.xdfmncnt, y.xdfmncnt);
            }
            if (first == null)
            {
                return -1;
            }
            if (second == null)
            {
                return 1;
            }
            if (first.wlwsxmrz && second.jbjbvjgn)
            {
                return -1;
            }
            if (first.jbjbvjgn && second.wlwsxmrz)
            {
                return 1;
            }
            return string.Compare(x.xdfmncnt, y.xdfmncnt);
        });
        lrlebnkp.iakkdeee(yujlvgfv.wlwbpyjg("", 0xEE57), environment);
    }

    private void AddApplicationInformation(yujlvfva target)
    {
        if (!options.CollectApplicationInformation)
        {
            return;
        }
        try
        {
            new yujlvftp(target, options).yucethck();
        }
        catch (Exception exception)
        {
            vgveysdu(exception);
        }
    }

    private void AddVirtualMachineInformation(yujlvfva target)
    {
        if (!options.CollectVirtualMachineInformation)
        {
            return;
        }
        if (environmentInformation == null)
        {
            return;
        }
        try
        {
            target.iakkdeee(yujlvgfv.wlwbpyjg("", 0xF29C), environmentInformation.IsVirtualEnvironment);
            target.iakkdeeg(yujlvgfv.wlwbpyjg("", 0xF08D), environmentInformation.VirtualEnvironment);
            target.iakkdeee(yujlvgfv.wlwbpyjg("", 0xF03D), environmentInformation.IsSystemClockRollback);
        }
        catch (Exception ex)
        {
            vgveysdu(ex);
        }
    }

    private void AddEnvironmentVariables(yujlvfva target)
    {
        if (!options.CollectEnvironmentVariables)
        {
            return;
        }
        List<string> environmentVariables = options.EnvironmentVariables;
        try
        {
            yujlvfva variables = new yujlvfva();
            IDictionaryEnumerator enumerator = Environment.GetEnvironmentVariables().GetEnumerator();
            // The enumerator need not be IDisposable; the as cast then gives null, and using does
            // nothing with null.
            using (enumerator as IDisposable)
            {
                while (enumerator.MoveNext())
                {
                    DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator.Current;
                    string text = (string)dictionaryEntry.Key;
                    // Matching is done by yujlvfvi.pvusfnit against the configured names, ignoring
                    // case.
                    if (yujlvfvi.pvusfnit(environmentVariables, text, StringComparison.OrdinalIgnoreCase))
                    {
                        variables.iakkdeec(text, dictionaryEntry.Value);
                    }
                }
            }
            // Stored only when enumeration finishes; if it throws, any variables collected so far
            // are lost.
            target.iakkdeee(yujlvgfv.wlwbpyjg("", 0xF573), variables);
        }
        catch (Exception exception)
        {
            vgveysdu(exception);
        }
    }

    private void AddLoadedAssemblies(yujlvfva target)
    {
        if (!options.CollectLoadedAssemblies)
        {
            return;
        }
        yujlvfuz assemblyList = new yujlvfuz();
        List<string> assemblyNames = options.AssemblyNames;
        try
        {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            for (int i = 0; i < assemblies.Length; i++)
            {
                Assembly assembly = assemblies[i];
                if (yujlvfvi.pvusfnit(assemblyNames, assembly.FullName, StringComparison.OrdinalIgnoreCase))
                {
                    assemblyList.Add(yujlvfvi.pvusfnjq(assembly));
                }
            }
        }
        catch (Exception ex)
        {
            vgveysdu(ex);
        }
        // Stored even after an exception, holding the assemblies matched before the failure.
        target.iakkdeee(yujlvgfv.wlwbpyjg("", 0xE5B4), assemblyList);
    }

    private void AddProcesses(yujlvfva target)
    {
        if (!options.CollectProcessInformation)
        {
            return;
        }
        yujlvfuz processList = new yujlvfuz();
        List<string> processNames = options.ProcessNames;
        try
        {
            Process[] processes = Process.GetProcesses();
            for (int i = 0; i < processes.Length; i++)
            {
                Process process = processes[i];
                // A process whose name or details cannot be read is skipped without an error
                // entry; the outer catch only records a failure of GetProcesses itself.
                try
                {
                    if (yujlvfvi.pvusfnit(processNames, process.ProcessName, StringComparison.OrdinalIgnoreCase))
                    {
                        processList.Add(yujlvfvi.pvusfnjr(process, false));
                    }
                }
                catch
                {
                }
            }
        }
        catch (Exception ex)
        {
            vgveysdu(ex);
        }
        // As with assemblies, the list is stored even when empty or partly filled.
        target.iakkdeee(yujlvgfv.wlwbpyjg("", 0xE27D), processList);
    }
}
