/*
 * Converts license restriction objects to and from XML, and produces the bytes of an XML document
 * with one element left out. RestrictionSerializer.Create picks a typed serializer from the
 * restriction's runtime type. Each typed serializer's Read scans an XmlReader for its own element,
 * hands every attribute first to the shared ReadCommonAttribute and then to its own switch, and
 * fills child text through ReadElementText. Write emits only the values that are set, as
 * attributes first and then child elements. UnsignedContentWriter copies a document node by node
 * into UTF-16 bytes, using an instance flag to drop one element's subtree.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Base for the typed serializers, holding the restriction and the reading helpers they share.
    /// </summary>
    internal class RestrictionSerializer
    {
        /// <summary>
        /// Subclasses pass the same object here and also keep a typed reference, so values set
        /// through either land on one instance.
        /// </summary>
        private readonly Restriction restriction;

        /// <summary>
        /// Checks the runtime type in a fixed order, so a type deriving from more than one of these
        /// classes gets the first match; any other restriction type yields null, which callers must
        /// handle.
        /// </summary>
        public static ILicenseSerializable Create(Restriction restriction)
        {
            if (restriction is BetaRestriction)
            {
                return new BetaRestrictionSerializer((BetaRestriction) restriction);
            }
            if (restriction is DomainRestriction)
            {
                return new DomainRestrictionSerializer((DomainRestriction) restriction);
            }
            if (restriction is HardwareRestriction)
            {
                return new HardwareRestrictionSerializer((HardwareRestriction) restriction);
            }
            if (restriction is TrialRestriction)
            {
                return new TrialRestrictionSerializer((TrialRestriction) restriction);
            }
            if (restriction is UsageRestriction)
            {
                return new UsageRestrictionSerializer((UsageRestriction) restriction);
            }
            return null;
        }

        public RestrictionSerializer(Restriction restriction)
        {
            this.restriction = restriction;
        }

        /// <summary>
        /// Returns true when the attribute under the reader was one of the two common ones and has
        /// been stored, so the caller's own switch can skip it; any other name is left untouched
        /// and returns false.
        /// </summary>
        public bool ReadCommonAttribute(XmlReader reader)
        {
            string name = reader.Name;
            string str;
            if ((str = name) == EncryptedStrings.Get("", 59189))
            {
                this.restriction.Id = reader.Value;
            }
            else if (str == EncryptedStrings.Get("", 62315))
            {
                // The text is parsed as a DateTimeOffset and only its DateTime part is kept, so
                // the clock time stays as written, the offset is dropped and Kind is Unspecified.
                this.restriction.ExpireDate = new DateTime?(XmlConvert.ToDateTimeOffset(reader.Value).DateTime);
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gathers the text content of the element the reader is on (or whose attribute it is on)
        /// and leaves the reader on the first node that is not text, CDATA or whitespace.
        /// </summary>
        public string ReadElementText(XmlReader reader)
        {
            // Steps back from an attribute to its owning element, since callers arrive here while
            // positioned on attributes.
            reader.MoveToElement();
            if (reader.NodeType == XmlNodeType.Element)
            {
                if (!reader.IsEmptyElement)
                {
                    // A non-empty start element with nothing after it means the input ended early,
                    // which is reported as an error rather than an empty value.
                    if (!reader.Read())
                    {
                        throw new InvalidOperationException(EncryptedStrings.Get("", 58885));
                    }
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        return string.Empty;
                    }
                }
                else
                {
                    // For an empty element such as a self-closing tag there is no child node to
                    // read, so the result is an empty string.
                    return string.Empty;
                }
            }
            StringBuilder builder = new StringBuilder();
            // Joins adjacent text-like nodes, so "a<![CDATA[b]]>c" gives "abc"; a child element or
            // comment stops the loop, so "a<!--n-->b" gives only "a".
            while ((reader.NodeType == XmlNodeType.Text) || (reader.NodeType == XmlNodeType.CDATA) || (reader.NodeType == XmlNodeType.SignificantWhitespace) || (reader.NodeType == XmlNodeType.Whitespace))
            {
                builder.Append(reader.Value);
                if (!reader.Read())
                {
                    break;
                }
            }
            return builder.ToString();
        }
    }

    /// <summary>
    /// Copies XML into a byte array without indentation or declaration, leaving out one element
    /// that is a direct child of the top element, together with everything inside it.
    /// </summary>
    internal sealed class UnsignedContentWriter
    {
        /// <summary>
        /// Set when the left-out element starts and cleared at its end tag; it is shared by every
        /// CopyNode call in a GetBytes run, so nodes in between are dropped.
        /// </summary>
        private bool skippingElement;

        public byte[] GetBytes(XContainer container)
        {
            // The reader is disposed in the finally block even when copying throws.
            XmlReader reader = container.CreateReader();
            try
            {
                return this.GetBytes(reader);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                }
            }
        }

        public byte[] GetBytes(string xml)
        {
            // Comments and processing instructions are stripped at the reader, so they never reach
            // CopyNode.
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreComments = true;
            settings.IgnoreProcessingInstructions = true;
            using (XmlReader reader = XmlReader.Create(new StringReader(xml), settings))
            {
                return this.GetBytes(reader);
            }
        }

        private byte[] GetBytes(XmlReader reader)
        {
            MemoryStream output = new MemoryStream();
            XmlWriterSettings settings = new XmlWriterSettings();
            // UTF-16 output with no declaration and no indentation makes the bytes depend only on
            // the copied nodes.
            settings.Encoding = Encoding.Unicode;
            settings.OmitXmlDeclaration = true;
            settings.Indent = false;
            using (XmlWriter writer = XmlWriter.Create(output, settings))
            {
                while (reader.Read())
                {
                    this.CopyNode(reader, writer);
                }
            }
            // ToArray runs after the using block because disposing the writer flushes its buffered
            // output into the stream.
            return output.ToArray();
        }

        private void CopyNode(XmlReader reader, XmlWriter writer)
        {
            if (!this.skippingElement)
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        // Depth 1 is a child of the top element; the start tag is not written and
                        // the flag makes later nodes be skipped until the matching end tag.
                        if ((reader.Depth == 1) && (reader.LocalName == EncryptedStrings.Get("", 58072)))
                        {
                            this.skippingElement = true;
                            return;
                        }
                        writer.WriteStartElement(reader.Prefix, reader.LocalName, reader.NamespaceURI);
                        writer.WriteAttributes(reader, true);
                        // A non-empty element is closed later by the EndElement case; an empty one
                        // has no end node, so it is closed right away.
                        if (!reader.IsEmptyElement)
                        {
                            return;
                        }
                        writer.WriteEndElement();
                        return;

                    // Node types without a case here, such as comments, plain whitespace and the
                    // XML declaration, are not copied.
                    case XmlNodeType.Text:
                        writer.WriteString(reader.Value);
                        return;

                    case XmlNodeType.SignificantWhitespace:
                        writer.WriteWhitespace(reader.Value);
                        return;

                    case XmlNodeType.CDATA:
                        writer.WriteCData(reader.Value);
                        return;

                    case XmlNodeType.EntityReference:
                        writer.WriteEntityRef(reader.Name);
                        return;

                    case XmlNodeType.ProcessingInstruction:
                        writer.WriteProcessingInstruction(reader.Name, reader.Value);
                        return;

                    case XmlNodeType.DocumentType:
                        writer.WriteDocType(reader.Name, reader.GetAttribute(EncryptedStrings.Get("", 62748)), reader.GetAttribute(EncryptedStrings.Get("", 59445)), reader.Value);
                        return;

                    case XmlNodeType.EndElement:
                        writer.WriteFullEndElement();
                        return;
                }
            }
            else if ((reader.NodeType == XmlNodeType.EndElement) && (reader.LocalName == EncryptedStrings.Get("", 58072)))
            {
                // The end tag of the left-out element is itself not written; copying resumes with
                // the next node.
                this.skippingElement = false;
            }
        }
    }

    /// <summary>
    /// Reads and writes the trial limits: expiry days, run instances, run count, run time and terms
    /// text.
    /// </summary>
    internal sealed class TrialRestrictionSerializer : RestrictionSerializer, ILicenseSerializable
    {
        private readonly TrialRestriction trialRestriction;

        public TrialRestrictionSerializer(TrialRestriction restriction) : base(restriction)
        {
            this.trialRestriction = restriction;
        }

        /// <summary>
        /// Reads every remaining node of the reader, ignoring elements whose names do not match; if
        /// the matching element appears twice, later values overwrite earlier ones.
        /// </summary>
        public void Read(object source)
        {
            XmlReader reader = source as XmlReader;
            if (reader != null)
            {
                while (reader.Read())
                {
                    if (reader.NodeType != XmlNodeType.Element)
                    {
                        continue;
                    }
                    if (reader.Name == EncryptedStrings.Get("", 63101))
                    {
                        int num = 0;
                        // Visits attributes by index; a value that XmlConvert cannot parse throws,
                        // and unknown attribute names are ignored.
                        while (true)
                        {
                            if (num >= reader.AttributeCount)
                            {
                                break;
                            }
                            reader.MoveToAttribute(num);
                            if (!this.ReadCommonAttribute(reader))
                            {
                                string str;
                                switch (str = reader.Name)
                                {
                                    case "days":
                                        this.trialRestriction.ExpireDays = new int?(XmlConvert.ToInt32(reader.Value));
                                        break;

                                    case "instances":
                                        this.trialRestriction.RunInstances = new int?(XmlConvert.ToInt32(reader.Value));
                                        break;

                                    case "runs":
                                        this.trialRestriction.RunCount = new int?(XmlConvert.ToInt32(reader.Value));
                                        break;

                                    case "time":
                                        this.trialRestriction.RunTime = new TimeSpan?(XmlConvert.ToTimeSpan(reader.Value));
                                        break;
                                }
                            }
                            num++;
                        }
                        continue;
                    }
                    if (reader.Name == EncryptedStrings.Get("", 62454))
                    {
                        this.trialRestriction.Terms = this.ReadElementText(reader);
                    }
                }
            }
        }

        /// <summary>
        /// Expects the writer to have an open start element, so the values become attributes of it.
        /// </summary>
        public void Write(object target)
        {
            XmlWriter writer = target as XmlWriter;
            if (writer != null)
            {
                // All attributes are written before the terms element because an XmlWriter cannot
                // add attributes once element content has started.
                if (this.trialRestriction.ExpireDays.HasValue)
                {
                    writer.WriteAttributeString("days", XmlConvert.ToString(this.trialRestriction.ExpireDays.Value));
                }
                if (this.trialRestriction.RunInstances.HasValue)
                {
                    writer.WriteAttributeString("instances", XmlConvert.ToString(this.trialRestriction.RunInstances.Value));
                }
                if (this.trialRestriction.RunCount.HasValue)
                {
                    writer.WriteAttributeString("runs", XmlConvert.ToString(this.trialRestriction.RunCount.Value));
                }
                if (this.trialRestriction.RunTime.HasValue)
                {
                    // XmlConvert writes a TimeSpan as an ISO 8601 duration, so 1 hour 30 minutes
                    // becomes "PT1H30M", the form XmlConvert.ToTimeSpan reads back.
                    writer.WriteAttributeString("time", XmlConvert.ToString(this.trialRestriction.RunTime.Value));
                }
                // Terms that are null, empty or only whitespace are left out, so reading them back
                // leaves Terms unset.
                if (!string.IsNullOrWhiteSpace(this.trialRestriction.Terms))
                {
                    writer.WriteElementString("terms", this.trialRestriction.Terms);
                }
            }
        }
    }

    /// <summary>
    /// Reads and writes usage limits: the usage text, whether a virtual environment is allowed, and
    /// the process list text.
    /// </summary>
    internal sealed class UsageRestrictionSerializer : RestrictionSerializer, ILicenseSerializable
    {
        private readonly UsageRestriction usageRestriction;

        public UsageRestrictionSerializer(UsageRestriction restriction) : base(restriction)
        {
            this.usageRestriction = restriction;
        }

        public void Read(object source)
        {
            XmlReader reader = source as XmlReader;
            if (reader != null)
            {
                while (reader.Read())
                {
                    if (reader.NodeType != XmlNodeType.Element)
                    {
                        continue;
                    }
                    if (reader.Name == EncryptedStrings.Get("", 59910))
                    {
                        int num = 0;
                        while (true)
                        {
                            if (num >= reader.AttributeCount)
                            {
                                break;
                            }
                            reader.MoveToAttribute(num);
                            if (!this.ReadCommonAttribute(reader))
                            {
                                string str;
                                switch (str = reader.Name)
                                {
                                    // Both attribute names set the same property; if both are
                                    // present, the one later in the attribute order wins.
                                    case "allowInVirtualMachine":
                                        // XmlConvert.ToBoolean accepts "true", "false", "1" and
                                        // "0", and throws on anything else.
                                        this.usageRestriction.CanRunInVirtualEnvironment = new bool?(XmlConvert.ToBoolean(reader.Value));
                                        break;

                                    case "canRunInVirtualMachine":
                                        this.usageRestriction.CanRunInVirtualEnvironment = new bool?(XmlConvert.ToBoolean(reader.Value));
                                        break;

                                    case "usage":
                                        this.usageRestriction.Usage = reader.Value;
                                        break;
                                }
                            }
                            num++;
                        }
                        continue;
                    }
                    if (reader.Name == EncryptedStrings.Get("", 63382))
                    {
                        // The process list is taken as the element's whole text content, as
                        // gathered by ReadElementText.
                        this.usageRestriction.ProcessList = this.ReadElementText(reader);
                    }
                }
            }
        }

        /// <summary>
        /// Attributes come before the child element, as XmlWriter requires, and values that are not
        /// set are not written.
        /// </summary>
        public void Write(object target)
        {
            XmlWriter writer = target as XmlWriter;
            if (writer != null)
            {
                if (!string.IsNullOrWhiteSpace(this.usageRestriction.Usage))
                {
                    writer.WriteAttributeString(EncryptedStrings.Get("", 60366), this.usageRestriction.Usage);
                }
                if (this.usageRestriction.CanRunInVirtualEnvironment.HasValue)
                {
                    // XmlConvert writes the flag as "true" or "false".
                    writer.WriteAttributeString(EncryptedStrings.Get("", 57934), XmlConvert.ToString(this.usageRestriction.CanRunInVirtualEnvironment.Value));
                }
                if (!string.IsNullOrWhiteSpace(this.usageRestriction.ProcessList))
                {
                    writer.WriteElementString(EncryptedStrings.Get("", 59793), this.usageRestriction.ProcessList);
                }
            }
        }
    }
}
