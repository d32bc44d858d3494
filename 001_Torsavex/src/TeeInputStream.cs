/*
 * Input stream that copies every byte read from input into tee, through both Read and ReadByte;
 * Close disposes both streams.
 */
using System.IO;

internal sealed class TeeInputStream : BaseInputStream
{
	private readonly Stream input;
	private readonly Stream tee;

	public override void Close()
	{
		Platform.Dispose(input);
		Platform.Dispose(tee);
		base.Close();
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		var numRead = input.Read(buffer, offset, count);
		// Only bytes actually read are copied, so end of stream writes nothing to tee.
		if (numRead > 0)
		{
			tee.Write(buffer, offset, numRead);
		}
		return numRead;
	}

	public override int ReadByte()
	{
		var b = input.ReadByte();
		if (b >= 0)
		{
			tee.WriteByte((byte)b);
		}
		return b;
	}
}
