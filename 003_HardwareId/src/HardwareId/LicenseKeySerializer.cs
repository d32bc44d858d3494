/*
 * Maps a LicenseKeyModel to and from XML attributes. ReadXml walks the whole reader and, on one
 * element, copies a Guid attribute and a key attribute into the model. WriteXml writes the
 * non-blank Guid and Key as attributes on the writer's current element. An argument that is not a
 * reader or writer makes either method return without effect.
 */
namespace HardwareId
{
    using System;
    using System.Management;

    sealed class LicenseKeySerializer : ModelSerializerBase, IModelSerializer
    {
        private readonly LicenseKeyModel model;

        public LicenseKeySerializer(LicenseKeyModel modelLicense)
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
                    if (reader.Name == Strings.Get("", 62718))
                    {
                        for (int i = 0; i < reader.AttributeCount; ++i)
                        {
                            reader.MoveToAttribute(i);
                            // Attributes claimed by the base Read are skipped; the rest are
                            // matched by name.
                            if (!Read(reader))
                            {
                                string name = reader.Name;
                                // The nested negations form an if/else chain: the first name sets
                                // Guid, and both the second and third names set Key, so if both
                                // key names appear, the later one in attribute order wins.
                                if (!(name == Strings.Get("", 57589)))
                                {
                                    if (!(name == Strings.Get("", 59225)))
                                    {
                                        if (name == Strings.Get("", 60575))
                                            model.Key = reader.Value;
                                    }
                                    else
                                        model.Key = reader.Value;
                                }
                                else
                                    model.Guid = reader.Value;
                            }
                        }
                    }
                }
            }
        }

        public void WriteXml(object sender)
        {
            System.Xml.XmlWriter writer = sender as System.Xml.XmlWriter;
            if (writer == null)
                return;
            // Blank or whitespace values are left out rather than written as empty attributes.
            if (!StringHelper.IsNullOrWhiteSpace(model.Guid))
                writer.WriteAttributeString(Strings.Get("", 58051), model.Guid);
            if (!StringHelper.IsNullOrWhiteSpace(model.Key))
                writer.WriteAttributeString(Strings.Get("", 60311), model.Key);
        }
    }
}
