/*
 * Holds a fixed ECDSA key pair on a curve looked up by a pooled name. The constructor reads the
 * definition's curve, G, N and H into the locals p, q, d and e, builds the domain parameters from
 * them, keeps p as the curve, and parses the private scalar. The property getters forward to
 * VirtualMachine.Execute with this instance and no arguments.
 */
namespace Torsavex.Licensing
{
    internal sealed class NamedCurveKeyPair : IKeyPair
    {
        private byte[] privateKey;
        private EcCurve curve;
        private EcDomainParameters parameters;
        private string name = StringPool.Get(42695);
        
        public ECDsaKeySize KeySize
        {
            get
            {
                return (ECDsaKeySize)VirtualMachine.Execute(5370463, null, this, null);
            }
        }
        
        public byte[] PrivateKey
        {
            get
            {
                return (byte[])VirtualMachine.Execute(5371885, null, this, null);
            }
        }
        
        public EcCurve Curve
        {
            get
            {
                return (EcCurve)VirtualMachine.Execute(5371594, null, this, null);
            }
        }
        
        public EcDomainParameters Parameters
        {
            get
            {
                return (EcDomainParameters)VirtualMachine.Execute(5371286, null, this, null);
            }
        }
        
        public string Name
        {
            get
            {
                return (string)VirtualMachine.Execute(5371259, null, this, null);
            }
        }
        
        public NamedCurveKeyPair()
        {
            // All curve constants come from this lookup rather than from parsed strings.
            var definition = NamedCurves.GetByName(StringPool.Get(42804));

            var p = definition.Curve;
            var q = definition.G;
            var d = definition.N;
            var e = definition.H;
            
            // The arguments stay in the definition's order: curve, generator, order, cofactor.
            parameters = new EcDomainParameters(p, q, d, e);
                
            // The same object used in the parameters, so Curve and Parameters match.
            curve = p;
		
            // Parsed with a pooled radix argument and stored as an unsigned byte array.
            privateKey =  BigNumbers.ToUnsignedByteArray(new BigNumber(StringPool.Get(43395), ConstantPool.Get(10)));
            
            return;
        }
    }
}
