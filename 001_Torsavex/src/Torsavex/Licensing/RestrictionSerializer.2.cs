/*
 * Base class for the restriction serializers: Create picks a subclass from the restriction's
 * runtime type, and subclasses use the shared helpers to read the common id and expiry attributes
 * and to collect an element's text. Create returns null for any restriction that matches none of
 * its type tests.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;

namespace Torsavex.Licensing
{
	internal class RestrictionSerializer
	{
		private readonly Restriction restriction;

		public static ILicenseSerializable Create(Restriction restriction)
		{
			// The first matching type test wins, so a subclass of one of these types gets that
			// type's serializer.
			if (restriction is BetaRestriction)
			{
				return new BetaRestrictionSerializer((BetaRestriction)restriction);
			}
			if (restriction is DomainRestriction)
			{
				return new DomainRestrictionSerializer((DomainRestriction)restriction);
			}
			if (restriction is HardwareRestriction)
			{
				return new HardwareRestrictionSerializer((HardwareRestriction)restriction);
			}
			if (restriction is TrialRestriction)
			{
				return new TrialRestrictionSerializer((TrialRestriction)restriction);
			}
			if (restriction is UsageRestriction)
			{
				return new UsageRestrictionSerializer((UsageRestriction)restriction);
			}
			return null;
		}

		public RestrictionSerializer(Restriction restriction)
		{
			this.restriction = restriction;
		}

		/// <summary>
		/// The reader must be positioned on an attribute; a true result tells the caller the
		/// attribute was consumed and needs no further checks.
		/// </summary>
		public bool ReadRestrictionAttribute(XmlReader reader)
		{
			string name = reader.Name;
			if (name == efcrdmng.cwdobbgf("\u0006\u0015\u0015\n\u0001\u00045GQDG)[VNNMQLEI", 59762))
			{
				restriction.Id = reader.Value;
				return true;
			}
			if (name == efcrdmng.cwdobbgf("\u0006\u0015\u0000\u0016\u0013F/\\W@]UQ@OqtjmnzpXUE", 59767))
			{
				// The value is parsed with its offset and then only the clock time is kept, so
				// 10:00+02:00 becomes 10:00 with the offset dropped.
				restriction.ExpireDate = new DateTime?(XmlConvert.ToDateTimeOffset(reader.Value).DateTime);
				return true;
			}
			return false;
		}

		public string ReadElementText(XmlReader reader)
		{
			// MoveToElement returns from an attribute to its owning element, so this works when
			// called in the middle of an attribute scan.
			reader.MoveToElement();
			if (reader.NodeType == XmlNodeType.Element)
			{
				if (reader.IsEmptyElement)
				{
					return string.Empty;
				}
				if (!reader.Read())
				{
					throw new InvalidOperationException(efcrdmng.cwdobbgf("\u0005%\08H<NHI/[[LS[]PXV(]vpqbiegymsXywl4pia\u007f%7>", 63546));
				}
				if (reader.NodeType == XmlNodeType.EndElement)
				{
					return string.Empty;
				}
			}
			StringBuilder stringBuilder = new StringBuilder();
			// Text is collected until the first node of another kind, such as a child element or
			// the end tag, and the reader is left on that node.
			while (reader.NodeType == XmlNodeType.Text
				|| reader.NodeType == XmlNodeType.CDATA
				|| reader.NodeType == XmlNodeType.Whitespace
				|| reader.NodeType == XmlNodeType.SignificantWhitespace)
			{
				stringBuilder.Append(reader.Value);
				if (!reader.Read())
				{
					break;
				}
			}
			return stringBuilder.ToString();
		}
	}
}
