/*
 * Implements ILicenseContext and IServiceProvider by forwarding each member, with the instance as
 * first argument, to Dispatcher2.Invoke under its own key.
 */
using System;
using Torsavex.Licensing;

internal sealed class LicenseContextWrapper : ILicenseContext, IServiceProvider
{
    private ILicenseContext _parentContext;

    public string ContextName
    {
        get
        {
            return (string)Dispatcher2.Invoke("\uE151", new object[] { this });
        }
    }

    public ILicenseContext ParentContext
    {
        get
        {
            return (ILicenseContext)Dispatcher2.Invoke("\uE152", new object[] { this });
        }

        set
        {
            Dispatcher2.Invoke("\uE153", new object[] { this, value });
        }
    }

    public LicenseContextWrapper()
    {
    }

    public object GetService(Type serviceType)
    {
        // The result is returned uncast, so callers receive whatever object comes back, null
        // included.
        return Dispatcher2.Invoke("\uE154", new object[] { this, serviceType });
    }
}
