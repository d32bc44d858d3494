/*
 * Builds a "SystemInformation" section from the current machine and attaches it to the report
 * given to the constructor. CreateReport fills a new child report through a fixed series of
 * collectors, each switched on by its own option flag. Each collector sends exceptions to
 * OnExceptionOccurred, so one failing collector does not stop the rest. The environment service is
 * looked up once per CreateReport call and shared with the virtual machine collector.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;

namespace Torsavex.Licensing
{
	internal sealed class SystemInformationReport : ReportBase
	{
		private EnvironmentReportOptions options;
		private IEnvironmentInformation environment;

		public SystemInformationReport(MyBootstrap report, EnvironmentReportOptions options) : base(report)
		{
			this.options = options;
		}

		public override void CreateReport()
		{
			EnvironmentReportOptions options = this.options;
			// With no options nothing is added to the parent report at all, not even an empty
			// section.
			if (options == null)
				return;
			// The as-cast leaves environment null when the service is missing or of another type;
			// CollectVirtualMachineInfo then adds nothing.
			this.environment = LicenseServices.Current.GetService(typeof(IEnvironmentInformation)) as IEnvironmentInformation;
			MyBootstrap report = new MyBootstrap();
			this.CollectUserInfo(report);
			this.CollectApplicationInfo(report);
			this.CollectVirtualMachineInfo(report);
			this.CollectLoadedAssemblies(report);
			this.CollectEnvironmentVariables(report);
			this.CollectRunningProcesses(report);
			// OnCreateReport runs after all built-in collectors, so it sees their entries before
			// the child is attached.
			this.OnCreateReport(report);
			this.Report.AddInformation("SystemInformation", report);
		}

		private void CollectApplicationInfo(MyBootstrap report)
		{
			if (!this.options.CollectApplicationInformation)
				return;
			try
			{
				new ApplicationInformationCollector(report, this.options).CreateReport();
			}
			catch (Exception ex)
			{
				this.OnExceptionOccurred(ex);
			}
		}

		private void CollectUserInfo(MyBootstrap report)
		{
			if (!this.options.CollectUserInformation)
				return;
			try
			{
				report.AddInformation("UserName", Environment.UserName);
			}
			catch (Exception ex)
			{
				this.OnExceptionOccurred(ex);
			}
		}

		private void CollectVirtualMachineInfo(MyBootstrap report)
		{
			if (!this.options.CollectVirtualMachineInformation)
				return;
			if (this.environment == null)
				return;
			try
			{
				report.AddInformation("IsVirtualEnvironment", this.environment.IsVirtualEnvironment);
				report.AddString("VirtualEnvironment", this.environment.VirtualEnvironment);
				report.AddInformation("IsSystemClockRollback", this.environment.IsSystemClockRollback);
			}
			catch (Exception ex)
			{
				this.OnExceptionOccurred(ex);
			}
		}

		private void CollectEnvironmentVariables(MyBootstrap report)
		{
			if (!this.options.CollectEnvironmentVariables)
				return;
			List<string> variableNames = this.options.EnvironmentVariables;
			try
			{
				MyBootstrap report1 = new MyBootstrap();
				IDictionaryEnumerator enumerator = Environment.GetEnvironmentVariables().GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						DictionaryEntry entry = (DictionaryEntry)enumerator.Current;
						string key = (string)entry.Key;
						// Only variables named in the options list are copied, compared without
						// regard to case.
						if (ReportHelper.ContainsName(variableNames, key, StringComparison.OrdinalIgnoreCase))
							report1.AddEntry(key, entry.Value);
					}
				}
				finally
				{
					// The enumerator is disposed only if it implements IDisposable, even when
					// MoveNext throws.
					IDisposable disposable = enumerator as IDisposable;
					if (disposable != null)
						disposable.Dispose();
				}
				// If enumeration throws, no EnvironmentVariables entry is added at all, unlike
				// assemblies and processes.
				report.AddInformation("EnvironmentVariables", report1);
			}
			catch (Exception ex)
			{
				this.OnExceptionOccurred(ex);
			}
		}

		private void CollectLoadedAssemblies(MyBootstrap report)
		{
			if (!this.options.CollectLoadedAssemblies)
				return;
			List<ReportItem> list = new List<ReportItem>();
			List<string> assemblyNames = this.options.AssemblyNames;
			try
			{
				Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
				for (int num = 0; num < assemblies.Length; num++)
				{
					Assembly assembly = assemblies[num];
					// Matching uses the assembly's full name, not its short name.
					if (ReportHelper.ContainsName(assemblyNames, assembly.FullName, StringComparison.OrdinalIgnoreCase))
						list.Add((ReportItem)ReportHelper.GetAssemblyInformation(assembly));
				}
			}
			catch (Exception ex)
			{
				this.OnExceptionOccurred(ex);
			}
			// The list is added even after an exception, holding whatever was gathered so far,
			// possibly nothing.
			report.AddInformation("LoadedAssemblies", list);
		}

		private void CollectRunningProcesses(MyBootstrap report)
		{
			if (!this.options.CollectProcessInformation)
				return;
			List<ReportItem> list = new List<ReportItem>();
			List<string> processNames = this.options.ProcessNames;
			try
			{
				Process[] processes = Process.GetProcesses();
				for (int num = 0; num < processes.Length; num++)
				{
					Process process = processes[num];
					// A per-process catch skips any process whose name or details cannot be read
					// without reporting it. The outer catch handles only failures outside this
					// inner block, such as from GetProcesses.
					try
					{
						if (ReportHelper.ContainsName(processNames, process.ProcessName, StringComparison.OrdinalIgnoreCase))
							list.Add((ReportItem)ReportHelper.GetProcessInformation(process, false));
					}
					catch
					{
					}
				}
			}
			catch (Exception ex)
			{
				this.OnExceptionOccurred(ex);
			}
			report.AddInformation("RunningProcesses", list);
		}
	}
}
