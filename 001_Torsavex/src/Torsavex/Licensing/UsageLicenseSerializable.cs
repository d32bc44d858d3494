/*
 * Reads and writes the XML form of a usage restriction, filling the UsageRestriction passed in.
 * Read takes the common attributes, the virtual-environment flag and usage from r-prop attributes,
 * and the process list from the s-prop element; Write emits the set values as attributes followed
 * by a processList element.
 */
using System.Xml;

namespace Torsavex.Licensing
{
    internal sealed class UsageLicenseSerializable
        : LicenseReaderInternal, ILicenseSerializable
    {
        private readonly UsageRestriction pLicense;

        public UsageLicenseSerializable(UsageRestriction l)
            : base(l)
        {
            pLicense = l;
        }


        public void Read(object value)
        {
            XmlReader r = value as XmlReader;

            if (r == null)
            {
                return;
            }

            while (r.Read())
            {
                if (r.NodeType == XmlNodeType.Element)
                {
                    if (r.Name == "r-prop")
                    {
                        for (int i = 0; i < r.AttributeCount; ++i)
                        {
                            r.MoveToAttribute(i);

                            if (ReadRestrictionCommonAttribute(r))
                            {
                                continue;
                            }

                            switch (r.Name)
                            {
                                // Both attribute names set the same property, so when both appear
                                // the one later in attribute order wins.
                                case "can-run-in-virtual-environment":
                                    // XmlConvert.ToBoolean accepts true, false, 1 and 0 and throws
                                    // on any other text.
                                    pLicense.CanRunInVirtualEnvironment = XmlConvert.ToBoolean(r.Value);
                                    break;

                                case "run-in-virtual-environment":
                                    pLicense.CanRunInVirtualEnvironment = XmlConvert.ToBoolean(r.Value);
                                    break;

                                case "usage":
                                    pLicense.Usage = r.Value;
                                    break;
                            }
                        }
                    }
                    else if (r.Name == "s-prop")
                    {
                        // ReadValue joins text and CDATA pieces, so a list split across them comes
                        // back as one string.
                        pLicense.ProcessList = ReadValue(r);
                    }
                }
            }
        }

        /// <summary>
        /// Attributes are written before processList because writing that element closes the
        /// enclosing start tag.
        /// </summary>
        public void Write(object value)
        {
            var w = value as XmlWriter;

            if (w == null)
            {
                return;
            }

            if (!string.IsNullOrEmpty(pLicense.Usage))
            {
                w.WriteAttributeString("usage", pLicense.Usage);
            }

            // Only the can-run-in-virtual-environment name is written, although Read accepts
            // either name.
            if (pLicense.CanRunInVirtualEnvironment.HasValue)
            {
                w.WriteAttributeString("can-run-in-virtual-environment", XmlConvert.ToString(pLicense.CanRunInVirtualEnvironment.Value));
            }

            if (!string.IsNullOrEmpty(pLicense.ProcessList))
            {
                w.WriteElementString("processList", pLicense.ProcessList);
            }
        }
    }
}
