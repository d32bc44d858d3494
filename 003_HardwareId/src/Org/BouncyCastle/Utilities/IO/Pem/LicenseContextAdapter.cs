using System;
using System.ComponentModel;

namespace Org.BouncyCastle.Utilities.IO.Pem
{
    /// <summary>
    /// Wraps a LicenseContext.
    /// </summary>
    internal sealed class LicenseContextAdapter : xcjfowcg, xcjfowcy
    {
        private xcjfowcg parent;
        
        private readonly LicenseContext context;

        private xcjfowce localStore;

        public LicenseContextAdapter(LicenseContext context)
        {
            if (context == null)
                throw new ArgumentNullException("context");
            this.context = context;
            localStore = new xcjfowce();
        }

        public string teycnsgl
        {
            get
            {
                return context.UsageMode == LicenseUsageMode.Designtime ? "Designtime" : "Runtime";
            }
        }

        public xcjfowcg teycnsgj
        {
            get
            {
                return parent;
            }
            set
            {
                parent = value;
            }
        }

        public xcjfowce teycnsgk
        {
            get
            {
                if (parent != null)
                    return parent.teycnsgk;
                return localStore;
            }
            set
            {
                localStore = value;
            }
        }

        public object vpuxkyng(Type type)
        {
            object obj = context.GetService(type);
            if (obj != null)
                return obj;
            xcjfowcg license = teycnsgj;
            if (license != null)
                return license.vpuxkyng(type);
            return null;
        }

        public string vpuxkyne(Type type)
        {
            return context.GetSavedLicenseKey(type, null);
        }

        public void vpuxkynf(Type type, string key)
        {
            context.SetSavedLicenseKey(type, key);
        }
    }
}
