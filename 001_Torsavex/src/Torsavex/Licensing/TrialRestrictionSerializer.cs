/*
 * Reads and writes a trial restriction as XML. Read scans to the end of the reader, taking the
 * common and trial attributes from the restriction element and the terms text from a child
 * element. Write emits only the values that are set, as attributes followed by a terms element, so
 * the caller must already have opened the element and written no content into it.
 */
using System.Xml;

namespace Torsavex.Licensing
{
	internal sealed class TrialRestrictionSerializer : RestrictionSerializer, ILicenseSerializable
	{
		private readonly TrialRestriction trialRestriction;

		public TrialRestrictionSerializer(TrialRestriction trialRestriction)
			: base(trialRestriction)
		{
			this.trialRestriction = trialRestriction;
		}

		public void Read(object source)
		{
			XmlReader xmlReader = source as XmlReader;
			// A source that is not an XmlReader is ignored and leaves the restriction unchanged.
			if (xmlReader == null)
			{
				return;
			}
			// The loop runs until the reader is exhausted, not just to the end of the restriction
			// element.
			while (xmlReader.Read())
			{
				if (xmlReader.NodeType != XmlNodeType.Element)
				{
					continue;
				}
				if (xmlReader.Name == efcrdmng.cwdobbgf("?\u0012\u0006Y\u0019PX^_wq}|{__Y\u000f,,3384*>r2+9 %", 61198))
				{
					for (int i = 0; i < xmlReader.AttributeCount; i++)
					{
						xmlReader.MoveToAttribute(i);
						// The common id and expiry attributes are tried first; any attribute they
						// do not consume is checked against the trial names, and unknown names are
						// ignored.
						if (ReadRestrictionAttribute(xmlReader))
						{
							continue;
						}
						string name = xmlReader.Name;
						if (name == efcrdmng.cwdobbgf("\u0003/03\"#= bd<\u0007\u001d\u0015$ ", 60834))
						{
							// XmlConvert throws on text that is not an integer, and the exception
							// propagates out of Read.
							trialRestriction.ExpireDays = XmlConvert.ToInt32(xmlReader.Value);
						}
						else if (name == efcrdmng.cwdobbgf("\r. >.;> ak\u0007czKMP<\\", 60182))
						{
							trialRestriction.RunInstances = XmlConvert.ToInt32(xmlReader.Value);
						}
						else if (name == efcrdmng.cwdobbgf("M7.>3)- rw~+ap\u007fXZQ", 61918))
						{
							trialRestriction.RunCount = XmlConvert.ToInt32(xmlReader.Value);
						}
						else if (name == efcrdmng.cwdobbgf("\r. >.;> ak8~ \u007fx|{tvX^9h\u001e\u001f\u001d /5&\"", 58754))
						{
							// ToTimeSpan expects an xsd:duration, so "PT1H30M" reads as 90
							// minutes.
							trialRestriction.RunTime = XmlConvert.ToTimeSpan(xmlReader.Value);
						}
					}
				}
				else if (xmlReader.Name == efcrdmng.cwdobbgf("\u000e,45 /9)(kkmnsu~", 61809))
				{
					// ReadElementText moves the reader past the text, so the next Read continues
					// after it.
					trialRestriction.Terms = ReadElementText(xmlReader);
				}
			}
		}

		public void Write(object target)
		{
			XmlWriter xmlWriter = target as XmlWriter;
			if (xmlWriter == null)
			{
				return;
			}
			// All attributes are written before the terms element because an XmlWriter accepts
			// attributes only before element content.
			if (trialRestriction.ExpireDays.HasValue)
			{
				xmlWriter.WriteAttributeString(efcrdmng.cwdobbgf(",$ JHAATAHD", 60249), XmlConvert.ToString(trialRestriction.ExpireDays.Value));
			}
			if (trialRestriction.RunInstances.HasValue)
			{
				xmlWriter.WriteAttributeString(efcrdmng.cwdobbgf("34(+<#.72", 62504), XmlConvert.ToString(trialRestriction.RunInstances.Value));
			}
			if (trialRestriction.RunCount.HasValue)
			{
				xmlWriter.WriteAttributeString(efcrdmng.cwdobbgf("\u0006\u0015\u0011\u000222/*89&", 60403), XmlConvert.ToString(trialRestriction.RunCount.Value));
			}
			if (trialRestriction.RunTime.HasValue)
			{
				// A TimeSpan is written in duration form, so 90 minutes becomes PT1H30M, which is
				// the form Read parses.
				xmlWriter.WriteAttributeString(efcrdmng.cwdobbgf("%+71?12 '>5?'*", 60503), XmlConvert.ToString(trialRestriction.RunTime.Value));
			}
			if (!efcrdmct.uqpgoenj(trialRestriction.Terms))
			{
				xmlWriter.WriteElementString(efcrdmng.cwdobbgf("!5-<-4.$", 57864), trialRestriction.Terms);
			}
		}
	}
}
