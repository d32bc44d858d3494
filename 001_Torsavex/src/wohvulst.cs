/*
 * Turns wildcard text into regular expressions, reads and writes XML for three kinds of license
 * restriction, supplies an XML license builder, and filters licenses by the assembly of a given
 * type. Each serializer's Read walks the remaining XML elements and copies matching attribute
 * values or element content into its restriction object. Its Write emits only values that rmjbtvtr
 * does not flag. AssemblyLicenseFilter yields licenses lazily and uses WildcardRegex when an
 * assembly entry's name contains wildcard characters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using Torsavex.Licensing;

/// <summary>
/// Regex subclass whose constructors compile ToPattern's output, so the wildcard text is never used
/// as a raw pattern.
/// </summary>
internal sealed class WildcardRegex : Regex
{
	/// <summary>
	/// Regex.Escape first makes every metacharacter literal. Two escaped sequences are then swapped
	/// for replacement fragments, and a fixed prefix and suffix are added. Because the replacements
	/// run after escaping, they have to match the escaped forms, not the raw wildcard characters.
	/// </summary>
	public static string ToPattern(string wildcard)
	{
		return wohvumdg.wwilrnpc("", 62173) + Regex.Escape(wildcard).Replace(wohvumdg.wwilrnpc("", 62086), wohvumdg.wwilrnpc("", 62981)).Replace(wohvumdg.wwilrnpc("", 61454), wohvumdg.wwilrnpc("", 60388)) + wohvumdg.wwilrnpc("", 59994);
	}

	/// <summary>
	/// Returns true when value contains any character of a fixed set. A null value throws here,
	/// because IndexOfAny is called on it.
	/// </summary>
	public static bool HasWildcards(string value)
	{
		return !(value.IndexOfAny(wohvumdg.wwilrnpc("", 58631).ToCharArray()) == -1);
	}

	public WildcardRegex(string wildcard) : base(ToPattern(wildcard))
	{
	}

	public WildcardRegex(string wildcard, RegexOptions options) : base(ToPattern(wildcard), options)
	{
	}
}

internal sealed class BetaRestrictionSerializer : wohvultb, ILicenseSerializable
{
	private readonly BetaRestriction _restriction;

	public BetaRestrictionSerializer(BetaRestriction restriction) : base(restriction)
	{
		_restriction = restriction;
	}

	/// <summary>
	/// Reads until the reader is exhausted, so it consumes the rest of the stream. An argument that
	/// is not an XmlReader is ignored without error.
	/// </summary>
	public void Read(object reader)
	{
		XmlReader xmlReader = reader as XmlReader;
		if (xmlReader == null)
		{
			return;
		}
		while (xmlReader.Read())
		{
			if (xmlReader.NodeType != XmlNodeType.Element)
			{
				continue;
			}
			if (xmlReader.Name == wohvumdg.wwilrnpc("", 60959))
			{
				for (int i = 0; i < xmlReader.AttributeCount; i++)
				{
					xmlReader.MoveToAttribute(i);
					// When gegjycrn returns true, the attribute counts as handled and is not
					// compared against the BuildType attribute name.
					if (gegjycrn(xmlReader))
					{
						continue;
					}
					if (xmlReader.Name == wohvumdg.wwilrnpc("", 61674))
					{
						_restriction.BuildType = xmlReader.Value;
					}
				}
			}
			else if (xmlReader.Name == wohvumdg.wwilrnpc("", 61770))
			{
				// RecentChanges comes from the element's content through gegjycro, not from an
				// attribute.
				_restriction.RecentChanges = gegjycro(xmlReader);
			}
		}
	}

	/// <summary>
	/// The attribute is written before the element because XmlWriter accepts no attributes after
	/// child content. The writer must therefore be inside an open start element when Write is
	/// called.
	/// </summary>
	public void Write(object writer)
	{
		XmlWriter xmlWriter = writer as XmlWriter;
		if (xmlWriter == null)
		{
			return;
		}
		if (!wohvulss.rmjbtvtr(_restriction.BuildType))
		{
			xmlWriter.WriteAttributeString(wohvumdg.wwilrnpc("", 58165), _restriction.BuildType);
		}
		if (!wohvulss.rmjbtvtr(_restriction.RecentChanges))
		{
			xmlWriter.WriteElementString(wohvumdg.wwilrnpc("", 59264), _restriction.RecentChanges);
		}
	}
}

internal sealed class DomainRestrictionSerializer : wohvultb, ILicenseSerializable
{
	private readonly DomainRestriction _restriction;

	public DomainRestrictionSerializer(DomainRestriction restriction) : base(restriction)
	{
		_restriction = restriction;
	}

	public void Read(object reader)
	{
		XmlReader xmlReader = reader as XmlReader;
		if (xmlReader == null)
		{
			return;
		}
		while (xmlReader.Read())
		{
			if (xmlReader.NodeType != XmlNodeType.Element)
			{
				continue;
			}
			// Only elements with one specific name are examined. All other elements and their
			// attributes are skipped.
			if (xmlReader.Name != wohvumdg.wwilrnpc("", 57667))
			{
				continue;
			}
			for (int i = 0; i < xmlReader.AttributeCount; i++)
			{
				xmlReader.MoveToAttribute(i);
				if (gegjycrn(xmlReader))
				{
					continue;
				}
				string name = xmlReader.Name;
				if (name == wohvumdg.wwilrnpc("", 60507))
				{
					_restriction.Domain = xmlReader.Value;
				}
				else if (name == wohvumdg.wwilrnpc("", 59637))
				{
					_restriction.Role = xmlReader.Value;
				}
				else if (name == wohvumdg.wwilrnpc("", 60287))
				{
					_restriction.Role = xmlReader.Value;
				}
			}
		}
	}

	/// <summary>
	/// Both values are written as attributes, so the caller must not have written any child content
	/// to the current element before this call.
	/// </summary>
	public void Write(object writer)
	{
		XmlWriter xmlWriter = writer as XmlWriter;
		if (xmlWriter == null)
		{
			return;
		}
		if (!wohvulss.rmjbtvtr(_restriction.Domain))
		{
			xmlWriter.WriteAttributeString(wohvumdg.wwilrnpc("", 61381), _restriction.Domain);
		}
		if (!wohvulss.rmjbtvtr(_restriction.Role))
		{
			xmlWriter.WriteAttributeString(wohvumdg.wwilrnpc("", 58269), _restriction.Role);
		}
	}
}

internal sealed class HardwareRestrictionSerializer : wohvultb, ILicenseSerializable
{
	private readonly HardwareRestriction _restriction;

	public HardwareRestrictionSerializer(HardwareRestriction restriction) : base(restriction)
	{
		_restriction = restriction;
	}

	public void Read(object reader)
	{
		XmlReader xmlReader = reader as XmlReader;
		if (xmlReader == null)
		{
			return;
		}
		while (xmlReader.Read())
		{
			if (xmlReader.NodeType != XmlNodeType.Element)
			{
				continue;
			}
			if (xmlReader.Name == wohvumdg.wwilrnpc("", 63220))
			{
				for (int i = 0; i < xmlReader.AttributeCount; i++)
				{
					xmlReader.MoveToAttribute(i);
					// The result of gegjycrn is ignored here. Every attribute of this element is
					// passed to it and nothing else is read from them.
					gegjycrn(xmlReader);
				}
			}
			else if (xmlReader.Name == wohvumdg.wwilrnpc("", 59171))
			{
				_restriction.HardwareKey = gegjycro(xmlReader);
			}
			else if (xmlReader.Name == wohvumdg.wwilrnpc("", 62661))
			{
				// Empty or missing text leaves Data unchanged. Non-empty text must be valid
				// Base64, or Convert.FromBase64String throws a FormatException.
				string text = gegjycro(xmlReader);
				if (!wohvulss.rmjbtvtr(text))
				{
					_restriction.Data = Convert.FromBase64String(text);
				}
			}
		}
	}

	public void Write(object writer)
	{
		XmlWriter xmlWriter = writer as XmlWriter;
		if (xmlWriter == null)
		{
			return;
		}
		if (!wohvulss.rmjbtvtr(_restriction.HardwareKey))
		{
			xmlWriter.WriteElementString(wohvumdg.wwilrnpc("", 61779), _restriction.HardwareKey);
		}
		// Null and zero-length Data are both skipped, so neither produces an element.
		if (_restriction.Data != null && _restriction.Data.Length != 0)
		{
			xmlWriter.WriteElementString(wohvumdg.wwilrnpc("", 63305), Convert.ToBase64String(_restriction.Data));
		}
	}
}

/// <summary>
/// Returns a new XmlLicenseBuilder on each call, so builders are never shared between callers.
/// </summary>
internal sealed class XmlLicenseBuilderProvider : ILicenseBuilderProvider<XmlLicense>, ILicenseBuilderProvider
{
	public ILicenseBuilder GetLicenseBuilder()
	{
		return new XmlLicenseBuilder();
	}
}

/// <summary>
/// Enumerable that passes through only the licenses allowed for one assembly. The filtering runs
/// again each time the sequence is enumerated.
/// </summary>
internal sealed class AssemblyLicenseFilter : IEnumerable<ILicense>, IEnumerable
{
	private IEnumerable _licenses;

	private wohvulsa _assemblyName;

	/// <summary>
	/// A null type disables filtering, and the input sequence itself is returned.
	/// </summary>
	public static IEnumerable<ILicense> Filter(IEnumerable<ILicense> licenses, Type type)
	{
		if (type == null)
		{
			return licenses;
		}
		return new AssemblyLicenseFilter(licenses, type);
	}

	private AssemblyLicenseFilter(IEnumerable licenses, Type type)
	{
		if (licenses == null)
		{
			throw new ArgumentNullException(wohvumdg.wwilrnpc("", 62202));
		}
		_licenses = licenses;
		// The type's AssemblyQualifiedName is parsed once, by wohvulsb.owyyjfsh, and the resulting
		// hxskcpav is reused for every license compared.
		_assemblyName = wohvulsb.owyyjfsh(type.AssemblyQualifiedName).hxskcpav;
	}

	public IEnumerator<ILicense> GetEnumerator()
	{
		foreach (ILicense license in _licenses)
		{
			// A license whose Assemblies is null or empty applies to any assembly and is always
			// yielded.
			if (license.Assemblies != null && license.Assemblies.Count != 0 && !MatchesAssembly(license))
			{
				continue;
			}
			yield return license;
		}
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	/// <summary>
	/// Checks each entry in order: name, then ejgamloe, then ejgamlod. It returns true at the first
	/// entry that passes all three, and any failed check moves on to the next entry. A null license
	/// throws ArgumentNullException.
	/// </summary>
	private bool MatchesAssembly(ILicense license)
	{
		if (license == null)
		{
			throw new ArgumentNullException(wohvumdg.wwilrnpc("", 59010));
		}
		IEnumerator<string> enumerator = license.Assemblies.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				wohvulsa candidate = wohvulsa.scksrfxg(enumerator.Current);
				// Names are compared ignoring case. A mismatched entry can still match if its name
				// contains wildcards and the regex built from it matches the assembly name.
				if (!string.Equals(_assemblyName.ejgamlob, candidate.ejgamlob, StringComparison.OrdinalIgnoreCase))
				{
					if (!WildcardRegex.HasWildcards(candidate.ejgamlob))
					{
						continue;
					}
					if (!new WildcardRegex(candidate.ejgamlob).IsMatch(_assemblyName.ejgamlob))
					{
						continue;
					}
				}
				// An entry with a null ejgamloe accepts any value. An entry that sets ejgamloe
				// fails when the assembly has no value for it.
				if (candidate.ejgamloe != null)
				{
					if (_assemblyName.ejgamloe == null)
					{
						continue;
					}
					if (!candidate.ejgamloe.Equals(_assemblyName.ejgamloe, StringComparison.OrdinalIgnoreCase))
					{
						continue;
					}
				}
				if (candidate.ejgamlod != null)
				{
					if (_assemblyName.ejgamlod == null)
					{
						continue;
					}
					wohvulsn versionRange;
					// An entry whose ejgamlod cannot be parsed by fekjqkhi is skipped rather than
					// causing an exception.
					if (!wohvulsn.fekjqkhi(candidate.ejgamlod, out versionRange))
					{
						continue;
					}
					if (!versionRange.fekjqkhj(_assemblyName.ejgamlod))
					{
						continue;
					}
				}
				return true;
			}
		}
		finally
		{
			// Disposes the enumerator explicitly, as foreach would, even when a check throws.
			if (enumerator != null)
			{
				enumerator.Dispose();
			}
		}
		return false;
	}
}
