/*
 * Holds the encrypted XML body and signature of one activation license format. Each getter first
 * calls ThrowIfNotOpen with Format and a StringTable entry before returning its field. The setters
 * store the value without that call.
 */
namespace HardwareId {
    internal sealed class StandardXmlActivationLicense: ActivationLicense {
        private string m_encryptedXml;
        private string m_signature;

        #region Properties
        public override string Format {
            get { return StringTable.Get("", 60732); }
        }

        public string EncryptedXml {
            get {
                ThrowIfNotOpen(Format, StringTable.Get("", 62114));
                return this.m_encryptedXml;
            }
            set { this.m_encryptedXml = value; }
        }

        public string Signature {
            get {
                ThrowIfNotOpen(Format, StringTable.Get("", 58565));
                return this.m_signature;
            }
            set { this.m_signature = value; }
        }
        #endregion // Properties
    }
}
