/// <summary>
/// Reports runtime environment facts for IEnvironmentInformation. The virtual-environment,
/// clock-rollback, lylgrclv and license-usage-mode members forward to vyxtnhgc.jomalnti. The
/// application name, process name, version and instance count read static members of vyxtngrt, and
/// the bitness comes from System.Environment.
/// </summary>
internal sealed class vyxtngvk : Torsavex.Licensing.IEnvironmentInformation
{
	private vyxtngsb environmentDetector;

	public bool IsVirtualEnvironment
	{
		get
		{
			object[] ua = null;
			object a = vyxtnhgc.jomalnti(5482743, null, this, ua);
			return (bool)a;
		}
	}

	public string VirtualEnvironment
	{
		get
		{
			object[] ua = null;
			object a = vyxtnhgc.jomalnti(5484098, null, this, ua);
			return (string)a;
		}
	}

	public bool IsSystemClockRollback
	{
		get
		{
			System.Reflection.MethodInfo method = System.Reflection.MethodBase.GetCurrentMethod() as System.Reflection.MethodInfo;
			System.Type declaringType = method.DeclaringType;
			System.RuntimeTypeHandle typeHandle = declaringType.TypeHandle;
			object obj = System.Reflection.MethodBase.GetMethodFromHandle(method.MethodHandle, typeHandle);
			object[] pjjoljeu = null;
			object a = vyxtnhgc.jomalnti(5483853, obj, this, pjjoljeu);
			return (bool)a;
		}
	}

	/// <summary>
	/// ApplicationName and ProcessName read the same vyxtngrt member, so they always return equal
	/// values.
	/// </summary>
	public string ApplicationName => vyxtngrt.kwncsmgg;

	public string ProcessName => vyxtngrt.kwncsmgg;

	public int InstanceCount => vyxtngrt.kwncsmgi;

	public string ApplicationVersion => vyxtngrt.kwncsmgh;

	public bool Is64BitProcess => System.Environment.Is64BitProcess;

	internal vyxtngsb lylgrclv
	{
		get
		{
			object[] ua = null;
			object a = vyxtnhgc.jomalnti(5483632, null, this, ua);
			return (vyxtngsb)a;
		}
	}

	public string GetLicenseUsageMode(Torsavex.Licensing.ILicenseContext context)
	{
		// The context is boxed into a one-element array as the only argument; a null context is
		// passed along as a null element, not rejected here.
		object[] array = new object[1] { context };
		object[] ua = array;
		object a = vyxtnhgc.jomalnti(5477314, null, this, ua);
		return (string)a;
	}
}
