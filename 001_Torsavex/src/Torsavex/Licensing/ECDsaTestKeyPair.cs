/*
 * Holds a fixed ECDSA key pair on a named curve chosen by a pooled string. The constructor sets
 * the domain parameters from the definition's curve, G, N and H, reuses that curve, and parses the
 * private scalar. The property getters forward to VirtualMachine.Execute with this instance and no
 * arguments.
 */
namespace Torsavex.Licensing
{
    internal sealed class ECDsaTestKeyPair : IKeyPair
    {
        private byte[] privateKey;
        private EcCurve curve;
        private EcDomainParameters parameters;
        private string name = StringPool.Get(43850);
		
        public ECDsaKeySize KeySize
        {
            get
            {
                return (ECDsaKeySize)VirtualMachine.Execute(5393321, null, this, null);
            }
        }
        
        public byte[] PrivateKey
        {
            get
            {
                return (byte[])VirtualMachine.Execute(5393032, null, this, null);
            }
        }
        
        public EcCurve Curve
        {
            get
            {
                return (EcCurve)VirtualMachine.Execute(5387090, null, this, null);
            }
        }
        
        public EcDomainParameters Parameters
        {
            get
            {
                return (EcDomainParameters)VirtualMachine.Execute(5393000, null, this, null);
            }
        }
        
        public string Name
        {
            get
            {
                return (string)VirtualMachine.Execute(5341365, null, this, null);
            }
        }
        
        public ECDsaTestKeyPair()
        {

            // Every curve constant comes from this named definition.
            var definition = NamedCurves.GetByName(StringPool.Get(43659));

            parameters = new EcDomainParameters(definition.Curve, definition.G, definition.N, definition.H);
                
            // Reuses the definition's curve so Curve and Parameters agree.
            curve = definition.Curve;

            // Unlike the P384 and P521 pairs, the private scalar here is parsed with a pooled
            // radix argument.
            privateKey =  BigNumbers.ToUnsignedByteArray(new BigNumber(StringPool.Get(43702), ConstantPool.Get(10)));
            
            return;
        }
    }
}
