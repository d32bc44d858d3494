/*
 * Reads and writes the download fields of a vnydakvm message as XML. xyexwpnj reads forward
 * through the whole XmlReader. It takes the attributes of the element whose name equals
 * vnydalay.kaikkoud("get", 61126), and it takes the text of the element whose name equals the
 * matching kaikkoud("log", ...) result. Each attribute goes to the base ReadCommonAttribute first.
 * xyexwpnk writes only the fields that have a value: attributes first, then a log child. So the
 * caller must already have a start element open on the writer.
 */
using System.Xml;

namespace HardwareId
{
    internal sealed class DownloadMessageSerializer : MessageXmlSerializer, vnydaksy
    {
        /// <summary>
        /// This is the same object the base class stores as _message, held here as vnydakvm so the
        /// download fields can be reached.
        /// </summary>
        private readonly vnydakvm _download;

        public DownloadMessageSerializer(vnydakvm download) : base(download)
        {
            _download = download;
        }

        public void xyexwpnj(object source)
        {
            // A source that is not an XmlReader returns at once and leaves the message unchanged.
            var xmlReader = source as XmlReader;
            if (xmlReader == null) {
                return;
            }

            // The loop does not stop after the first match, so a later matching element overwrites
            // values taken from an earlier one.
            while (xmlReader.Read()) {
                if (xmlReader.NodeType == XmlNodeType.Element) {
                    if (xmlReader.Name == vnydalay.kaikkoud("get", 61126)) {
                        for (int i = 0; i < xmlReader.AttributeCount; i++) {
                            xmlReader.MoveToAttribute(i);
                            // Only attributes other than the common ones reach the switch, and
                            // names the switch does not list are ignored.
                            if (!ReadCommonAttribute(xmlReader)) {
                                string name = xmlReader.Name;
                                switch (name)
                                {
                                    case "speed":
                                        // XmlConvert.ToInt32 throws on text that is not an integer
                                        // or is out of range. The read then stops partway, and
                                        // fields set before that point keep their new values.
                                        _download.nijnghlq = XmlConvert.ToInt32(xmlReader.Value);
                                        break;
                                    case "size":
                                        _download.nijnghlr = XmlConvert.ToInt32(xmlReader.Value);
                                        break;
                                    case "elapsed":
                                        _download.nijnghls = XmlConvert.ToInt32(xmlReader.Value);
                                        break;
                                    case "eta":
                                        // The value must be an xsd:duration. For example,
                                        // "PT1M30S" gives 90 seconds.
                                        _download.nijnghlt = XmlConvert.ToTimeSpan(xmlReader.Value);
                                        break;
                                }
                            }
                        }
                    } else if (xmlReader.Name == vnydalay.kaikkoud("log", 59207)) {
                        // ReadInnerText moves the reader past the text, and the next Read goes on
                        // from there.
                        _download.nijnghlu = ReadInnerText(xmlReader);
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

            // A null field writes no attribute, so reading the output back leaves that field null.
            if (_download.nijnghlq.HasValue) {
                xmlWriter.WriteAttributeString("speed", XmlConvert.ToString(_download.nijnghlq.Value));
            }

            if (_download.nijnghlr.HasValue) {
                xmlWriter.WriteAttributeString("size", XmlConvert.ToString(_download.nijnghlr.Value));
            }

            if (_download.nijnghls.HasValue) {
                xmlWriter.WriteAttributeString("elapsed", XmlConvert.ToString(_download.nijnghls.Value));
            }

            if (_download.nijnghlt.HasValue) {
                xmlWriter.WriteAttributeString("eta", XmlConvert.ToString(_download.nijnghlt.Value));
            }

            // The log element is written only when vnydakxx.odpbrhst returns false for the text.
            if (!vnydakxx.odpbrhst(_download.nijnghlu)) {
                // This comes after every attribute because XmlWriter cannot add attributes to the
                // enclosing element once a child element has been written.
                xmlWriter.WriteElementString("log", _download.nijnghlu);
            }
        }
    }
}
