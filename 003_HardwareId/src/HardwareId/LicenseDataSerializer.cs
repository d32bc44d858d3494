/*
 * Maps a LicenseDataModel to and from XML: ReadXml scans every node of the reader, taking Guid
 * from an attribute of one element and Data from the text of another. WriteXml emits Guid as an
 * attribute and Data as a child element. Both methods take the reader or writer as object and do
 * nothing when it is of another type.
 */
namespace HardwareId
{
    using System;
    using System.Management;

    sealed class LicenseDataSerializer : ModelSerializerBase, IModelSerializer
    {
        private readonly LicenseDataModel model;

        public LicenseDataSerializer(LicenseDataModel modelLicense)
            : base(modelLicense)
        {
            this.model = modelLicense;
        }

        public void ReadXml(object sender)
        {
            System.Xml.XmlReader reader = sender as System.Xml.XmlReader;
            if (reader == null)
                return;
            while (reader.Read())
            {
                if (reader.NodeType == System.Xml.XmlNodeType.Element)
                {
                    if (reader.Name == Strings.Get("", 61920))
                    {
                        for (int i = 0; i < reader.AttributeCount; i++)
                        {
                            reader.MoveToAttribute(i);
                            // Each attribute is offered to the base Read first; only when that
                            // returns false is its name checked against the Guid attribute.
                            if (!Read(reader) && reader.Name == Strings.Get("", 61988))
                                model.Guid = reader.Value;
                        }
                    }
                    else if (reader.Name == Strings.Get("", 59592))
                        model.Data = ReadString(reader);
                }
            }
        }

        public void WriteXml(object sender)
        {
            System.Xml.XmlWriter writer = sender as System.Xml.XmlWriter;
            if (writer == null)
                return;
            // The attribute has to be written before the element, because XmlWriter rejects
            // attributes once element content has started.
            if (!StringHelper.IsNullOrWhiteSpace(model.Guid))
                writer.WriteAttributeString(Strings.Get("", 57532), model.Guid);
            if (!StringHelper.IsNullOrWhiteSpace(model.Data))
                writer.WriteElementString(Strings.Get("", 61045), model.Data);
        }
    }
}
