/*
 * Parses one PEM object from a text reader. ReadPemObject checks a single line for the begin
 * marker and takes the type as the text up to the next hyphen. LoadObject then reads until a line
 * contains the end marker followed by the type, turning lines that contain a colon into headers
 * and appending the others, trimmed, as base64 content.
 */
using System;
using System.IO;
using System.Text;

internal class PemReader
{
	private readonly TextReader reader;

	public PemReader(TextReader reader)
	{
		if (reader == null)
			throw new ArgumentNullException(iovmordj.rlynaauu(48751));

		this.reader = reader;
	}

	public PemObject ReadPemObject()
	{
		var line = reader.ReadLine();

		// Only the next line is examined, and any other line yields null rather than a search
		// further ahead.
		if (line != null && line.StartsWith(iovmordj.rlynaauu(47551)))
		{
			line = line.Substring(iovmordj.rlynaauu(47551).Length);

			var hyphenIndex = line.IndexOf('-');

			// A missing hyphen, or a hyphen right after the marker, also yields null.
			if (hyphenIndex > 0)
			{
				var type = line.Substring(0, hyphenIndex);
				return LoadObject(type);
			}
		}
		return null;
	}

	private PemObject LoadObject(string type)
	{
		var endMarker = iovmordj.rlynaauu(48011) + type;

		var headers = Platform.CreateArrayList();
		var content = new StringBuilder();

		string line;
		while (true)
		{
			line = reader.ReadLine();
			if (line == null || line.IndexOf(endMarker) != -1)
			{
				break;
			}
			var colonIndex = line.IndexOf(':');
			if (colonIndex == -1)
			{
				content.Append(line.Trim());
			}
			else
			{
				var name = line.Substring(0, colonIndex).Trim();
				// When the prefix is present, the first two characters of the name are dropped.
				if (name.StartsWith(iovmordj.rlynaauu(48092)))
					name = name.Substring(2);

				var value = line.Substring(colonIndex + 1).Trim();
				headers.Add(new PemHeader(name, value));
			}
		}

		// Input that ends before the end marker throws.
		if (line == null)
		{
			throw new IOException(endMarker + iovmordj.rlynaauu(46416));
		}

		// The joined content length must be a multiple of four, so ten characters throw before any
		// decoding.
		if (content.Length % 4 != 0)
		{
			throw new IOException(iovmordj.rlynaauu(46407));
		}

		return new PemObject(type, headers, Base64.Decode(content.ToString()));
	}
}
