/*
 * Base for restriction factories. Subclasses implement BuildRestriction, while the overridable
 * CreateRestriction routes the type string through Dispatcher2.Invoke.
 */
using Torsavex.Licensing;

internal abstract class RestrictionFactoryBase : IRestrictionFactory
{
    public abstract Restriction BuildRestriction(string type);

    public virtual Restriction CreateRestriction(string type)
    {
        return (Restriction)Dispatcher2.Invoke("\uE0A5", new object[] { this, type });
    }

    protected RestrictionFactoryBase()
    {
    }
}
