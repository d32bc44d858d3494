/*
 * Class attribute naming a service type, either directly or by name; ServiceType resolves the name
 * with Type.GetType on every read and gives null when no such type is found.
 */
using System;

[AttributeUsage(AttributeTargets.Class)]
internal sealed class ServiceTypeAttribute : Attribute
{
	private Type type;

	private string typeName;

	public Type ServiceType
	{
		get
		{
			if (type == (Type)null && typeName != null)
			{
				return Type.GetType(typeName);
			}
			return type;
		}
	}

	public override bool Equals(object obj)
	{
		if (obj is ServiceTypeAttribute other)
		{
			Type otherType = other.ServiceType;
			// True when both sides are null or refer to the same Type.
			if (otherType == ServiceType)
			{
				return true;
			}
			if (otherType != (Type)null && otherType.Equals(ServiceType))
			{
				return true;
			}
		}
		return false;
	}

	public override int GetHashCode()
	{
		return base.GetHashCode();
	}
}
