/*
 * Reads one license record from a text reader and turns it into a license object, choosing the
 * parser by the token's text. ReadLicense takes a token from the base reader: text ending in a
 * given suffix goes to signed parsing, two exact texts go to built or blob parsing, and anything
 * else throws an IOException. Signed parsing cuts the format name off the text, gathers the
 * token's nodes into a key/value map and base64-decodes the data into a document. It then builds a
 * license, a token or a pair of both, depending on the format.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

internal sealed class LicenseDeserializer : LicenseReaderBase2
{
    public LicenseDeserializer(TextReader reader)
        : base(reader)
    {
    }

    public object ReadLicense()
    {
        // A null token means there is nothing left to read, so null is returned instead of
        // throwing.
        LicenseReadResult token = ReadToken();
        if (token == null)
        {
            return null;
        }
        // The suffix test runs before the exact-match tests, so any text ending with the suffix is
        // parsed as signed.
        if (token.Text.EndsWith(StringTable3.GetString(8964)))
        {
            return ReadSignedLicense(token);
        }
        string text = token.Text;
        if (text == StringTable3.GetString(8984))
        {
            return ReadBuiltLicense(token);
        }
        if (text == StringTable3.GetString(9071))
        {
            return ReadBlobLicense(token);
        }
        throw new IOException(StringTable3.GetString(9086) + token.Text);
    }

    private LicenseResult2 ReadBlobLicense(LicenseReadResult token)
    {
        // Only the first two parts of the decoded blob reach the LicenseInfo.
        LicenseBlob2 blob = LicenseBlob2.Parse(Base64Codec.Decode(token.Data));
        return new LicenseInfo(false, blob.Part1, blob.Part2);
    }

    private LicenseResult2 ReadBuiltLicense(LicenseReadResult token)
    {
        return LicenseResultBuilder.FromData(token.Data);
    }

    private object ReadSignedLicense(LicenseReadResult token)
    {
        // The format name is the token text with a suffix's length cut off the end, then trimmed;
        // an empty result selects the branch that returns a token alone.
        string format = token.Text.Substring(0, token.Text.Length - StringTable3.GetString(9032).Length).Trim();
        byte[] data = token.Data;
        IDictionary properties = new Dictionary<object, object>();
        // A duplicate key overwrites the earlier value.
        foreach (LicenseNode node in token.Nodes)
        {
            properties[node.Key] = node.Value;
        }
        // The non-generic IDictionary indexer returns null for a missing key, so a record without
        // this node passes the check.
        if ((string)properties[StringTable3.GetString(9052)] == StringTable3.GetString(9042))
        {
            throw new NotSupportedException(StringTable3.GetString(15526));
        }
        try
        {
            LicenseResult2 license;
            LicenseResult2 licenseToken;
            LicenseDocument document = (LicenseDocument)Base64Codec.Decode(data);
            if (format == StringTable3.GetString(15502))
            {
                // Any document whose format version is not 9 is rejected.
                if (document.FormatVersion != 9)
                {
                    throw new InvalidOperationException(StringTable3.GetString(15497));
                }
                LicenseEnvelope envelope = new LicenseEnvelope(document);
                license = new LicenseInfo(false, envelope.Part1, envelope.Part2);
                licenseToken = new LicenseToken(envelope.Part1, envelope.Part2, envelope.Part3, envelope.Part4, envelope.Part5, envelope.Part6, envelope.Part7, envelope.Part8);
            }
            else if (format == StringTable3.GetString(15498))
            {
                LicenseHeaderReader reader = new LicenseHeaderReader(document);
                LicenseKeyInfo keyInfo = new LicenseKeyInfo(StringTable.Text07, (LicenseCertificate)reader.ReadCertificate());
                licenseToken = LicenseResultFactory.Create(new LicenseDocument2(keyInfo, reader.ReadBody()));
                LicenseSignature signature = reader.ReadSignature();
                // Without a signature, the license is converted from the token itself rather than
                // built from a verify request.
                if (signature != null)
                {
                    license = LicenseResultBuilder.FromRequest(new LicenseVerifyRequest(keyInfo, signature.GetData()));
                }
                else
                {
                    license = LicenseResultConverter.Convert((LicenseTokenValue)(object)licenseToken);
                }
            }
            else if (format != null && format.Length == 0)
            {
                return LicenseResultFactory.Create(LicenseDocument2.FromDocument(document));
            }
            else
            {
                throw new ArgumentException(string.Concat(StringTable3.GetString(15509), format), StringTable3.GetString(15584));
            }
            return new LicensePair(license, licenseToken);
        }
        catch (IOException ex)
        {
            throw ex;
        }
        catch (Exception ex)
        {
            throw new InvalidOperationException(string.Concat(StringTable3.GetString(15613), format, StringTable3.GetString(15565), ex.ToString()));
        }
    }
}
