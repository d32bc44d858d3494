/*
 * Captures the content of one container element as a string and writes it back verbatim. ReadXml
 * uses flag to know when the reader is inside that container. Child elements are copied whole as
 * markup into a shared StringBuilder, other non-whitespace nodes add their value, and the result
 * becomes InnerXml. WriteXml emits InnerXml through WriteRaw without escaping or checking it.
 */
namespace HardwareId
{
    using System.Management;
    using System.Text;
    using System.Xml;

    sealed class LicenseXmlSerializer : ModelSerializerBase, IModelSerializer
    {
        private readonly LicenseXmlModel model;

        public LicenseXmlSerializer(LicenseXmlModel modelLicense)
            : base(modelLicense)
        {
            this.model = modelLicense;
        }

        public void ReadXml(object sender)
        {
            System.Xml.XmlReader reader = sender as System.Xml.XmlReader;
            if (reader == null)
                return;
            // True between the container's start and end tags; content is collected only then.
            bool flag = false;
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case System.Xml.XmlNodeType.EndElement:
                        if (reader.Name == Strings.Get("", 61340))
                            flag = false;
                        break;
                    case System.Xml.XmlNodeType.Element:
                        if (reader.Name == Strings.Get("", 61340))
                        {
                            flag = true;
                            for (int i = 0; i < reader.AttributeCount; ++i)
                            {
                                reader.MoveToAttribute(i);
                                Read(reader);
                            }
                            // Moves the reader from its last attribute back to the element, so the
                            // next Read continues from the element.
                            reader.MoveToElement();
                        }
                        else if (flag)
                        {
                            // WriteNode with defattr true copies the element and its subtree,
                            // including default attributes, and leaves the reader positioned after
                            // that element.
                            using (System.IO.StringWriter output = new System.IO.StringWriter(stringBuilder))
                            using (System.Xml.XmlWriter xmlWriter = System.Xml.XmlWriter.Create(output))
                                xmlWriter.WriteNode(reader, true);
                        }
                        break;
                    default:
                        // Text, CDATA, comments and other nodes that carry a value are appended by
                        // their Value only; whitespace-only nodes are dropped.
                        if (flag && reader.NodeType != System.Xml.XmlNodeType.Whitespace)
                        {
                            stringBuilder.Append(reader.Value);
                            break;
                        }
                        break;
                }
            }
            model.InnerXml = stringBuilder.ToString();
        }

        public void WriteXml(object sender)
        {
            System.Xml.XmlWriter writer = sender as System.Xml.XmlWriter;
            if (writer == null || string.IsNullOrWhiteSpace(model.InnerXml))
                return;
            writer.WriteRaw(model.InnerXml);
        }
    }
}
