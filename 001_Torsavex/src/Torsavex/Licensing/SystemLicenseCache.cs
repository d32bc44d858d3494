/*
 * A LicenseCache whose key hash comes from VirtualMachine.Invoke, given the override's MethodBase
 * and this instance. The result is unboxed to int, so a null or non-int result throws.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace Torsavex.Licensing
{
	internal sealed class SystemLicenseCache : LicenseCache
	{
		[SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "Not all system platforms support accessing WMI.")]
		protected override int LicenseKeyHash()
		{
			return (int)VirtualMachine.Invoke(4674736, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
		}

		public SystemLicenseCache()
		{
		}
	}
}
