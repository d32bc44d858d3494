/// <summary>
/// Base holder for a type's settable name and an optional element type descriptor, both stored
/// exactly as assigned.
/// </summary>
internal class TypeName
{
	public TypeName(string a)
	{
		this._name = a;
	}

	public virtual string Name
	{
		get
		{
			return this._name;
		}
		set
		{
			this._name = value;
		}
	}

	public TypeDescriptor ElementType
	{
		get
		{
			return this._elementType;
		}
		set
		{
			this._elementType = value;
		}
	}

	private string _name;

	private TypeDescriptor _elementType;
}
