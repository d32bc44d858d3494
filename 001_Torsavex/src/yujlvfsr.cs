/*
 * Acts as a random source that hands out fixed bytes. The factory joins all given arrays into one
 * buffer, and each NextBytes call copies the next slice and advances the shared position.
 */
using System;
using System.IO;
using Torsavex.Licensing;

internal sealed class yujlvfsr : yujlvfzc
{
	private byte[] data;

	private int position;

	private yujlvfsr(byte[] bytes)
	{
		data = bytes;
	}

	public static yujlvfsr twpxpiiw(params byte[][] parts)
	{
		MemoryStream memoryStream = new MemoryStream();
		for (int index = 0; index != parts.Length; index++)
		{
			try
			{
				byte[] part = parts[index];
				memoryStream.Write(part, 0, part.Length);
			}
			catch (IOException)
			{
				throw new ArgumentException(yujlvgfv.wlwbpyjg("ʿ", 57597));
			}
		}
		return new yujlvfsr(memoryStream.ToArray());
	}

	public override void NextBytes(byte[] buffer)
	{
		// Asking for more bytes than remain makes Array.Copy throw, because the position never
		// wraps around.
		Array.Copy(data, position, buffer, 0, buffer.Length);
		position += buffer.Length;
	}

	public override void NextBytes(byte[] buffer, int offset, int count)
	{
		Array.Copy(data, position, buffer, offset, count);
		position += count;
	}
}
