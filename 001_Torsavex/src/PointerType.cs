/// <summary>
/// Marks a wrapped type descriptor as a pointer. TypeKind reports 2, so TypeDescriptor.IsPointer is
/// true, and FullName and AssemblyQualifiedName append "*" to the base full name, using empty text
/// for any null part.
/// </summary>
internal sealed class PointerType : TypeWrapper
{
	public PointerType(TypeDescriptor a) : base(a)
	{
	}

	public override int TypeKind
	{
		get
		{
			return 2;
		}
	}

	public override string FullName
	{
		get
		{
			string fullName = base.FullName;
			return ((fullName != null) ? fullName : "") + "*";
		}
	}

	public override string AssemblyQualifiedName
	{
		get
		{
			string fullName = base.FullName;
			string arg = (fullName != null) ? fullName : "";
			AssemblyNameHolder assembly = ((TypeDescriptor)this).Assembly;
			string assemblyName = assembly.AssemblyName;
			return string.Concat(new string[]
			{
				arg,
				"*, ",
				(assemblyName != null) ? assemblyName : ""
			});
		}
	}
}
