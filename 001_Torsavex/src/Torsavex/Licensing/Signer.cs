/*
 * Holds a key pair and its own RandomSource. It encodes, decodes and generates key material, and
 * signs and verifies a text-and-bytes pair. Every member forwards to VirtualMachine.Execute with
 * this instance.
 */
namespace Torsavex.Licensing
{
    using Torsavex.Licensing;
    
    internal sealed class Signer
    {
        private RandomSource random;
        private IKeyPair keyPair;
        
        public IKeyPair KeyPair
        {
            get
            {
                return (IKeyPair)VirtualMachine.Execute(5312541, null, this, null);
            }
        }
        
        /// <summary>
        /// Each Signer gets a new RandomSource, and keyPair is stored without a null check.
        /// </summary>
        public Signer(IKeyPair keyPair)
        {
            random = new RandomSource();
            this.keyPair = keyPair;
        }
        
        public byte[] Encode(KeyMaterial material)
        {
            var args = new object[] {material};
            return (byte[])VirtualMachine.Execute(5313990, null, this, args);
        }
        
        public KeyMaterial Decode(byte[] data)
        {
            var args = new object[] {data};
            return (KeyMaterial)VirtualMachine.Execute(5315204, null, this, args);
        }
        
        /// <summary>
        /// Takes no arguments, so its only inputs are the instance state.
        /// </summary>
        public KeyMaterial Generate()
        {
            return (KeyMaterial)VirtualMachine.Execute(5314594, null, this, null);
        }
        
        public byte[] Sign(string text, byte[] data)
        {
            var args = new object[] {text, data};
            return (byte[])VirtualMachine.Execute(5315629, null, this, args);
        }
        
        /// <summary>
        /// Takes the same text and data as Sign, plus the signature to check.
        /// </summary>
        public bool Verify(string text, byte[] data, byte[] signature)
        {
            var args = new object[] {text, data, signature};
            return (bool)VirtualMachine.Execute(5308584, null, this, args);
        }
    }
}
