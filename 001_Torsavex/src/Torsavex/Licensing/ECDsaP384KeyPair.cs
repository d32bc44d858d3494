/*
 * Holds a fixed ECDSA key pair on a curve looked up by a pooled name. The constructor copies the
 * named definition's curve, generator G, order N and cofactor H into the domain parameters and
 * parses the private scalar. The property getters go through VirtualMachine.Execute with this
 * instance and no arguments.
 */
namespace Torsavex.Licensing
{
    internal sealed class ECDsaP384KeyPair : IKeyPair
    {
        private byte[] privateKey;
        private EcCurve curve;
        private EcDomainParameters parameters;
        private string name = StringPool.Get(43930);
        
        public ECDsaKeySize KeySize
        {
            get
            {
                return (ECDsaKeySize)VirtualMachine.Execute(5397508, null, this, null);
            }
        }
        
        public byte[] PrivateKey
        {
            get
            {
                return (byte[])VirtualMachine.Execute(5396243, null, this, null);
            }
        }
        
        public EcCurve Curve
        {
            get
            {
                return (EcCurve)VirtualMachine.Execute(5391332, null, this, null);
            }
        }
        
        public EcDomainParameters Parameters
        {
            get
            {
                return (EcDomainParameters)VirtualMachine.Execute(5390761, null, this, null);
            }
        }
        
        public string Name
        {
            get
            {
                return (string)VirtualMachine.Execute(5390474, null, this, null);
            }
        }
        
        public ECDsaP384KeyPair()
        {

            // The definition supplies every curve constant, so none are parsed here.
            var definition = NamedCurves.GetByName(StringPool.Get(44326));

            parameters = new EcDomainParameters(definition.Curve, definition.G, definition.N, definition.H);
                
            // The same curve object the parameters were built from, keeping Curve and Parameters
            // consistent.
            curve = definition.Curve;

            // Parsed with BigNumber's default radix, since no radix argument is given.
            privateKey =  BigNumbers.ToUnsignedByteArray(new BigNumber(StringPool.Get(44237)));
            
            return;
        }
    }
}
