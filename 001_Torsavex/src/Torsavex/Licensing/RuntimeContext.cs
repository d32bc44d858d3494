/*
 * Adapts a LicenseContext to the library's ILicenseContext and ILicenseServiceProvider interfaces.
 * The constructor stores the required context and a fresh ContextSettings. The setters write their
 * backing fields directly, while every getter and the service and license-key methods forward to
 * Interpreter.Invoke with this instance. What those members return is therefore decided by the
 * interpreter call, not by the fields alone.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Torsavex.Licensing
{
    internal sealed class RuntimeContext : ILicenseContext, ILicenseServiceProvider
    {
        private ILicenseContext _fallbackContext;
        private readonly LicenseContext _licenseContext;
        private ContextSettings _settings;

        public RuntimeContext(LicenseContext context)
        {
            // A null context is rejected at once, so _licenseContext is never null once
            // construction succeeds.
            if(context == null)
                throw new ArgumentNullException("context");
           
            _licenseContext = context;
            // Settings start as a new default instance rather than null, until the setter replaces
            // them.
            _settings = new ContextSettings();
        }

        public string ContextName
        {
            get { return (string)Interpreter.Invoke(4530639, null, this, null); }
        }

        #region ILicenseContext Members

        public ILicenseContext FallbackContext
        {
            get { return (ILicenseContext)Interpreter.Invoke(4530916, null, this, null); }
            // The setter stores the value directly without going through the interpreter.
            set { _fallbackContext = value; }
        }

        public ContextSettings Settings
        {
            get { return (ContextSettings)Interpreter.Invoke(4530821, null, this, null); }
            set { _settings = value; }
        }

        #endregion

        #region ILicenseServiceProvider Members

        public object GetService(Type serviceType)
        {
            object[] args = new object[] { serviceType };
            return Interpreter.Invoke(4531225, null, this, args);
        }
        
        #endregion

        #region ILicenseContextLoader Members

        public string LoadLicenseKey(Type type)
        {
            object[] args = new object[] { type };
            // The result is cast to string, so a non-string return would throw
            // InvalidCastException.
            return (string)Interpreter.Invoke(4531490, null, this, args);
        }

        public void SaveLicenseKey(Type type, string value)
        {
            object[] args = new object[] { type, value };
            // The type and the key are passed in that order, and any result of the call is
            // discarded.
            Interpreter.Invoke(4531782, null, this, args);
        }
        
        #endregion
    }
}
