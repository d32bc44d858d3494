/*
 * Input stream that writes every byte it returns to a second stream, so the tee receives exactly
 * what the reader consumed. Closing it closes both streams.
 */
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;

internal sealed class TeeInputStream : BaseInputStream
{
	private readonly Stream input;

	private readonly Stream tee;

	public override void Close()
	{
		PlatformHelper.Dispose(input);
		PlatformHelper.Dispose(tee);
		base.Close();
	}

	/// <summary>
	/// Only the bytes actually read are copied to the tee. At end of stream (0) nothing is written.
	/// </summary>
	public override int Read(byte[] buffer, int offset, int count)
	{
		int num = input.Read(buffer, offset, count);
		if (num > 0)
		{
			tee.Write(buffer, offset, num);
		}
		return num;
	}

	public override int ReadByte()
	{
		int num = input.ReadByte();
		if (num >= 0)
		{
			tee.WriteByte((byte)num);
		}
		return num;
	}
}
