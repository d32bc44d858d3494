/*
 * Holds a fixed ECDSA key pair whose curve is built from explicit numeric parameters rather than a
 * named-curve lookup. The constructor fills the private fields once. The property getters go
 * through VirtualMachine.Execute with this instance and no arguments, so the executed routine
 * decides what they return.
 */
namespace Torsavex.Licensing
{
    internal sealed class ECDsaP256KeyPair : IKeyPair
    {
        private byte[] privateKey;
        private EcCurve curve;
        private EcDomainParameters parameters;
        private string name = StringPool.Get(43024);
		
        public ECDsaKeySize KeySize
        {
            get
            {
                return (ECDsaKeySize)VirtualMachine.Execute(5396686, null, this, null);
            }
        }
        
        public byte[] PrivateKey
        {
            get
            {
                return (byte[])VirtualMachine.Execute(5398440, null, this, null);
            }
        }
        
        public EcCurve Curve
        {
            get
            {
                return (EcCurve)VirtualMachine.Execute(5398390, null, this, null);
            }
        }
        
        public EcDomainParameters Parameters
        {
            get
            {
                return (EcDomainParameters)VirtualMachine.Execute(5398105, null, this, null);
            }
        }
        
        public string Name
        {
            get
            {
                return (string)VirtualMachine.Execute(5397797, null, this, null);
            }
        }
        
        public ECDsaP256KeyPair()
        {
            // The private scalar is parsed from a pooled string with BigNumber's default radix,
            // then stored as an unsigned byte array.
            privateKey = BigNumbers.ToUnsignedByteArray(new BigNumber(StringPool.Get(44487)));

            // The field prime q, coefficients a and b, and order n are parsed with a pooled radix
            // argument, unlike the private key above.
            var q = new BigNumber(StringPool.Get(44291), ConstantPool.Get(10));
            var a = new BigNumber(StringPool.Get(44410), ConstantPool.Get(10));
            var b = new BigNumber(StringPool.Get(44375), ConstantPool.Get(10));
            var n = new BigNumber(StringPool.Get(44008), ConstantPool.Get(10));

            // The curve must exist before the generator below can be decoded as a point on it from
            // the hex-encoded pooled string.
            curve = new FpCurve(q, a, b);

            var g = curve.DecodePoint(Hex.Decode(StringPool.Get(44342)));

            // Built without a cofactor argument, unlike the key pairs that take definition.H from
            // a named curve.
            parameters = new EcDomainParameters(curve, g, n);
        }
    }
}
