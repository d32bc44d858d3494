/*
 * Adapts a System.ComponentModel.LicenseContext to the library's ILicenseContext. License keys are
 * loaded and saved through the framework's saved-key calls, and services come from the wrapped
 * context first. An optional fallback context supplies any service the wrapped context lacks. When
 * a fallback is set, it also supplies Settings in place of the adapter's own.
 */
using System;
using System.ComponentModel;

namespace Torsavex.Licensing
{
	internal sealed class ComponentLicenseContextAdapter : ILicenseContext, ILicenseServiceProvider
	{
		public ComponentLicenseContextAdapter(System.ComponentModel.LicenseContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			this.context = context;
			this.settings = new ContextSettings();
		}

		public string ContextName
		{
			get
			{
				// Only Designtime maps to "Design"; every other usage mode reports "Runtime".
				if (this.context.UsageMode != LicenseUsageMode.Designtime)
				{
					return "Runtime";
				}

				return "Design";
			}
		}

		public ILicenseContext FallbackContext
		{
			get { return this.fallbackContext; }

			set { this.fallbackContext = value; }
		}

		public ContextSettings Settings
		{
			get
			{
				if (this.fallbackContext != null)
				{
					return this.fallbackContext.Settings;
				}
				return this.settings;
			}

			// The setter always writes the local settings, which the getter ignores while a
			// fallback context is set.
			set { this.settings = value; }
		}

		public object GetService(Type type)
		{
			object obj = this.context.GetService(type);
			if (obj != null)
			{
				return obj;
			}

			ILicenseContext fallbackContext = this.FallbackContext;
			if (fallbackContext != null)
			{
				return fallbackContext.GetService(type);
			}
			return null;
		}

		public string LoadLicenseKey(Type type)
		{
			return this.context.GetSavedLicenseKey(type, null);
		}

		public void SaveLicenseKey(Type type, string key)
		{
			this.context.SetSavedLicenseKey(type, key);
		}

		private ILicenseContext fallbackContext;
		private readonly System.ComponentModel.LicenseContext context;

		private ContextSettings settings;
	}
}
