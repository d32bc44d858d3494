/*
 * Implements IEnvironmentInformation partly by direct reads. ApplicationName, ProcessName,
 * InstanceCount and ApplicationVersion read static members of lmsfggzb, and Is64BitProcess reads
 * Environment. The rest, including State and GetLicenseUsageMode, are forwarded to
 * lmsfghnk.obehuwzq with this as the target.
 */
using System;
using System.Reflection;
using Torsavex.Licensing;

internal sealed class lmsfghcx : IEnvironmentInformation
{
	private lmsfggzj state;

	public bool IsVirtualEnvironment => (bool)lmsfghnk.obehuwzq(3767191, null, this, null);

	public string VirtualEnvironment => (string)lmsfghnk.obehuwzq(3766413, null, this, null);

	public bool IsSystemClockRollback => (bool)lmsfghnk.obehuwzq(3766666, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);

	public string ApplicationName => lmsfggzb.hyiededf;

	/// <summary>
	/// This reads the same member as ApplicationName, so the two properties always match.
	/// </summary>
	public string ProcessName => lmsfggzb.hyiededf;

	public int InstanceCount => lmsfggzb.hyiededh;

	public string ApplicationVersion => lmsfggzb.hyiededg;

	public bool Is64BitProcess => Environment.Is64BitProcess;

	internal lmsfggzj State => (lmsfggzj)lmsfghnk.obehuwzq(3768059, null, this, null);

	public string GetLicenseUsageMode(ILicenseContext context)
	{
		return (string)lmsfghnk.obehuwzq(3768074, null, this, new object[1] { context });
	}
}
