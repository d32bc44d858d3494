/*
 * Adapts a System.ComponentModel.LicenseContext to ILicenseContext and IServiceProvider. Both the
 * context name and service lookups are routed through Dispatcher2.Invoke, with this adapter as the
 * first argument.
 */
using System;
using System.ComponentModel;
using Torsavex.Licensing;

internal sealed class LicenseContextAdapter : ILicenseContext, IServiceProvider
{
    private readonly LicenseContext context;

    public LicenseContextAdapter(LicenseContext context)
    {
        this.context = context;
    }

    public string ContextName
    {
        get { return (string)Dispatcher2.Invoke("\uE09F", new object[] { this }); }
    }

    public object GetService(Type serviceType)
    {
        return Dispatcher2.Invoke("\uE0A0", new object[] { this, serviceType });
    }
}
