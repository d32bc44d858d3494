/*
 * Serializes a machine record (identifier, signature, revision and an optional payload) into one
 * byte block. It stores that block through the base class's WriteData and reads it back through
 * ReadData, skipping the text cipher path of Save(string). ReadData refreshes the stored timestamp
 * and time-to-live, so the IsExpired check inside Load refers to this record.
 */
using System.Linq;
using System.Security.Cryptography;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using System.IO.Compression;
using System.Management;

#pragma warning disable 1591
#pragma warning disable 3009

namespace Torsavex.Licensing
{
    sealed class MachineState : ConfigurationStorage, cjfovxkg
    {
        string identifier, signature;
        byte[] payload;
        int revision;
        public string Identifier { get { return identifier; } set { identifier = value; } }
        public string Signature { get { return signature; } set { signature = value; } }
        public byte[] Payload { get { return payload; } set { payload = value; } }
        public int Revision { get { return revision; } set { revision = value; } }
        public bool HasIdentifier { get { return Identifier != null; } }

        public MachineState(string name)
            : base(name)
        {
        }

        public void Save()
        {
            using (var buffer = new MemoryStream())
            using (var writer = new BinaryWriter(buffer))
            {
                // Null is stored as an empty string, so after Load the identifier is "" rather
                // than null, and HasIdentifier is true.
                writer.Write(Identifier ?? string.Empty);
                writer.Write(Signature ?? string.Empty);
                writer.Write(Revision);

                // When cjfovxov.agtmnqxl returns true for Payload, only a zero length is written,
                // with no bytes after it.
                if (cjfovxov.agtmnqxl(Payload))
                    writer.Write(0);
                else
                {
                    writer.Write(Payload.Length);
                    writer.Write(Payload);
                }

                WriteData(buffer.ToArray());
            }
        }

        public void Load()
        {
            using (var reader = new BinaryReader(new MemoryStream(ReadData())))
            {
                Identifier = reader.ReadString();
                Signature = reader.ReadString();

                Revision = reader.ReadInt32();

                // On an expired record, the identifier, signature and revision are already set,
                // but Payload keeps its previous value.
                if (IsExpired)
                    return;

                int length = reader.ReadInt32();
                // A length of zero or less gives an empty array instead of reading bytes.
                Payload = length > 0 ? reader.ReadBytes(length) : new byte[0];
            }
        }
    }
}
