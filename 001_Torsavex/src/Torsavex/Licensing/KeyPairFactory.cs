/*
 * Static entry points that get an IKeyPair from a key size, raw bytes or encoded bytes. Each
 * forwards its single argument to VirtualMachine.Execute with no instance.
 */
namespace Torsavex.Licensing
{
    internal static class KeyPairFactory
    {
        
        public static IKeyPair Create(ECDsaKeySize keySize)
        {
            var args = new object[] {keySize};
            return (IKeyPair)VirtualMachine.Execute(5395841, null, null, args);
        }
        
        /// <summary>
        /// FromBytes and FromEncoded take the same parameter type and differ only in the routine id
        /// they call.
        /// </summary>
        public static IKeyPair FromBytes(byte[] data)
        {
            var args = new object[] {data};
            return (IKeyPair)VirtualMachine.Execute(5397437, null, null, args);
        }
        
        public static IKeyPair FromEncoded(byte[] data)
        {
            var args = new object[] {data};
            return (IKeyPair)VirtualMachine.Execute(5396969, null, null, args);
        }
    }
}
