/*
 * Reads and writes the upload fields of a vnydakvn message as XML, in the same way as the download
 * serializer. Reading takes the attributes of the element whose name equals kaikkoud("put",
 * 57974), plus the text of the matching log element. Common attributes are handled by the base
 * class first. Writing puts sha1 and restartable on the open element and then adds a log child, in
 * that order.
 */
using System.Xml;

namespace HardwareId
{
    internal sealed class UploadMessageSerializer : MessageXmlSerializer, vnydaksy
    {
        private readonly vnydakvn _upload;

        public UploadMessageSerializer(vnydakvn upload) : base(upload)
        {
            _upload = upload;
        }

        public void xyexwpnj(object source)
        {
            var xmlReader = source as XmlReader;
            if (xmlReader == null) {
                return;
            }

            while (xmlReader.Read()) {
                if (xmlReader.NodeType == XmlNodeType.Element) {
                    if (xmlReader.Name == vnydalay.kaikkoud("put", 57974)) {
                        for (int i = 0; i < xmlReader.AttributeCount; i++) {
                            xmlReader.MoveToAttribute(i);
                            if (!ReadCommonAttribute(xmlReader)) {
                                string name = xmlReader.Name;
                                switch (name)
                                {
                                    // Both names set the same field, and if both appear the later
                                    // attribute wins. On output only "restartable" is written.
                                    case "upRestartable":
                                    case "restartable":
                                        // XmlConvert.ToBoolean accepts "true", "false", "1" and
                                        // "0", and throws a FormatException on anything else.
                                        _upload.ptobtxxm = XmlConvert.ToBoolean(xmlReader.Value);
                                        break;
                                    case "sha1":
                                        // The text is stored as is, with no check of its format.
                                        _upload.ptobtxxk = xmlReader.Value;
                                        break;
                                }
                            }
                        }
                    } else if (xmlReader.Name == vnydalay.kaikkoud("log", 62539)) {
                        _upload.ptobtxxl = ReadInnerText(xmlReader);
                    }
                }
            }
        }

        public void xyexwpnk(object target)
        {
            var xmlWriter = target as XmlWriter;
            if (xmlWriter == null) {
                return;
            }

            if (!vnydakxx.odpbrhst(_upload.ptobtxxk)) {
                xmlWriter.WriteAttributeString("sha1", _upload.ptobtxxk);
            }

            if (_upload.ptobtxxm.HasValue) {
                // The value is written as "true" or "false", which reads back through ToBoolean.
                xmlWriter.WriteAttributeString("restartable", XmlConvert.ToString(_upload.ptobtxxm.Value));
            }

            // This is written after the attributes because a child element closes the start tag of
            // the enclosing element.
            if (!vnydakxx.odpbrhst(_upload.ptobtxxl)) {
                xmlWriter.WriteElementString("log", _upload.ptobtxxl);
            }
        }
    }
}
