/*
 * Wraps elliptic-curve signing keys: three curve classes each load a named SEC curve from the
 * BouncyCastle registry and expose its curve, domain parameters, a fixed numeric Id and an
 * identifier byte string. EcdsaKey holds the public and private keys as encoded strings and hands
 * signing and verification to an EcdsaEngine bound to one curve. Loading a public key, from XML or
 * binary, rebuilds that engine for the curve detected from the decoded key bytes, so the public
 * key read last decides the curve. Only the public part is persisted, and PEM export decodes the
 * stored strings back into BouncyCastle key parameters.
 */
using Org.BouncyCastle.Asn1.Sec;
using Org.BouncyCastle.Asn1.X9;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Math.EC;
using Org.BouncyCastle.Utilities;
using Org.BouncyCastle.Utilities.IO.Pem;
using System;
using System.IO;
using System.Xml;

internal sealed class EcdsaCurve256 : IEcdsaCurve {
    private byte[] identifier;
    private ECCurve curve;
    private ECDomainParameters domainParameters;
    private string name;
    /// <summary>
    /// Id is fixed per class and is the value that EcdsaKey's KeySize switches on.
    /// </summary>
    public int Id {
        get => 2;
    }
    public byte[] Identifier {
        get => identifier;
    }
    public ECCurve Curve {
        get => curve;
    }
    public ECDomainParameters DomainParameters {
        get => domainParameters;
    }
    public string Name {
        get => name;
    }
    /// <summary>
    /// Everything is built once here. The identifier is the minimal unsigned big-endian encoding of
    /// the parsed number, with no sign byte. The domain parameters copy the curve, base point G,
    /// order N and cofactor H from the registry entry, so Curve and DomainParameters.Curve are the
    /// same object.
    /// </summary>
    public EcdsaCurve256() {
        identifier = BigIntegers.AsUnsignedByteArray(new BigInteger(StringTable.Get("", 63043)));
        name = StringTable.Get("", 59759);
        X9ECParameters parameters = SecNamedCurves.GetByName(StringTable.Get("", 62846));
        curve = parameters.Curve;
        domainParameters = new ECDomainParameters(parameters.Curve, parameters.G, parameters.N, parameters.H);
    }
}
internal sealed class EcdsaCurve384 : IEcdsaCurve {
    private byte[] identifier;
    private ECCurve curve;
    private ECDomainParameters domainParameters;
    private string name;
    public int Id {
        get => 3;
    }
    public byte[] Identifier {
        get => identifier;
    }
    public ECCurve Curve {
        get => curve;
    }
    public ECDomainParameters DomainParameters {
        get => domainParameters;
    }
    public string Name {
        get => name;
    }
    public EcdsaCurve384() {
        // Here the identifier text is parsed in radix 16.
        identifier = BigIntegers.AsUnsignedByteArray(new BigInteger(StringTable.Get("", 58585), 16));
        name = StringTable.Get("", 60315);
        X9ECParameters parameters = SecNamedCurves.GetByName(StringTable.Get("", 63148));
        curve = parameters.Curve;
        domainParameters = new ECDomainParameters(parameters.Curve, parameters.G, parameters.N, parameters.H);
    }
}
internal sealed class EcdsaCurve521 : IEcdsaCurve {
    private byte[] identifier;
    private ECCurve curve;
    private ECDomainParameters domainParameters;
    private string name;
    public int Id {
        get => 4;
    }
    public byte[] Identifier {
        get => identifier;
    }
    public ECCurve Curve {
        get => curve;
    }
    public ECDomainParameters DomainParameters {
        get => domainParameters;
    }
    public string Name {
        get => name;
    }
    public EcdsaCurve521() {
        identifier = BigIntegers.AsUnsignedByteArray(new BigInteger(StringTable.Get("", 59533), 16));
        name = StringTable.Get("", 62846);
        X9ECParameters parameters = SecNamedCurves.GetByName(StringTable.Get("", 61666));
        curve = parameters.Curve;
        domainParameters = new ECDomainParameters(parameters.Curve, parameters.G, parameters.N, parameters.H);
    }
}
internal sealed class EcdsaKey : ISignatureProvider, ISerializableKey, IPemExportable, IKeySizeInfo {
    private string publicKey;
    private string privateKey;
    private EcdsaEngine engine;
    /// <summary>
    /// When false, Write stores no public key: an empty string in binary form and nothing at all in
    /// XML.
    /// </summary>
    private bool saveKey;
    public string PublicKey {
        get => publicKey;
    }
    public string PrivateKey {
        get => privateKey;
    }
    public bool SaveKey {
        get => saveKey;
        set {
            saveKey = value;
        }
    }
    public bool IsInitialized {
        get => engine != null;
    }
    /// <summary>
    /// Maps the engine's curve Id to a bit size. It returns 0 when there is no engine and -1 for an
    /// Id outside 0 to 4. For example, an engine on EcdsaCurve384 has Id 3 and reports 384.
    /// </summary>
    int IKeySizeInfo.KeySize {
        get {
            if (engine == null) {
                return 0;
            }
            switch (engine.Curve.Id) {
                case 0:
                    return 112;
                case 1:
                    return 192;
                case 2:
                    return 256;
                case 3:
                    return 384;
                case 4:
                    return 521;
            }
            return -1;
        }
    }
    public bool HasPublicKey {
        get => !string.IsNullOrEmpty(PublicKey);
    }
    public bool HasPrivateKey {
        get => !string.IsNullOrEmpty(PrivateKey);
    }
    internal EcdsaEngine Engine {
        get => engine;
    }
    /// <summary>
    /// The default key uses curve Id 0, which KeySize reports as 112 bits.
    /// </summary>
    public EcdsaKey() : this(0) {
    }
    public EcdsaKey(int curveId) {
        engine = new EcdsaEngine(EcdsaCurves.FromId(curveId));
        SaveKey = true;
    }
    public string Name {
        get => StringTable.Get("", 61824);
    }
    /// <summary>
    /// The engine receives the private key still in its encoded string form, together with the raw
    /// data.
    /// </summary>
    public byte[] Sign(byte[] data) {
        string key = PrivateKey;
        if (string.IsNullOrEmpty(key)) {
            throw new InvalidOperationException(StringTable.Get("", 62834));
        }
        return engine.Sign(key, data);
    }
    public bool Verify(byte[] data, byte[] signature) {
        string key = PublicKey;
        if (string.IsNullOrEmpty(key)) {
            throw new InvalidOperationException(StringTable.Get("", 62343));
        }
        return engine.Verify(key, data, signature);
    }
    /// <summary>
    /// Dispatches on the reader's runtime type; any other object is ignored without error.
    /// </summary>
    void ISerializableKey.Read(object reader) {
        if (reader is XmlReader) {
            ReadXml((XmlReader)reader);
        } else if (reader is BinaryReader) {
            ReadBinary((BinaryReader)reader);
        }
    }
    /// <summary>
    /// Reads one length-prefixed string. An empty string, as written when SaveKey is false, leaves
    /// the current key and engine unchanged.
    /// </summary>
    private void ReadBinary(BinaryReader reader) {
        string key = reader.ReadString();
        if (key.Length > 0) {
            SetPublicKey(key);
        }
    }
    /// <summary>
    /// Scans to the end of the reader. A public-key element replaces the engine through
    /// SetPublicKey, while a private-key element only stores its text, so the curve comes from the
    /// public key or the constructor. If an element appears twice, the later value wins.
    /// </summary>
    private void ReadXml(XmlReader reader) {
        while (reader.Read()) {
            if (reader.NodeType == XmlNodeType.Element) {
                if (reader.Name == StringTable.Get("", 58924)) {
                    // This Read moves from the start tag onto its text content before the content
                    // is read.
                    if (reader.Read()) {
                        string key = reader.ReadContentAsString();
                        SetPublicKey(key);
                    }
                } else if (reader.Name == StringTable.Get("", 62556)) {
                    if (reader.Read()) {
                        privateKey = reader.ReadContentAsString();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Dispatches on the writer's runtime type; any other object gets nothing written.
    /// </summary>
    void ISerializableKey.Write(object writer) {
        if (writer is XmlWriter) {
            WriteXml((XmlWriter)writer);
        } else if (writer is BinaryWriter) {
            WriteBinary((BinaryWriter)writer);
        }
    }
    /// <summary>
    /// A null public key becomes empty, so a string is written in both branches and ReadBinary has
    /// one to read.
    /// </summary>
    private void WriteBinary(BinaryWriter writer) {
        string key = PublicKey;
        if (key == null) {
            key = string.Empty;
        }
        if (SaveKey) {
            writer.Write(key);
        } else {
            writer.Write(string.Empty);
        }
    }
    /// <summary>
    /// Only a non-empty public key is written; the private key is not serialized by either writer.
    /// </summary>
    private void WriteXml(XmlWriter writer) {
        if (SaveKey) {
            string key = PublicKey;
            if (!TextHelper.IsEmpty(key)) {
                writer.WriteElementString(StringTable.Get("", 59670), key);
            }
        }
    }
    public void ExportPem(Stream stream, bool publicKeyOnly) {
        if (stream == null) {
            throw new ArgumentNullException(StringTable.Get("", 58756));
        }
        // Disposing the StreamWriter flushes the PEM text and also closes the caller's stream.
        StreamWriter streamWriter = new StreamWriter(stream);
        try {
            WritePem(streamWriter, publicKeyOnly);
        } finally {
            if (streamWriter != null) {
                streamWriter.Dispose();
            }
        }
    }
    private void WritePem(TextWriter textWriter, bool publicKeyOnly) {
        PemWriter pemWriter = new PemWriter(textWriter);
        if (publicKeyOnly) {
            EnsurePublicKey();
            KeyEncoder encoder = new KeyEncoder();
            IEcdsaCurve curve = Engine.Curve;
            // The stored string is decoded to bytes and read as an encoded point on the engine's
            // curve, then paired with that curve's domain parameters. DecodePoint throws if the
            // bytes do not form a point on this curve.
            ECPublicKeyParameters publicParameters = new ECPublicKeyParameters(curve.Curve.DecodePoint(encoder.Decode(PublicKey)), curve.DomainParameters);
            pemWriter.WriteObject(new PemKeyGenerator(publicParameters));
            return;
        }
        EnsurePrivateKey();
        KeyEncoder privateEncoder = new KeyEncoder();
        IEcdsaCurve privateCurve = Engine.Curve;
        // The decoded private bytes become the scalar as a BigInteger and are combined with the
        // engine curve's domain parameters.
        ECPrivateKeyParameters privateParameters = new ECPrivateKeyParameters(new BigInteger(privateEncoder.Decode(PrivateKey)), privateCurve.DomainParameters);
        pemWriter.WriteObject(new PemKeyGenerator(privateParameters));
    }
    /// <summary>
    /// Detects the curve from the decoded key bytes and builds a new engine before the string is
    /// stored. A key that fails to decode or to match a curve therefore leaves both publicKey and
    /// the engine unchanged.
    /// </summary>
    private void SetPublicKey(string key) {
        KeyEncoder encoder = new KeyEncoder();
        engine = new EcdsaEngine(EcdsaCurves.FromPublicKey(encoder.Decode(key)));
        publicKey = key;
    }
    private void EnsurePublicKey() {
        if (string.IsNullOrEmpty(PublicKey)) {
            throw new InvalidOperationException(StringTable.Get("", 58946));
        }
    }
    private void EnsurePrivateKey() {
        if (string.IsNullOrEmpty(PrivateKey)) {
            throw new InvalidOperationException(StringTable.Get("", 59259));
        }
    }
}
