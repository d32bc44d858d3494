/// <summary>
/// Names a type and classifies it by an integer TypeKind: 0 plain, 1 generic parameter, 2 pointer,
/// 3 array and 4 by-ref, which subclasses override and the Is flags test. QualifiedName joins the
/// name and the assembly name once and caches the result, so later changes to either are not
/// reflected.
/// </summary>
internal class TypeDescriptor : TypeName
{
	public TypeDescriptor(string a) : base(a)
	{
	}

	public virtual int TypeKind
	{
		get
		{
			return 0;
		}
	}

	public bool IsPlainType
	{
		get
		{
			return this.TypeKind == 0;
		}
	}

	public bool IsArray
	{
		get
		{
			return this.TypeKind == 3;
		}
	}

	public bool IsGenericParameter
	{
		get
		{
			return this.TypeKind == 1;
		}
	}

	public bool IsByRef
	{
		get
		{
			return this.TypeKind == 4;
		}
	}

	public bool IsPointer
	{
		get
		{
			return this.TypeKind == 2;
		}
	}

	public virtual AssemblyNameHolder Assembly
	{
		get
		{
			return this._assembly;
		}
		set
		{
			this._assembly = value;
		}
	}

	public virtual string QualifiedName
	{
		get
		{
			if (this._qualifiedName == null)
			{
				this._qualifiedName = string.Concat(base.Name, ", ", this.Assembly.Name);
			}
			return this._qualifiedName;
		}
	}

	private AssemblyNameHolder _assembly;

	private string _qualifiedName;
}
