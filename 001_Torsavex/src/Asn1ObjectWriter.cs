/*
 * Writes an object through the Asn1Writer base, choosing by its runtime type. Null goes to
 * jndqvvbruopigxvsdkypuocqevsodg. A Base64Codec writes itself through
 * yydofuwfsiaelemievueuspjqadohf. Any other type raises IOException.
 */
using System;
using System.IO;

internal sealed class Asn1ObjectWriter : Asn1Writer
{
    [Obsolete("Use version taking an Asn1Encodable arg instead")]
    public override void WriteObject(object obj)
    {
        if (obj == null)
        {
            jndqvvbruopigxvsdkypuocqevsodg();
            return;
        }
        if (obj is Base64Codec)
        {
            ((Base64Codec) obj).yydofuwfsiaelemievueuspjqadohf(this);
            return;
        }
        // A LicenseCertificate is not written itself; the Base64Codec returned by its GetNode is
        // written in its place.
        if (obj is LicenseCertificate)
        {
            ((LicenseCertificate) obj).GetNode().yydofuwfsiaelemievueuspjqadohf(this);
            return;
        }
        throw new IOException(StringTable3.vvusejtqmppefersdtgyqcnabixwep(25194));
    }
}
