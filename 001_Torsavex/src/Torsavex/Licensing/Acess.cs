/*
 * Adapts a System.ComponentModel.LicenseContext to this library's license-context interfaces by
 * passing key loading and saving through to it. It also adds a TorsavexLicenseContext subclass
 * that overrides only the context name.
 */
using System;
using System.Runtime.CompilerServices;

namespace Torsavex.Licensing
{
	internal sealed class ComponentLicenseContext : ILicenseContext, ILicenseServiceProvider
	{
		private ILicenseContext _fallbackContext;
		private readonly System.ComponentModel.LicenseContext _licenseContext;
		private ContextSettings _settings;

		/// <summary>
		/// The wrapped context is required here because LoadLicenseKey and SaveLicenseKey call it
		/// with no further null check.
		/// </summary>
		public ComponentLicenseContext(System.ComponentModel.LicenseContext licenseContext)
		{
			if (licenseContext == null)
				throw new ArgumentNullException(nameof(licenseContext));
			_licenseContext = licenseContext;
			_settings = new ContextSettings();
		}

		public string ContextName
		{
			get
			{
				// Reports the name "TorsavexLicenseContext" rather than this class's own name.
				return nameof(TorsavexLicenseContext);
			}
		}

		public ILicenseContext FallbackContext
		{
			get { return _fallbackContext; }
			set { _fallbackContext = value; }
		}

		public ContextSettings Settings
		{
			get { return _settings; }
			set { _settings = value; }
		}

		public object GetService(Type serviceType)
		{
			// Acts as its own service provider: it returns itself for any type it is an instance
			// of, such as ILicenseContext, and null otherwise.
			return serviceType != null && serviceType.IsInstanceOfType(this) ? this : null;
		}

		public string LoadLicenseKey(Type type)
		{
			// Passing null as the resource assembly leaves the lookup to the wrapped context
			// alone.
			return _licenseContext.GetSavedLicenseKey(type, null);
		}

		public void SaveLicenseKey(Type type, string key)
		{
			_licenseContext.SetSavedLicenseKey(type, key);
		}
	}

	internal sealed class DefaultLicenseContext : TorsavexLicenseContext
	{
		public override string ContextName
		{
			get
			{
				return "";
			}
		}
	}
}
