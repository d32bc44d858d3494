/*
 * Reads and writes the XML form of a trial restriction, filling the TrialRestriction passed in.
 * Read walks the whole reader, taking id, expire and the trial limits from r-prop attributes and
 * the terms text from the s-prop element; Write emits only the values that are set.
 */
using System.Xml;

namespace Torsavex.Licensing
{
    internal sealed class TrialLicenseSerializable
         : LicenseReaderInternal, ILicenseSerializable
    {
        private readonly TrialRestriction pLicense;

        public TrialLicenseSerializable(TrialRestriction l)
            : base(l)
        {
            pLicense = l;
        }

        /// <summary>
        /// A value that is not an XmlReader leaves the restriction unchanged.
        /// </summary>
        public void Read(object value)
        {
            var r = value as XmlReader;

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

                            // The base class handles the common attributes; names matched by
                            // neither are skipped.
                            if (ReadRestrictionCommonAttribute(r))
                            {
                                continue;
                            }

                            switch (r.Name)
                            {
                                case "expire-days":
                                    // XmlConvert.ToInt32 throws on non-numeric or out-of-range
                                    // text, so a malformed count stops the whole read.
                                    pLicense.ExpireDays = XmlConvert.ToInt32(r.Value);
                                    break;

                                case "run-instances":
                                    pLicense.RunInstances = XmlConvert.ToInt32(r.Value);
                                    break;

                                case "run-count":
                                    pLicense.RunCount = XmlConvert.ToInt32(r.Value);
                                    break;

                                case "run-time":
                                    // run-time is an xsd:duration, so PT1H30M becomes one hour and
                                    // thirty minutes.
                                    pLicense.RunTime = XmlConvert.ToTimeSpan(r.Value);
                                    break;
                            }
                        }
                    }
                    else if (r.Name == "s-prop")
                    {
                        pLicense.Terms = ReadValue(r);
                    }
                }
            }
        }

        /// <summary>
        /// The writer must already be inside an open start tag, since attributes are written first;
        /// the terms element that follows closes that tag, so the attribute writes must stay ahead
        /// of it.
        /// </summary>
        public void Write(object value)
        {
            var w = value as XmlWriter;
            if (w == null)
            {
                return;
            }

            if (pLicense.ExpireDays.HasValue)
            {
                w.WriteAttributeString("expire-days", XmlConvert.ToString(pLicense.ExpireDays.Value));
            }

            if (pLicense.RunInstances.HasValue)
            {
                w.WriteAttributeString("run-instances", XmlConvert.ToString(pLicense.RunInstances.Value));
            }

            if (pLicense.RunCount.HasValue)
            {
                w.WriteAttributeString("run-count", XmlConvert.ToString(pLicense.RunCount.Value));
            }

            if (pLicense.RunTime.HasValue)
            {
                w.WriteAttributeString("run-time", XmlConvert.ToString(pLicense.RunTime.Value));
            }

            if (!string.IsNullOrEmpty(pLicense.Terms))
            {
                w.WriteElementString("terms", pLicense.Terms);
            }
        }
    }
}
