/*
 * Reads and writes the trial-specific values of a TrialRestriction as XML. On reading, it walks
 * the whole input: attributes of the Trial element fill the numeric and time limits, and a Data
 * element's text becomes Terms. On writing, it emits the limits as attributes of the element the
 * caller has open, then Terms as a child element.
 */
using System;
using System.Xml;
using Torsavex.Licensing;

/// <summary>
/// Provides serialization for the <see cref="TrialRestriction"/> object.
/// </summary>
internal sealed class TrialRestrictionSerializer : RestrictionSerializerBase, ILicenseSerializable
{
	/// <summary>
	/// Same object the base class holds, kept here with its concrete type so the trial fields can
	/// be reached.
	/// </summary>
	private readonly TrialRestriction _target;

	public TrialRestrictionSerializer(TrialRestriction target) : base(target)
	{
		_target = target;
	}

	#region ILicenseSerializable Members
	/// <summary>
	/// Read the license from the LicenseReader, initializing all variables.
	/// </summary>
	public void Read(object context)
	{
		// Any context that is not an XmlReader is silently ignored.
		if (context is XmlReader)
			Read(context as XmlReader);
	}

	/// <summary>
	/// Adds XML to the specfied <see cref="XmlWriter"/>.
	/// </summary>
	/// <param name="context"></param>
	public void Write(object context)
	{
		XmlWriter writer;
		if (!(null == (writer = context as XmlWriter)))
		{
			// Null limits are left out, so reading back leaves them null. The attributes must come
			// before WriteElementString, because XmlWriter accepts no attributes once element
			// content has begun.
			if (_target.ExpireDays != null)
				writer.WriteAttributeString(Strings.Days, XmlConvert.ToString(_target.ExpireDays.Value));

			if (_target.RunInstances != null)
				writer.WriteAttributeString(Strings.Instances, XmlConvert.ToString(_target.RunInstances.Value));

			if (_target.RunCount != null)
				writer.WriteAttributeString(Strings.Count, XmlConvert.ToString(_target.RunCount.Value));

			if (_target.RunTime != null)
				writer.WriteAttributeString(Strings.Time, XmlConvert.ToString(_target.RunTime.Value));

			if (!ArrayCheck.IsNullOrEmpty(_target.Terms))
				writer.WriteElementString(Strings.Data, _target.Terms);
		}
	}
	#endregion

	private void Read(XmlReader reader)
	{
		while (reader.Read())
		{
			if (reader.NodeType == XmlNodeType.Element)
			{
				if (reader.Name == Strings.Trial)
				{
					// Attributes are visited by index; names neither the base class nor this
					// switch knows are skipped.
					for (int i = 0; i < reader.AttributeCount; i++)
					{
						reader.MoveToAttribute(i);
						if (ReadLicenseAttributes(reader)) continue;
						switch (reader.Name)
						{
							case Strings.Days:
								_target.ExpireDays = XmlConvert.ToInt32(reader.Value);
								break;
							case Strings.Instances:
								_target.RunInstances = XmlConvert.ToInt32(reader.Value);
								break;
							case Strings.Count:
								_target.RunCount = XmlConvert.ToInt32(reader.Value);
								break;
							case Strings.Time:
								// Expects an XML duration, e.g. 90 minutes is written by Write as
								// "PT1H30M" and parsed back here.
								_target.RunTime = XmlConvert.ToTimeSpan(reader.Value);
								break;
						}
					}
				}
				else if (reader.Name == Strings.Data)
				{
					_target.Terms = ReadTextContent(reader);
				}
			}
		}
	}
}
