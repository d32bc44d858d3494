/*
 * Holds a fixed ECDSA key pair on a curve found by a pooled name. The constructor builds domain
 * parameters from the definition's curve, G, N and H, keeps the same curve, and parses a pooled
 * private scalar. The getters forward to VirtualMachine.Execute with this instance and no
 * arguments.
 */
namespace Torsavex.Licensing
{
    internal sealed class ECDsaP521KeyPair : IKeyPair
    {
        private byte[] privateKey;
        private EcCurve curve;
        private EcDomainParameters parameters;
        private string name = StringPool.Get(44441);
		
        public ECDsaKeySize KeySize
        {
            get
            {
                return (ECDsaKeySize)VirtualMachine.Execute(5390417, null, this, null);
            }
        }
        
        public byte[] PrivateKey
        {
            get
            {
                return (byte[])VirtualMachine.Execute(5392185, null, this, null);
            }
        }
        
        public EcCurve Curve
        {
            get
            {
                return (EcCurve)VirtualMachine.Execute(5391899, null, this, null);
            }
        }
        
        public EcDomainParameters Parameters
        {
            get
            {
                return (EcDomainParameters)VirtualMachine.Execute(5391841, null, this, null);
            }
        }
        
        public string Name
        {
            get
            {
                return (string)VirtualMachine.Execute(5391565, null, this, null);
            }
        }
        
        public ECDsaP521KeyPair()
        {

            // No curve constants are parsed locally; all of them come from this lookup.
            var definition = NamedCurves.GetByName(StringPool.Get(43536));

            parameters = new EcDomainParameters(definition.Curve, definition.G, definition.N, definition.H);
                
            // Shares the curve object with parameters, so both members describe the same curve.
            curve = definition.Curve;

            // No radix argument, so BigNumber's default parsing applies.
            privateKey = BigNumbers.ToUnsignedByteArray(new BigNumber(StringPool.Get(43260)));
            
            return;
        }
    }
}
