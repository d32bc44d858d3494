using System;

namespace Torsavex.Licensing
{
    /// <summary>
    /// A licence context whose services are those registered with <see cref="LicenseServices"/>.
    /// </summary>
    internal abstract class TorsavexLicenseContext : ILicenseContext
    {
        private ContextSettings settings = new ContextSettings();

        public abstract string ContextName { get; }

        public ContextSettings Settings
        {
            get { return settings; }
            set { settings = value; }
        }

        public object GetService(Type serviceType)
        {
            return LicenseServices.Current.GetService(serviceType);
        }
    }
}
