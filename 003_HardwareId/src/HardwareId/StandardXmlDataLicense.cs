/*
 * Carries a license whose body is an XML fragment plus a set of named string attributes. It moves
 * that license to and from XML readers and writers, binary readers and writers, or an XML string.
 * Reading fills Format, the user name and the expiration from matching root attributes, and the
 * rest go to the dictionary. Setting EncryptedXml reparses it into m_xml, which WriteXml emits.
 * The binary layout written by WriteBinary is the one ReadBinary expects, so both must change
 * together.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Collections.Generic;

namespace HardwareId {
    internal sealed class StandardXmlDataLicense: ActivationLicense, IStandardLicenseXml {
        private string m_Format;
        private string m_encryptedXml;
        private XDocument m_xml;
        /// <summary>
        /// Holds the attributes that are not mapped to fields. Keys are unique, so a repeated name
        /// keeps the last value read.
        /// </summary>
        private Dictionary<string, string> m_attributes;

        public override string Format {
            get {
                return this.m_Format;
            }
        }

        public string EncryptedXml {
            get {
                return this.m_encryptedXml;
            }
            set {
                this.m_encryptedXml = value;
                this.ParseEncryptedXml();
            }
        }

        public StandardXmlDataLicense() {
            this.m_Format = StringTable.Get("", 62771);
            this.m_attributes = new Dictionary<string, string>();
        }

        /// <summary>
        /// Clears m_xml first, so a blank value or a parse failure leaves it null rather than
        /// holding the previous document. The stored text is placed between two StringTable strings
        /// before parsing, and WriteXml later emits only the root's child elements.
        /// </summary>
        private void ParseEncryptedXml() {
            this.m_xml = null;
            if (String.IsNullOrWhiteSpace(this.m_encryptedXml)) {
                return;
            }

            try {
                this.m_xml = XDocument.Parse(StringTable.Get("", 58836) + this.m_encryptedXml + StringTable.Get("", 60994));
            }
            catch {
                this.m_xml = null;
            }
        }

        public override int VerifyLicense(ActivationLicenseContext context, Type targetType, object customData) {
            return base.VerifyLicense(context, targetType, customData);
        }

        /// <summary>
        /// Dispatches on the runtime type of the argument. Any object that is neither an XmlWriter
        /// nor a BinaryWriter is ignored, and nothing is written.
        /// </summary>
        public void SaveToStream(object outputWriter) {
            XmlWriter writer = outputWriter as XmlWriter;
            if (writer != null) {
                this.WriteXml(writer);
                return;
            }

            BinaryWriter binaryWriter = outputWriter as BinaryWriter;
            if (binaryWriter != null) {
                this.WriteBinary(binaryWriter);
            }
        }

        private void WriteXml(XmlWriter writer) {
            // Attributes can only be added while the writer is inside an open start tag. They are
            // skipped if no element is open or content has already been written.
            if (this.m_attributes != null && writer.WriteState == WriteState.Element) {
                foreach (var x in this.m_attributes) {
                    writer.WriteAttributeString(x.Key, x.Value);
                }
            }

            if (this.m_xml != null && this.m_xml.Root != null) {
                foreach (var element in this.m_xml.Root.Elements()) {
                    writer.WriteNode(element.CreateReader(), true);
                }
            }
        }

        /// <summary>
        /// The layout is an Int32 count, then each key and value as length-prefixed strings, then a
        /// bool. The encrypted XML string follows only when that bool is true.
        /// </summary>
        private void WriteBinary(BinaryWriter writer) {
            writer.Write(this.m_attributes.Count);
            foreach (var kvp in this.m_attributes) {
                writer.Write(kvp.Key);
                writer.Write(kvp.Value);
            }

            bool hasEncryptedXml = !String.IsNullOrEmpty(this.m_encryptedXml);
            writer.Write(hasEncryptedXml);
            if (hasEncryptedXml) {
                writer.Write(this.m_encryptedXml);
            }
        }

        /// <summary>
        /// A plain string is treated as XML text and read through a temporary XmlReader. Input of
        /// any other type is ignored.
        /// </summary>
        public void LoadFromStream(object inputReader) {
            XmlReader xmlReader = inputReader as XmlReader;
            if (xmlReader != null) {
                this.ReadXml(xmlReader);
                return;
            }

            BinaryReader binReader = inputReader as BinaryReader;
            if (binReader != null) {
                this.ReadBinary(binReader);
                return;
            }

            string xmlString = inputReader as string;
            if (xmlString != null) {
                using (StringReader sr = new StringReader(xmlString)) {
                    using (XmlReader xr = XmlReader.Create(sr)) {
                        this.ReadXml(xr);
                    }
                }
            }
        }

        private void ReadBinary(BinaryReader reader) {
            int count = reader.ReadInt32();
            // Clearing first means the dictionary holds exactly what the stream contains.
            // EncryptedXml is then set through its property, so the body is reparsed.
            m_attributes.Clear();
            for (int i = 0; i < count; i++) {
                string key = reader.ReadString();
                string value = reader.ReadString();
                m_attributes[key] = value;
            }

            if (reader.ReadBoolean()) {
                EncryptedXml = reader.ReadString();
            }
        }

        private void ReadXml(XmlReader reader) {
            reader.MoveToContent();

            // Root attributes are read only when the root element name matches. The inner XML is
            // read in either case.
            if (reader.LocalName == StringTable.Get("", 58047)) {
                if (reader.HasAttributes) {
                    for (int i = 0; i < reader.AttributeCount; i++) {
                        reader.MoveToAttribute(i);
                        // Attributes with this prefix are skipped, so they reach neither the
                        // fields nor the dictionary.
                        if (reader.Prefix == StringTable.Get("", 63029)) {
                            continue;
                        }

                        string name = reader.LocalName;
                        string value = reader.Value;

                        if (name == StringTable.Get("", 61116)) {
                            this.m_Format = value;
                        }
                        else if (name == StringTable.Get("", 62556)) {
                            this.m_userName = value;
                        }
                        else if (name == StringTable.Get("", 59477)) {
                            DateTime convertedTime;
                            // An unparsable value leaves the inherited expiration unchanged
                            // instead of throwing.
                            if (DateTime.TryParse(value, out convertedTime)) {
                                this.m_expiration = convertedTime;
                            }
                        }
                        else {
                            this.m_attributes[name] = value;
                        }
                    }
                    // Moves the reader from the last attribute back to the element, so that
                    // IsEmptyElement and ReadInnerXml below apply to the element itself.
                    reader.MoveToElement();
                }
            }

            if (!reader.IsEmptyElement) {
                string xml = reader.ReadInnerXml();
                this.EncryptedXml = xml;
            }
        }
    }
}
