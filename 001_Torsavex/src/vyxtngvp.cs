/// <summary>
/// An alternative IEnvironmentInformation implementation with the same shape as vyxtngvk.
/// Virtualization, clock-rollback, jqvjdeoi and license-usage-mode answers come from
/// vyxtnhgc.jomalnti, name, version and instance count are read from vyxtngrt, and bitness comes
/// from System.Environment.
/// </summary>
internal sealed class vyxtngvp : Torsavex.Licensing.IEnvironmentInformation
{
	private vyxtngsb environmentDetector;

	public bool IsVirtualEnvironment
	{
		get
		{
			object[] ua = null;
			object a = vyxtnhgc.jomalnti(5588474, null, this, ua);
			return (bool)a;
		}
	}

	public string VirtualEnvironment
	{
		get
		{
			object[] ua = null;
			object a = vyxtnhgc.jomalnti(5589450, null, this, ua);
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
			object a = vyxtnhgc.jomalnti(5589193, obj, this, pjjoljeu);
			return (bool)a;
		}
	}

	/// <summary>
	/// Both name properties return vyxtngrt.kwncsmgg, so they never differ.
	/// </summary>
	public string ApplicationName => vyxtngrt.kwncsmgg;

	public string ProcessName => vyxtngrt.kwncsmgg;

	public int InstanceCount => vyxtngrt.kwncsmgi;

	public string ApplicationVersion => vyxtngrt.kwncsmgh;

	public bool Is64BitProcess => System.Environment.Is64BitProcess;

	internal vyxtngsb jqvjdeoi
	{
		get
		{
			object[] ua = null;
			object a = vyxtnhgc.jomalnti(5591033, null, this, ua);
			return (vyxtngsb)a;
		}
	}

	public string GetLicenseUsageMode(Torsavex.Licensing.ILicenseContext context)
	{
		// A one-element array carries the context as the sole argument; a null context is
		// forwarded without a check.
		object[] array = new object[1] { context };
		object[] ua = array;
		object a = vyxtnhgc.jomalnti(5590859, null, this, ua);
		return (string)a;
	}
}
