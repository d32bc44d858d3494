/*
 * Answers IEnvironmentInformation queries from three sources: VirtualMachine.Invoke called with a
 * fixed id and this instance, the static ProcessInfo members, and Environment.Is64BitProcess. Each
 * VM-backed result is cast to its declared type. An unboxing cast to bool throws if the call
 * returns null or another type, while a string or LicenseCache cast lets null through.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace Torsavex.Licensing
{
	[SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Dynamically instantiated via reflection.")]
	internal sealed class EnvironmentInformation : IEnvironmentInformation
	{
		public bool IsVirtualEnvironment
		{
			get
			{
				return (bool)VirtualMachine.Invoke(4713744, null, this, null);
			}
		}

		public string VirtualEnvironment
		{
			get
			{
				return (string)VirtualMachine.Invoke(4715127, null, this, null);
			}
		}

		public bool IsSystemClockRollback
		{
			get
			{
				// Unlike the other VM-backed members here, this getter also passes its own
				// MethodBase, resolved against the runtime type.
				return (bool)VirtualMachine.Invoke(4715383, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
			}
		}

		public string ApplicationName
		{
			get
			{
				return ProcessInfo.ApplicationName;
			}
		}

		public string ProcessName
		{
			get
			{
				return ProcessInfo.ApplicationName;
			}
		}

		public int InstanceCount
		{
			get
			{
				return ProcessInfo.InstanceCount;
			}
		}

		public string ApplicationVersion
		{
			get
			{
				return ProcessInfo.ApplicationVersion;
			}
		}

		public bool Is64BitProcess
		{
			get
			{
				return Environment.Is64BitProcess;
			}
		}

		internal LicenseCache LicenseCache
		{
			get
			{
				return (LicenseCache)VirtualMachine.Invoke(4714529, null, this, null);
			}
		}

		public string GetLicenseUsageMode(ILicenseContext context)
		{
			object[] array = new object[] { context };
			// The context goes in a one-element argument array, so a null context is still passed
			// as an argument.
			return (string)VirtualMachine.Invoke(4714992, null, this, array);
		}

		public EnvironmentInformation()
		{
		}

		private LicenseCache cache;
	}
}
