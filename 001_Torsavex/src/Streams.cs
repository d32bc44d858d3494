/*
 * Stream helpers that fill a buffer, copy one stream into another in 512-byte chunks, or read a
 * whole stream into a byte array.
 */
using System.IO;

internal sealed class Streams
{
	private Streams()
	{
	}

	public static byte[] ReadAll(Stream inStr)
	{
		var buffer = new MemoryStream();
		PipeAll(inStr, buffer);
		return buffer.ToArray();
	}

	public static int ReadFully(Stream inStr, byte[] buffer)
	{
		return ReadFully(inStr, buffer, 0, buffer.Length);
	}

	public static int ReadFully(Stream inStr, byte[] buffer, int offset, int length)
	{
		var totalRead = 0;
		// Reads until length bytes arrive or Read returns less than one, so a short count means
		// the stream ended.
		while (totalRead < length)
		{
			var numRead = inStr.Read(buffer, offset + totalRead, length - totalRead);
			if (numRead < 1)
				break;
			totalRead += numRead;
		}
		return totalRead;
	}

	public static void PipeAll(Stream inStr, Stream outStr)
	{
		var buffer = new byte[512];
		int numRead;
		// Stops only when Read returns zero or less.
		while ((numRead = inStr.Read(buffer, 0, buffer.Length)) > 0)
		{
			outStr.Write(buffer, 0, numRead);
		}
	}
}
