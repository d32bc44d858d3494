/*
 * Gathers facts about the machine into DataNode trees. Each collector wraps a target node, and its
 * Collect method writes values into that target under keys fetched from EncodedStrings. The drive
 * and display collectors write straight to the target. The environment collector builds a separate
 * node from steps that the options switch on or off, turns each failed step into an exception
 * node, sorts the entries and attaches the result to the target. Errors are kept per collector
 * instance, so AddErrors only sees what AddError recorded before it runs.
 */
using System;
using System.Collections.Generic;

namespace Torsavex.Licensing;

internal abstract class NodeDataCollector : DataCollector
{
	private DataNode target;

	/// <summary>
	/// Exception nodes recorded by AddError, written out only by AddErrors.
	/// </summary>
	private readonly List<DataNode> errors;

	public List<DataNode> Errors => errors;

	public DataNode Target => target;

	public NodeDataCollector(DataNode node)
	{
		target = node;
		errors = new List<DataNode>();
	}

	public abstract void Collect();

	/// <summary>
	/// When no error was recorded, the node gets no entry for errors at all rather than an empty
	/// list.
	/// </summary>
	protected void AddErrors(DataNode node)
	{
		if (Errors.Count != 0)
		{
			node.SetValue(EncodedStrings.Get("", 63089), Errors);
		}
	}

	/// <summary>
	/// Any exception thrown while building the exception node is swallowed, so recording an error
	/// cannot itself make a collection step fail.
	/// </summary>
	protected void AddError(Exception exception)
	{
		try
		{
			Errors.Add(ReportUtilities.CreateExceptionNode(exception, false, true));
		}
		catch (Exception)
		{
		}
	}
}
internal sealed class DriveDataCollector : NodeDataCollector
{
	public DriveDataCollector(DataNode node)
		: base(node)
	{
	}

	public override void Collect()
	{
		System.IO.DriveInfo[] array = System.IO.DriveInfo.GetDrives();
		List<DataNode> list = new List<DataNode>();
		System.IO.DriveInfo[] array2 = array;
		// Each drive has its own try block, so a drive that throws is left out of the list and the
		// remaining drives are still reported.
		for (int i = 0; i < array2.Length; i++)
		{
			System.IO.DriveInfo driveInfo = array2[i];
			try
			{
				DataNode driveNode = new DataNode();
				driveNode.SetValue(EncodedStrings.Get("", 62444), driveInfo.Name);
				driveNode.SetValue(EncodedStrings.Get("", 58627), driveInfo.DriveType.ToString());
				driveNode.SetValue(EncodedStrings.Get("", 62864), driveInfo.IsReady);
				// Label, format and sizes are read only from ready drives, because DriveInfo
				// throws for these properties on drives that are not ready, such as an empty
				// removable drive.
				if (driveInfo.IsReady)
				{
					driveNode.SetValue(EncodedStrings.Get("", 61882), driveInfo.VolumeLabel);
					driveNode.SetValue(EncodedStrings.Get("", 62822), driveInfo.DriveFormat);
					driveNode.SetValue(EncodedStrings.Get("", 58063), driveInfo.AvailableFreeSpace);
					driveNode.SetValue(EncodedStrings.Get("", 61544), driveInfo.TotalFreeSpace);
					driveNode.SetValue(EncodedStrings.Get("", 58303), driveInfo.TotalSize);
				}
				list.Add(driveNode);
			}
			catch (Exception)
			{
			}
		}
		// The key is set even when the list is empty; an exception from GetDrives, which sits
		// outside any try block, leaves the target untouched and reaches the caller.
		Target.SetNodes(EncodedStrings.Get("", 59979), list);
	}
}
internal sealed class DisplayDataCollector : NodeDataCollector
{
	public DisplayDataCollector(DataNode node)
		: base(node)
	{
	}

	public override void Collect()
	{
		// If no ISystemInformation service is registered, the target is left unchanged.
		if (!(LicenseServices.Current.GetService(typeof(ISystemInformation)) is ISystemInformation systemInformation))
		{
			return;
		}
		Target.SetValue(EncodedStrings.Get("", 60989), systemInformation.DisplayProperties);
	}
}
internal sealed class EnvironmentDataCollector : NodeDataCollector
{
	private EnvironmentReportOptions options;

	private IEnvironmentInformation environmentInformation;

	public EnvironmentDataCollector(DataNode node, EnvironmentReportOptions reportOptions)
		: base(node)
	{
		options = reportOptions;
	}

	public override void Collect()
	{
		// Null options means the target gets no environment entry at all.
		if (options == null)
		{
			return;
		}
		// This may be null; only the virtual machine step depends on it, and that step skips
		// itself in that case.
		environmentInformation = LicenseServices.Current.GetService(typeof(IEnvironmentInformation)) as IEnvironmentInformation;
		DataNode environmentNode = new DataNode();
		CollectApplicationInformation(environmentNode);
		CollectVirtualMachineInformation(environmentNode);
		CollectLoadedAssemblies(environmentNode);
		CollectEnvironmentVariables(environmentNode);
		CollectProcessInformation(environmentNode);
		// This runs after all five steps so that their failures are included in the error list.
		AddErrors(environmentNode);
		// Entries whose value is not a DataValue sort first by name, and among DataValues a node
		// comes before an array. For example, a node entry named "b" sorts before an array entry
		// named "a". All other pairs are ordered by name with string.Compare.
		environmentNode.Entries.Sort(delegate(DataEntry first, DataEntry second)
		{
			DataValue firstValue = first.Value as DataValue;
			DataValue secondValue = second.Value as DataValue;
			if (firstValue == null && secondValue == null)
			{
				return string.Compare(first.Name, second.Name);
			}
			if (firstValue == null)
			{
				return -1;
			}
			if (secondValue == null)
			{
				return 1;
			}
			if (firstValue.IsNode && secondValue.IsArray)
			{
				return -1;
			}
			if (firstValue.IsArray && secondValue.IsNode)
			{
				return 1;
			}
			return string.Compare(first.Name, second.Name);
		});
		Target.SetValue(EncodedStrings.Get("", 59706), environmentNode);
	}

	private void CollectApplicationInformation(DataNode node)
	{
		if (!options.CollectApplicationInformation)
		{
			return;
		}
		try
		{
			new ApplicationDataCollector(node, options).Collect();
		}
		catch (Exception exception)
		{
			AddError(exception);
		}
	}

	private void CollectVirtualMachineInformation(DataNode node)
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
			node.SetValue(EncodedStrings.Get("", 61442), environmentInformation.IsVirtualEnvironment);
			node.SetObject(EncodedStrings.Get("", 61356), environmentInformation.VirtualEnvironment);
			node.SetValue(EncodedStrings.Get("", 59571), environmentInformation.IsSystemClockRollback);
		}
		catch (Exception exception)
		{
			AddError(exception);
		}
	}

	private void CollectEnvironmentVariables(DataNode node)
	{
		if (!options.CollectEnvironmentVariables)
		{
			return;
		}
		List<string> environmentVariables = options.EnvironmentVariables;
		try
		{
			DataNode variablesNode = new DataNode();
			System.Collections.IDictionaryEnumerator enumerator = Environment.GetEnvironmentVariables().GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					System.Collections.DictionaryEntry dictionaryEntry = (System.Collections.DictionaryEntry)enumerator.Current;
					string text = (string)dictionaryEntry.Key;
					// Only variables whose names ContainsName finds in the option list are copied,
					// compared without regard to case.
					if (ReportUtilities.ContainsName(environmentVariables, text, StringComparison.OrdinalIgnoreCase))
					{
						variablesNode.Add(text, dictionaryEntry.Value);
					}
				}
			}
			finally
			{
				if (enumerator is IDisposable disposable)
				{
					disposable.Dispose();
				}
			}
			// The variables node is attached only if enumeration finishes; on failure this key is
			// absent and the error is recorded.
			node.SetValue(EncodedStrings.Get("", 63381), variablesNode);
		}
		catch (Exception exception)
		{
			AddError(exception);
		}
	}

	private void CollectLoadedAssemblies(DataNode node)
	{
		if (!options.CollectLoadedAssemblies)
		{
			return;
		}
		DataArray assembliesArray = new DataArray();
		List<string> assemblyNames = options.AssemblyNames;
		try
		{
			System.Reflection.Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			for (int i = 0; i < assemblies.Length; i++)
			{
				System.Reflection.Assembly assembly = assemblies[i];
				if (ReportUtilities.ContainsName(assemblyNames, assembly.FullName, StringComparison.OrdinalIgnoreCase))
				{
					assembliesArray.Add(ReportUtilities.CreateAssemblyNode(assembly));
				}
			}
		}
		catch (Exception exception)
		{
			AddError(exception);
		}
		// Unlike environment variables, the array is attached even after a failure, keeping
		// whatever assemblies were added before the exception.
		node.SetValue(EncodedStrings.Get("", 57579), assembliesArray);
	}

	private void CollectProcessInformation(DataNode node)
	{
		if (!options.CollectProcessInformation)
		{
			return;
		}
		DataArray processesArray = new DataArray();
		List<string> processNames = options.ProcessNames;
		try
		{
			System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcesses();
			for (int i = 0; i < processes.Length; i++)
			{
				System.Diagnostics.Process process = processes[i];
				// Each process has its own try block. A process that exits or refuses access while
				// its name is read is skipped silently and not recorded as an error.
				try
				{
					if (ReportUtilities.ContainsName(processNames, process.ProcessName, StringComparison.OrdinalIgnoreCase))
					{
						processesArray.Add(ReportUtilities.CreateProcessNode(process, false));
					}
				}
				catch
				{
				}
			}
		}
		catch (Exception exception)
		{
			AddError(exception);
		}
		// As with assemblies, the array is attached even if GetProcesses throws, in which case it
		// is empty.
		node.SetValue(EncodedStrings.Get("", 59318), processesArray);
	}
}
