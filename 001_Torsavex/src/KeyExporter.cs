/*
 * Holds a key object and turns it into encoded private-key bytes plus an algorithm name. ExportKey
 * hands the whole instance to Dispatcher2.Invoke, which produces the KeyHandle.
 */
using System;

internal sealed class KeyExporter : KeyExporterBase
{
    private ComparableBase key;

    public KeyExporter(ComparableBase key)
    {
        this.key = key;
    }

    public KeyHandle ExportKey()
    {
        return (KeyHandle)Dispatcher2.Invoke("\uE065", new object[] { this });
    }

    private byte[] GetEncodedKey(ComparableBase key, out string algorithmName)
    {
        ProtocolInfo info = KeyExtractor.Extract(key);
        KeyAlgorithm algorithm = info.AlgorithmIdentifier.Algorithm;

        // ECDSA identifiers get one name, and the two other accepted identifiers share a second
        // name. Any other algorithm throws, with the key's full type name appended to the message.
        if (algorithm.Equals((object)EcdsaAlgorithmId.Oid))
        {
            algorithmName = StringDecoder.Get("", 59815);
        }
        else if (algorithm.Equals((object)StaticValueBase.BaseSlot04) || algorithm.Equals((object)DsaAlgorithmId.Oid))
        {
            algorithmName = StringDecoder.Get("", 60220);
        }
        else
        {
            throw new ArgumentException(string.Concat(StringDecoder.Get("", 61446), key.GetType().FullName));
        }

        return info.PrivateKey.GetEncoded();
    }
}
