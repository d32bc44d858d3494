/*
 * Holds one xigutlua given at construction, together with its own xigutmbi instance. Over them it
 * offers key export and import, key generation, signing and verifying. Every public member packs
 * its parameters into an object array and forwards them with this instance to xigutmjg.qxuvogwr.
 * It then casts the returned object to the declared type.
 */
namespace Torsavex.Licensing
{
    internal sealed class KeyPairService
    {
        private xigutmbi random;
        private xigutlua keyPair;
        public xigutlua KeyPair =>
            (xigutlua)xigutmjg.qxuvogwr(5722999, null, this, null);
        public KeyPairService(xigutlua keyPair)
        {
            // Each service creates its own xigutmbi, so two services never share one through this
            // constructor.
            random = new xigutmbi();
            this.keyPair = keyPair;
        }
        public byte[] Export(xigutlui key)
        {
            object[] arguments = new object[] { key };
            return (byte[])
                xigutmjg.qxuvogwr(5722173, null, this, arguments);
        }
        public xigutlui Import(byte[] data)
        {
            object[] arguments = new object[] { data };
            return (xigutlui)
                xigutmjg.qxuvogwr(5719571, null, this, arguments);
        }
        public xigutlui GenerateKey() =>
            (xigutlui)xigutmjg.qxuvogwr(5723557, null, this, null);
        public byte[] Sign(string text,
            byte[] data)
        {
            object[] arguments = new object[] { text,
                data };
            return (byte[])
                xigutmjg.qxuvogwr(5724366, null, this, arguments);
        }
        public bool Verify(string text,
            byte[] data,
            byte[] signature)
        {
            object[] arguments = new object[] { text,
                data,
                signature };
            return (bool)
                xigutmjg.qxuvogwr(5725525, null, this, arguments);
        }
    }
}
