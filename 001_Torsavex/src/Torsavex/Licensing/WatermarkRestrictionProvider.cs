/*
 * Provider of watermark settings: whether it is enabled, the watermark text, a hash code and a
 * list of restricted assembly names, each read through Interpreter.Invoke with this instance.
 * Enabled, Watermark and GetWatermarkHashCode are virtual, so subclasses can replace them. The
 * lock object and the cached fields are held per instance, and no shown code reads them directly.
 */
using System.Collections.Generic;
using System.Reflection;

namespace Torsavex.Licensing
{
    internal class WatermarkRestrictionProvider
    {
        private object _syncLock;
        private int? _cachedWatermarkHashCode;
        private List<string> _cachedRestrictedAssemblies;

        public virtual bool Enabled
        {
            get { return (bool)Interpreter.Invoke(4526367, null, this, null); }
        }

        public virtual string Watermark
        {
            get
            {
                return (string)Interpreter.Invoke(4526777, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
            }
        }

        private int InternalWatermarkHashCode
        {
            get
            {
                return (int)Interpreter.Invoke(4527335, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
            }
        }

        private List<string> InternalRestrictedAssemblies
        {
            get
            {
                return (List<string>)Interpreter.Invoke(4527706, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
            }
        }

        public WatermarkRestrictionProvider()
        {
            // The lock object is created per instance here, while both cached fields start out as
            // null.
            _syncLock = new object();
        }

        protected virtual int GetWatermarkHashCode()
        {
            return (int)Interpreter.Invoke(4528302, null, this, null);
        }

        protected int IsAssemblyInRestriction(string value)
        {
            object[] args = new object[] { value };
            // The result is unboxed to int, not bool, so callers receive a number for the assembly
            // name they pass in.
            return (int)Interpreter.Invoke(4528734, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, args);
        }
    }
}
