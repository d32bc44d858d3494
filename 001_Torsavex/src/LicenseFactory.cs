/*
 * Creates restrictions, features, fields and signature providers by name through
 * VirtualMachine.Invoke. Every method is virtual, and ValidationTracker overrides the four
 * named-creation methods.
 */
using Torsavex.Licensing;

internal class LicenseFactory : ILicenseFactory, ISignatureProviderFactory, IRestrictionFactory
{
    public virtual Restriction CreateRestriction(string name)
    {
        var args = new object[]{ name };
        return (Restriction)VirtualMachine.Invoke(3267587, null, this, args);
    }
    public virtual Feature CreateFeature(string name)
    {
        var args = new object[]{ name };
        return (Feature)VirtualMachine.Invoke(3268808, null, this, args);
    }
    public virtual Field CreateField(string name)
    {
        var args = new object[]{ name };
        return (Field)VirtualMachine.Invoke(3258027, null, this, args);
    }
    public virtual ISignatureProvider CreateSignatureProvider(string name)
    {
        var args = new object[]{ name };
        return (ISignatureProvider)VirtualMachine.Invoke(3246128, null, this, args);
    }
    /// <summary>
    /// Both custom hooks return null for any name unless a subclass overrides them.
    /// </summary>
    public virtual Restriction CreateCustomRestriction(string name)
    {
        return null;
    }
    public virtual ISignatureProvider CreateCustomSignatureProvider(string name)
    {
        return null;
    }
}
