using System.Xml;
using Torsavex.Licensing;

/// <summary>
/// Reads and writes the license usage restrictions as XML.
/// </summary>
internal sealed class UsageRestrictionSerializer : RestrictionSerializerBase, ILicenseSerializable
{
    #region Variables

    /// <summary>
    /// Stores the restriction that is read or written.
    /// </summary>
    private readonly UsageRestriction restriction;

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="UsageRestrictionSerializer"/> class.
    /// </summary>
    /// <param name="restriction">The restriction to serialize.</param>
    public UsageRestrictionSerializer(UsageRestriction restriction) : base(restriction)
    {
        this.restriction = restriction;
    }

    /// <summary>
    /// Writes an XML from the specified XML writer.
    /// </summary>
    /// <param name="context">The <see cref="XmlWriter"/> context.</param>
    public void Write(object context)
    {
        var writer = context as XmlWriter;
        if (writer != null)
        {
            if (!ArrayCheck.IsNullOrEmpty(this.restriction.Usage))
            {
                writer.WriteAttributeString("Usage", this.restriction.Usage);
            }

            if (this.restriction.CanRunInVirtualEnvironment.HasValue)
            {
                writer.WriteAttributeString("CanRunInVirtualEnvironment", XmlConvert.ToString(this.restriction.CanRunInVirtualEnvironment.Value));
            }

            if (!ArrayCheck.IsNullOrEmpty(this.restriction.ProcessList))
            {
                writer.WriteElementString("ProcessList", this.restriction.ProcessList);
            }
        }
    }

    /// <summary>
    /// Reads an XML from the specified XML reader.
    /// </summary>
    /// <param name="context">The <see cref="XmlReader"/> context.</param>
    public void Read(object context)
    {
        var reader = context as XmlReader;
        while (reader != null && reader.Read())
        {
            if (reader.NodeType == XmlNodeType.Element)
            {
                if (reader.Name == "UsageRestriction")
                {
                    for (int i = 0; i < reader.AttributeCount; i++)
                    {
                        reader.MoveToAttribute(i);
                        if (this.ReadLicenseAttributes(reader))
                        {
                            continue;
                        }

                        string name = reader.Name;
                        if (name == StringLookup.GetString(string.Empty, 57739) || name == "CanRunInVirtualEnvironment")
                        {
                            this.restriction.CanRunInVirtualEnvironment = XmlConvert.ToBoolean(reader.Value);
                        }
                        else if (name == "Usage")
                        {
                            this.restriction.Usage = reader.Value;
                        }
                    }
                }
                else if (reader.Name == "ProcessList")
                {
                    this.restriction.ProcessList = this.ReadTextContent(reader);
                }
            }
        }
    }
}
