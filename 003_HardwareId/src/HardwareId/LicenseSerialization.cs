/*
 * Holds a license key, name, type and optional data blob, and saves them as one binary record in
 * the base class's isolated-storage file. Save packs the fields with a BinaryWriter and passes the
 * bytes to the base Write, which adds its own time and delay header. Load gets the payload back
 * through the base Read and unpacks the same fields in the same order.
 */
using System.IO;

namespace HardwareId {
    internal sealed class LicenseSerialization : SerializationBase, ILicenseStorage {
        private string _licenseKey;
        private string _licenseName;
        private byte[] _licenseData;
        private int _licenseType;

        public string LicenseKey {
            get { return _licenseKey; }
            set { _licenseKey = value; }
        }

        public string LicenseName {
            get { return _licenseName; }
            set { _licenseName = value; }
        }

        public byte[] LicenseData {
            get { return _licenseData; }
            set { _licenseData = value; }
        }

        public int LicenseType {
            get { return _licenseType; }
            set { _licenseType = value; }
        }

        /// <summary>
        /// A license counts as present when any key is set, including the empty string that Save
        /// writes for a null key and Load reads back.
        /// </summary>
        public bool HasLicense {
            get { return LicenseKey != null; }
        }

        public LicenseSerialization(string ids) : base(ids) { }

        public void Save() {
            MemoryStream ms = new MemoryStream();
            using(BinaryWriter writer = new BinaryWriter(ms)) {
                writer.Write(LicenseKey ?? string.Empty);
                writer.Write(LicenseName ?? string.Empty);
                writer.Write(LicenseType);
                // Null and empty data both store a zero length and no bytes, so Load gives back an
                // empty array for either.
                if(LicenseData.IsNullOrEmpty()) {
                    writer.Write(0);
                }
                else {
                    writer.Write(LicenseData.Length);
                    writer.Write(LicenseData);
                }

                Write(ms.ToArray());
            }
        }

        public void Load() {
            using(BinaryReader reader = new BinaryReader(new MemoryStream(Read()))) {
                LicenseKey = reader.ReadString();
                LicenseName = reader.ReadString();
                LicenseType = reader.ReadInt32();
                // Once the base file's check-again delay has run out, the length and bytes are not
                // read and LicenseData keeps its previous value.
                if(RequireCheckTrialAgain)
                    return;

                int length = reader.ReadInt32();
                LicenseData = length > 0 ? reader.ReadBytes(length) : new byte[0];
            }
        }
    }
}
