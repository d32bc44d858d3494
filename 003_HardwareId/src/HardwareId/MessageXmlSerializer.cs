/*
 * Base class for the per-type message serializers. It holds the message, stores the attributes
 * that are common to every message type, and collects element text. CreateSerializer picks a
 * concrete serializer by testing the message's runtime type in a fixed order. Each subclass passes
 * the same message to the base constructor and asks ReadCommonAttribute about each attribute
 * before it handles that attribute itself.
 */
using System;
using System.Text;
using System.Xml;

namespace HardwareId
{
    internal class MessageXmlSerializer
    {
        private readonly vnydakvf _message;

        /// <summary>
        /// The first type check that matches wins, which matters if one of these types derives from
        /// another. A null message or an unmatched type returns null.
        /// </summary>
        public static vnydaksy CreateSerializer(vnydakvf message)
        {
            if (message is vnydakvi) {
                return new vnydakxz((vnydakvi) message);
            }

            if (message is vnydakvk) {
                return new vnydakyb((vnydakvk) message);
            }

            if (message is vnydakvl) {
                return new vnydakyc((vnydakvl) message);
            }

            if (message is vnydakvm) {
                return new DownloadMessageSerializer((vnydakvm) message);
            }

            if (message is vnydakvn) {
                return new UploadMessageSerializer((vnydakvn) message);
            }

            if (message is vnydakvj) {
                return new vnydakya((vnydakvj) message);
            }

            return null;
        }

        public MessageXmlSerializer(vnydakvf message)
        {
            _message = message;
        }

        /// <summary>
        /// The reader must be on an attribute. The method returns true when the attribute was
        /// stored here, and false so that the caller handles the attribute itself.
        /// </summary>
        public bool ReadCommonAttribute(XmlReader reader)
        {
            switch (reader.Name)
            {
                case "request-id":
                    _message.vvfsqebe = reader.Value;
                    break;
                case "servertime":
                    // The offset is parsed and then dropped. The stored DateTime keeps the clock
                    // time as written, with an unspecified Kind. Text that is not valid makes
                    // XmlConvert throw a FormatException.
                    _message.vvfsqebh = XmlConvert.ToDateTimeOffset(reader.Value).DateTime;
                    break;
                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Works from an element or from one of its attributes. It returns an empty string for an
        /// empty element. Otherwise it joins the text, whitespace and CDATA nodes that follow one
        /// another, and it stops at the first other node. For example,
        /// &lt;log&gt;a&lt;![CDATA[b]]&gt;c&lt;/log&gt; gives "abc", and
        /// &lt;log&gt;a&lt;x/&gt;b&lt;/log&gt; gives "a".
        /// </summary>
        public string ReadInnerText(XmlReader reader)
        {
            reader.MoveToElement();
            if (reader.NodeType == XmlNodeType.Element) {
                if (reader.IsEmptyElement) {
                    return string.Empty;
                }

                // Read fails here only when the document ends inside a non-empty element.
                if (!reader.Read()) {
                    throw new InvalidOperationException(vnydalay.kaikkoud("This is a forbidden path to inner text.", 62732));
                }

                if (reader.NodeType == XmlNodeType.EndElement) {
                    return string.Empty;
                }
            }

            // If the reader is not on an element, text is gathered from the current node onward.
            var stringBuilder = new StringBuilder();
            while ((reader.NodeType == XmlNodeType.Text) || (reader.NodeType == XmlNodeType.Whitespace) || (reader.NodeType == XmlNodeType.SignificantWhitespace) || (reader.NodeType == XmlNodeType.CDATA)) {
                stringBuilder.Append(reader.Value);
                if (!reader.Read()) {
                    break;
                }
            }

            return stringBuilder.ToString();
        }
    }
}
