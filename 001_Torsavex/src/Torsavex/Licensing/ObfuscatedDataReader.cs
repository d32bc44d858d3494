namespace Torsavex.Licensing
{
    internal sealed class ObfuscatedDataReader : kqbemoix
    {
        private kqbemokq data;

        public ObfuscatedDataReader(kqbemokq data) : base()
        {
            this.data = data;
        }

        public kqbemoiw CreateReader()
        {
            return (kqbemoiw)kqbemosj.uivysoxr(3391161, null, this, null);
        }

        private byte[] Decrypt(kqbemokq obfuscatedData, out string sourceAssemblyName)
        {
            sourceAssemblyName = null;
            // The out value travels in args[1], because the callee can replace that array slot but
            // not the local, so the value is copied back from the array after the call.
            var args = new object[] { obfuscatedData, sourceAssemblyName };
            var result = (byte[])kqbemosj.uivysoxr(3387604, null, this, args);
            sourceAssemblyName = (string)args[1];
            return result;
        }
    }
}
