namespace Torsavex.Licensing
{
    using System;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Security.Cryptography;
    using System.Security.Cryptography.X509Certificates;

    /// <summary>
    /// Data structure: lic1_header.
    /// </summary>
    internal sealed class EncryptionHeader
    {
        private uint magic;
        private uint flags;
        private byte[] iv;
        private byte[] encryptionVerificationValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="EncryptionHeader"/> class.
        /// </summary>
        public EncryptionHeader()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EncryptionHeader"/> class.
        /// </summary>
        /// <param name="buffer">The buffer from which to read the contents.</param>
        public EncryptionHeader(byte[] buffer)
        {
            this.Read(new BinaryReader(new MemoryStream(buffer)));
        }

        /// <summary>
        /// Gets the IV value.
        /// </summary>
        /// <value>A byte array value.</value>
        public byte[] IV => this.iv;

        /// <summary>
        /// Gets the encryption verification value.
        /// </summary>
        /// <value>A byte array value.</value>
        public byte[] EncryptionVerificationValue => this.encryptionVerificationValue;

        /// <summary>
        /// Read the data structure from the specified binary stream.
        /// </summary>
        /// <param name="stream">The binary stream to read from.</param>
        private void Read(BinaryReader stream)
        {
            try
            {
                this.magic = stream.ReadUInt32();
                this.flags = stream.ReadUInt32();
                stream.ReadInt32();
                if (stream.ReadByte() != 6)
                {
                    throw new InvalidOperationException("Invalid signature data.");
                }
                if (stream.ReadByte() != 2)
                {
                    throw new InvalidOperationException("Invalid signature data.");
                }
                stream.ReadUInt16();
                if (stream.ReadUInt32() != 9216)
                {
                    throw new InvalidOperationException("Invalid signature data.");
                }
                if (stream.ReadUInt32() != 0x31415352u)
                {
                    throw new InvalidOperationException("Invalid signature data.");
                }
                uint bitLength = stream.ReadUInt32();
                this.encryptionVerificationValue = iiykppup.jpftyrns(stream, 4);
                this.iv = iiykppup.jpftyrns(stream, (int)(bitLength / 8));
            }
            catch (IOException e)
            {
                throw new InvalidOperationException("Invalid signature data.", e);
            }
        }

        /// <summary>
        /// Write the data structure to a byte array.
        /// </summary>
        /// <returns>A byte array object.</returns>
        public byte[] Write() => Write(this.magic, this.flags, this.iv, this.encryptionVerificationValue);

        /// <summary>
        /// Write the data structure to a byte array.
        /// </summary>
        /// <param name="magic">The magic value to use.</param>
        /// <param name="flags">The flags value to use.</param>
        /// <param name="initializationVector">The IV value to use.</param>
        /// <param name="encryptedVerificationValue">The encryption verification value to use.</param>
        /// <returns>A byte array object.</returns>
        internal static byte[] Write(uint magic, uint flags, byte[] initializationVector, byte[] encryptedVerificationValue)
        {
            if (magic != 9216)
            {
                throw new ArgumentException("Invalid magic number.");
            }
            MemoryStream output = new MemoryStream();
            BinaryWriter stream = new BinaryWriter(output);
            stream.Write(magic);
            stream.Write(flags);
            stream.Write(20 + initializationVector.Length);
            stream.Write((byte)6);
            stream.Write((byte)2);
            stream.Write((ushort)0);
            stream.Write(magic);
            stream.Write(0x31415352u);
            stream.Write(initializationVector.Length * 8);
            iiykppup.jpftyrnt(stream, encryptedVerificationValue);
            iiykppup.jpftyrnt(stream, initializationVector);
            return output.ToArray();
        }

        /// <inheritdoc/>
        public override string ToString() => iiykppup.jpftyrno(Write(), false);
    }
}
