/*
 * Stream utilities: copy everything from one stream to another through a 512-byte buffer, collect
 * a stream into a byte array, or read until a requested length is reached or the stream ends.
 */
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;

internal sealed class StreamHelper
{
	private StreamHelper()
	{
	}

	public static byte[] ReadAll(Stream input)
	{
		MemoryStream val = new MemoryStream();
		PipeAll(input, val);
		return val.ToArray();
	}

	public static int ReadFully(Stream input, byte[] buffer)
	{
		return ReadFully(input, buffer, 0, buffer.Length);
	}

	/// <summary>
	/// Loops because one Read may return fewer bytes than asked. It stops on 0, so a result smaller
	/// than length means the stream ended early.
	/// </summary>
	public static int ReadFully(Stream input, byte[] buffer, int offset, int length)
	{
		int num = 0;
		while (num < length)
		{
			int num2 = input.Read(buffer, offset + num, length - num);
			if (num2 < 1)
			{
				break;
			}
			num += num2;
		}
		return num;
	}

	public static void PipeAll(Stream input, Stream output)
	{
		byte[] array = new byte[512];
		int num;
		while ((num = input.Read(array, 0, array.Length)) > 0)
		{
			output.Write(array, 0, num);
		}
	}
}
