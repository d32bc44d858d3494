/*
 * Maps a restriction to the serializer for its runtime type, and provides the reading helpers
 * those serializers share. A derived serializer passes its restriction to the base constructor.
 * While reading, it offers each attribute to ReadLicenseAttributes first and uses ReadTextContent
 * to collect an element's text.
 */
using System;
using System.Text;
using System.Xml;
using Torsavex.Licensing;

/// <summary>
/// Base class used for all restriction serializers.
/// </summary>
internal class RestrictionSerializerBase
{
	private readonly Restriction _target;

	#region Static Methods
	/// <summary>
	/// Creates an serializable object based on the <paramref name="restriction"/> type.
	/// </summary>
	/// <param name="restriction">The restriction to serialize.</param>
	/// <returns></returns>
	public static ILicenseSerializable CreateSerializer(Restriction restriction)
	{
		// The type tests run in this order and the first match wins; any other type yields null,
		// so callers must check the result.
		if (restriction is BetaRestriction)
			return new AttributeConstants((BetaRestriction)restriction);

		if (restriction is DomainRestriction)
			return new DomainRestrictionXmlSerializer((DomainRestriction)restriction);

		if (restriction is HardwareRestriction)
			return new HardwareRestrictionXmlSerializer((HardwareRestriction)restriction);

		if (restriction is TrialRestriction)
			return new TrialRestrictionSerializer((TrialRestriction)restriction);

		if (restriction is UsageRestriction)
			return new UsageRestrictionSerializer((UsageRestriction)restriction);

		return null;
	}
	#endregion

	public RestrictionSerializerBase(Restriction target)
	{
		_target = target;
	}

	/// <summary>
	/// Expects the reader to be on an attribute. Returns true only when it stored a shared
	/// attribute; false lets the caller try its own names.
	/// </summary>
	public bool ReadLicenseAttributes(XmlReader context)
	{
		switch (context.Name)
		{
			case Strings.Id:
				_target.Id = context.Value;
				break;
			case Strings.Key:
				// Only the DateTime part of the parsed date is kept, so the offset is dropped.
				_target.ExpireDate = XmlConvert.ToDateTimeOffset(context.Value).DateTime;
				break;
			default:
				return false;
		}
		return true;
	}

	public string ReadTextContent(XmlReader context)
	{
		context.MoveToElement();

		if (context.NodeType == XmlNodeType.Element)
		{
			if (context.IsEmptyElement)
				return String.Empty;

			// Reaching end of input right after a start tag means the content is truncated.
			if (!context.Read())
				throw new InvalidOperationException(Strings.DataSectionInvalid);

			if (context.NodeType == XmlNodeType.EndElement)
				return String.Empty;
		}

		StringBuilder builder = new StringBuilder();

		// Joins adjacent text, CDATA and whitespace nodes, e.g. <Data>a<![CDATA[b]]></Data> gives
		// "ab", and leaves the reader on the first node of any other kind.
		while (context.NodeType == XmlNodeType.Text ||
			context.NodeType == XmlNodeType.CDATA ||
			context.NodeType == XmlNodeType.Whitespace ||
			context.NodeType == XmlNodeType.SignificantWhitespace)
		{
			builder.Append(context.Value);

			if (!context.Read())
				break;
		}

		return builder.ToString();
	}
}
