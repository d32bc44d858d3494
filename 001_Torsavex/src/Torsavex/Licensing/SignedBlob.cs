/*
 * A binary container with a uint magic, a uint version, a data payload and a signature. The byte[]
 * constructor reads it through a BinaryReader over a MemoryStream. ToArray and the static
 * Serialize produce bytes, and Data, Signature and ToString also work through tpiafpag.dxjhsevk.
 */
using System.IO;

namespace Torsavex.Licensing
{
	internal sealed class SignedBlob
	{
		private uint magic;

		private uint version;

		private byte[] data;

		private byte[] signature;

		public byte[] Data
		{
			get
			{
				return (byte[])tpiafpag.dxjhsevk(6768383, null, this, null);
			}
		}

		public byte[] Signature
		{
			get
			{
				return (byte[])tpiafpag.dxjhsevk(6768162, null, this, null);
			}
		}

		public SignedBlob()
		{
		}

		public SignedBlob(byte[] bytes)
		{
			this.Read(new BinaryReader(new MemoryStream(bytes)));
		}

		private void Read(BinaryReader reader)
		{
			object[] array = new object[]
			{
				reader
			};
			tpiafpag.dxjhsevk(6767418, null, this, array);
		}

		public byte[] ToArray()
		{
			return (byte[])tpiafpag.dxjhsevk(6767158, null, this, null);
		}

		/// <summary>
		/// Serialize is static and takes all four parts explicitly, so it can build bytes without a
		/// SignedBlob instance.
		/// </summary>
		internal static byte[] Serialize(uint magic, uint version, byte[] data, byte[] signature)
		{
			object[] array = new object[]
			{
				magic,
				version,
				data,
				signature
			};
			return (byte[])tpiafpag.dxjhsevk(6766353, null, null, array);
		}

		public override string ToString()
		{
			return (string)tpiafpag.dxjhsevk(6766107, null, this, null);
		}
	}
}
