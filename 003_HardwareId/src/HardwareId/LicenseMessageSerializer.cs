/*
 * Maps a LicenseMessageModel to and from XML, with Message as plain text and Data as a byte array
 * carried in Base64. ReadXml scans every node, passing one element's attributes to the base Read
 * and filling Message and Data from two child elements. WriteXml writes each element only when it
 * has content.
 */
namespace HardwareId
{
    using System;
    using System.Management;

    sealed class LicenseMessageSerializer : ModelSerializerBase, IModelSerializer
    {
        private readonly LicenseMessageModel model;

        public LicenseMessageSerializer(LicenseMessageModel modelLicense)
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
                    if (reader.Name == Strings.Get("", 60690))
                    {
                        for (int i = 0; i < reader.AttributeCount; ++i)
                        {
                            reader.MoveToAttribute(i);
                            Read(reader);
                        }
                    }
                    else if (reader.Name == Strings.Get("", 63621))
                    {
                        model.Message = ReadString(reader);
                    }
                    else if (reader.Name == Strings.Get("", 58786))
                    {
                        // Blank text leaves Data unchanged; non-blank text that is not valid
                        // Base64 makes Convert.FromBase64String throw a FormatException.
                        string base64String = ReadString(reader);
                        if (!StringHelper.IsNullOrWhiteSpace(base64String))
                            model.Data = Convert.FromBase64String(base64String);
                    }
                }
            }
        }

        public void WriteXml(object sender)
        {
            System.Xml.XmlWriter writer = sender as System.Xml.XmlWriter;
            if (writer == null)
                return;
            if (!StringHelper.IsNullOrWhiteSpace(model.Message))
                writer.WriteElementString(Strings.Get("", 61798), model.Message);
            // Null and zero-length data both end the method here, so no empty element is written.
            if (model.Data == null || model.Data.Length == 0)
                return;
            // For example, the bytes 1, 2, 3 are written as the text AQID.
            writer.WriteElementString(Strings.Get("", 59978), Convert.ToBase64String(model.Data));
        }
    }
}
