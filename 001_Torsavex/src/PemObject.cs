/*
 * PEM object holding a type label, a header list and content bytes. As an iovmoqui, its qutaehye
 * returns the object itself, which is what PemWriter.WriteObject consumes.
 */
using System;
using System.Collections;

internal sealed class PemObject : iovmoqui
{
	private string type;
	private IList headers;
	private byte[] content;

	public PemObject(string type, byte[] content)
		: this(type, Platform.CreateArrayList(), content)
	{
	}
	public PemObject(string type, IList headers, byte[] content)
	{
		this.type = type;
		// Copies the given headers into a new list, so later changes to the caller's list are not
		// seen here.
		this.headers = Platform.CreateArrayList(headers);

		this.content = content;
	}

	public string Type => type;
	public IList Headers => headers;
	public byte[] Content => content;

	public PemObject qutaehye()
	{
		return this;
	}
}
