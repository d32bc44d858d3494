using System.IO;
using System.Text;

namespace Torsavex.Licensing
{
	internal sealed class OpticalCapacityArray
	{
		private uint _version;
		private uint _flags;
		private byte[] _usageSignature;
		private byte[] _reserved;

		/// <summary>
		/// Gets the usage signature.
		/// </summary>
		public byte[] UsageSignature => _usageSignature;

		public byte[] Reserved => _reserved;

		public OpticalCapacityArray() { }

		public OpticalCapacityArray(byte[] codewords)
		{
			using(var reader = new BinaryReader(new MemoryStream(codewords)))
				InitializeCodewords(reader);
		}

		/// <summary>
		/// Initializes the codewords.
		/// </summary>
		/// <param name="reader">The reader.</param>
		private void InitializeCodewords(BinaryReader reader)
		{
			// Layout: two little-endian UInt32 values, then all remaining bytes as the signature;
			// fewer than 8 bytes throws EndOfStreamException.
			_version = reader.ReadUInt32();
			_flags = reader.ReadUInt32();
			_usageSignature = reader.ReadBytes((int)(reader.BaseStream.Length - reader.BaseStream.Position));
			// Decoding never reads reserved bytes, since the signature takes the rest of the
			// stream.
			_reserved = new byte[0];
		}

		/// <summary>
		/// Round trip: 8 header bytes followed by the raw signature, so decoding "new
		/// OpticalCapacityArray(x).Encode()" gives back x.
		/// </summary>
		public byte[] Encode() => CreateSignature(_version, _flags, _usageSignature ?? new byte[0], _reserved ?? new byte[0]);

		/// <summary>
		/// Creates a byte[] capacity signature.
		/// </summary>
		/// <param name="version">The version.</param>
		/// <param name="flags">The flags.</param>
		/// <param name="operatingSystems">The operating systems.</param>
		/// <param name="reserved">The reserved.</param>
		/// <returns>A byte[] of capacity signature.</returns>
		internal static byte[] CreateSignature(uint version, uint flags, byte[] operatingSystems, byte[] reserved)
		{
			using(var ms = new MemoryStream())
			{
				using(var bw = new System.IO.BinaryWriter(ms))
				{
					bw.Write(version);
					bw.Write(flags);
					// The byte-array overloads write raw bytes with no length prefix, so a reader
					// cannot tell where the operating systems bytes end and the reserved bytes
					// begin.
					bw.Write(operatingSystems);
					bw.Write(reserved);

					ms.Flush();

					// ToArray is read before the writer is disposed and still works after
					// disposal; the buffer is already complete.
					var buffer = ms.ToArray();

					return buffer;
				}
			}
		}

		public override string ToString()
		{
			var sb = new StringBuilder(1024);
			return sb.ToString();
		}
	}
}
