/*
 * Turns a LicenseResult2 into a LicenseReadResult that pairs a name with raw bytes.
 * ReadLicenseData branches on IsSigned. Signed results are loaded as a document, the header's
 * algorithm picks a name prefix, and the payload octets become the data. Unsigned results get a
 * fixed name and are read in full through ReaderFactory.
 */
using System;

internal sealed class LicenseDataReader : LicenseReaderBase
{
    private LicenseResult2 result;

    public LicenseDataReader(LicenseResult2 result)
    {
        this.result = result;
    }

    public LicenseReadResult ReadLicenseData()
    {
        string name;
        byte[] data;

        if (result.IsSigned)
        {
            string algorithmName;
            // ReadDocumentData also sets algorithmName, which is joined with a fixed string-table
            // suffix to form the name.
            data = ReadDocumentData(result, out algorithmName);
            name = algorithmName + StringTable3.GetString(9161);
        }
        else
        {
            name = StringTable3.GetString(9178);
            data = ReaderFactory.Create(result).ReadAll();
        }

        return new LicenseReadResult(name, data);
    }

    private byte[] ReadDocumentData(LicenseResult2 source, out string algorithmName)
    {
        LicenseDocument2 document = LicenseDocumentLoader.Load(source);
        AlgorithmIdentifier algorithm = document.Header.Algorithm;

        // Only three algorithm identifiers are accepted, and the two in the second branch share
        // one name. Any other identifier throws ArgumentException naming the source's runtime
        // type.
        if (algorithm.Equals(RsaAlgorithmId.Identifier))
        {
            algorithmName = StringTable3.GetString(9169);
        }
        else if (algorithm.Equals(MessageCatalog.Message04) || algorithm.Equals(StringTable.Text07))
        {
            algorithmName = StringTable3.GetString(9005);
        }
        else
        {
            throw new ArgumentException(StringTable3.GetString(9000) + source.GetType().FullName);
        }

        return document.Payload.GetOctets();
    }
}
