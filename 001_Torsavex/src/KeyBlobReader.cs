/*
 * Builds a KeyBlob of prefix text and key bytes from the SourceContext passed to the constructor.
 * ReadEntry sends encoded sources through ReadKeyData, which chooses the prefix by algorithm OID.
 * All other sources are exported by KeyExporter and get an empty prefix.
 */
using System;

internal sealed class KeyBlobReader : BlobReaderBase
{
	private SourceContext context;

	public KeyBlobReader(SourceContext bq)
	{
		this.context = bq;
	}

	public KeyBlob ReadEntry()
	{
		string item;
		byte[] array;
		if (this.context.IsEncoded)
		{
			string text;
			array = ReadKeyData(this.context, out text);
			// The chosen prefix gets a colon appended, so "str" becomes "str:".
			item = text + ":";
		}
		else
		{
			item = "";
			array = KeyExporter.Create(this.context).ToByteArray();
		}
		return new KeyBlob(item, array);
	}

	private byte[] ReadKeyData(SourceContext br, out string bs)
	{
		ParsedKey parsedKey = SourceFactory.Parse(br);
		AlgorithmOid oid = parsedKey.Algorithm.Oid;
		if (oid.Equals((object)EcPublicKeyOid.Value))
		{
			bs = "str";
		}
		else if (oid.Equals((object)EcdsaSha2Oid.Key04) || oid.Equals((object)StringTable.TextEntry07))
		{
			bs = StringLookup.Get("", 59720);
		}
		else
		{
			// Any OID other than the three checked above aborts here, and the message ends with
			// the context's full type name.
			throw new ArgumentException(StringLookup.Get("", 57468) + br.GetType().FullName);
		}
		return parsedKey.KeyData.GetBytes();
	}
}
