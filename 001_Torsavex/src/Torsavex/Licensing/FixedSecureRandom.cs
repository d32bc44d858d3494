/*
 * Replays a fixed byte sequence as a random source. FromBytes joins the given arrays in order.
 * Each NextBytes call copies the next slice and advances a shared position that is never reset, so
 * once the data runs out Array.Copy throws.
 */
using System;
using System.IO;
using Org.BouncyCastle.Security;

namespace Torsavex.Licensing
{
	internal sealed class FixedSecureRandom : SecureRandom
	{
		private byte[] data;

		private int position;

		private FixedSecureRandom(byte[] data)
		{
			this.data = data;
		}

		public static FixedSecureRandom FromBytes(params byte[][] values)
		{
			MemoryStream instance = new MemoryStream();
			for (int i = 0; i < values.Length; i++)
			{
				try
				{
					byte[] value = values[i];
					instance.Write(value, 0, value.Length);
				}
				catch (IOException)
				{
					throw new ArgumentException(ktxxmrfd.yrebargx("", 61030));
				}
			}
			return new FixedSecureRandom(instance.ToArray());
		}

		public override void NextBytes(byte[] buffer)
		{
			Array.Copy(this.data, this.position, buffer, 0, buffer.Length);
			this.position += buffer.Length;
		}

		public override void NextBytes(byte[] buffer, int offset, int length)
		{
			Array.Copy(this.data, this.position, buffer, offset, length);
			this.position += length;
		}

		/// <summary>
		/// Maps five specific codes to fixed results, for example 74 to -11. Any other value gives
		/// -1.
		/// </summary>
		internal static int MapToken(int value)
		{
			switch (value)
			{
				case 74:
					return -11;
				case 77:
					return 13;
				case 83:
					return -6;
				case 87:
					return 28;
				case 88:
					return 31;
				default:
					return -1;
			}
		}
	}
}
