/*
 * Class-level attribute that names a type, either directly or by a type name resolved on demand,
 * and compares equal to another such attribute when both name the same type.
 */
using System;

[AttributeUsage(AttributeTargets.Class)]
internal sealed class cjfovxkr : Attribute
{
    private Type type;
    private string typeName;

    public Type dttpaibr
    {
        get
        {
            // The name is resolved with Type.GetType on every read and never cached, and a name
            // that cannot be resolved yields null.
            if (this.type == null == true)
            {
                if (this.typeName != null == true)
                {
                    return Type.GetType(this.typeName);
                }
            }

            return this.type;
        }
    }

    public override bool Equals(object obj)
    {
        cjfovxkr other = obj as cjfovxkr;
        if (other != null)
        {
            Type otherType = other.dttpaibr;
            // This check also treats two attributes whose types both resolve to null as equal.
            if (otherType == this.dttpaibr)
                return true;

            if (otherType != null)
            {
                if (otherType.Equals(this.dttpaibr) == true)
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
