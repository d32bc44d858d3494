/*
 * Writes a PemObject as text. It writes a begin boundary with the type, then any headers as name,
 * separator and value lines followed by a blank line. The base64 content follows in lines of up to
 * 64 characters, then an end boundary.
 */
using System;
using System.IO;

internal sealed class PemWriter
{
	private readonly TextWriter writer;
	private readonly int nlLength;
	/// <summary>
	/// Reused for every content line, and its length of 64 sets the line width.
	/// </summary>
	private char[] buf = new char[64];

	public PemWriter(TextWriter writer)
	{
		if (writer == null)
			throw new ArgumentNullException(iovmordj.rlynaauu(46508));

		this.writer = writer;
		nlLength = Platform.NewLine.Length;
	}
	public void WriteObject(iovmoqui objectGenerator)
	{
		var pemObject = objectGenerator.qutaehye();

		WritePreEncapsulationBoundary(pemObject.Type);

		if (pemObject.Headers.Count > 0)
		{
			foreach (PemHeader header in pemObject.Headers)
			{
				writer.Write(header.Name);
				writer.Write(iovmordj.rlynaauu(46794));
				writer.WriteLine(header.Value);
			}

			writer.WriteLine();
		}

		WriteEncoded(pemObject.Content);
		WritePostEncapsulationBoundary(pemObject.Type);
	}
	private void WriteEncoded(byte[] bytes)
	{
		bytes = Base64.Encode(bytes);

		// For example, 100 encoded bytes give lines of 64 and 36 characters, and empty content
		// writes no content lines.
		for (var i = 0; i < bytes.Length; i += buf.Length)
		{
			var index = 0;

			while (index < buf.Length)
			{
				if (i + index >= bytes.Length)
				{
					break;
				}
				// Base64 output is ASCII, so each byte maps straight to one char.
				buf[index] = (char)bytes[i + index];
				index++;
			}

			writer.WriteLine(buf, 0, index);
		}
	}
	private void WritePreEncapsulationBoundary(string type)
	{
		writer.WriteLine(iovmordj.rlynaauu(45362) + type
			+ iovmordj.rlynaauu(45142));
	}
	private void WritePostEncapsulationBoundary(string type)
	{
		writer.WriteLine(iovmordj.rlynaauu(45136) + type
			+ iovmordj.rlynaauu(45612));
	}
}
