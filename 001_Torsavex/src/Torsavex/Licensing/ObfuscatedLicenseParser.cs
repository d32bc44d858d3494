using System.IO;
using System.Reflection;

namespace Torsavex.Licensing
{
    internal sealed class ObfuscatedLicenseParser : kqbemoiy
    {
        /// <summary>
        /// The reader is handed straight to the base constructor; this class keeps no reference of
        /// its own.
        /// </summary>
        public ObfuscatedLicenseParser(TextReader reader) : base(reader)
        {
        }

        public object Parse()
        {
            return kqbemosj.uivysoxr(3388138, null, this, null);
        }

        private kqbemokq CreateReader(kqbemoiw source)
        {
            var args = new object[] { source };
            return (kqbemokq)kqbemosj.uivysoxr(3388718, null, this, args);
        }

        private kqbemokq ReadData(kqbemoiw source)
        {
            var args = new object[] { source };
            return (kqbemokq)kqbemosj.uivysoxr(3388442, null, this, args);
        }

        private object ReadValue(kqbemoiw source)
        {
            var args = new object[] { source };
            return kqbemosj.uivysoxr(3377696, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, args);
        }
    }
}
