/*
 * Serializes license restriction objects to and from XML, and filters licenses down to those whose
 * assembly list fits a given type's assembly. Each restriction serializer takes an untyped reader
 * or writer and quietly does nothing if it is not an XmlReader or XmlWriter. AssemblyLicenseFilter
 * parses the target type's assembly name once, then lazily tests each license's assembly entries
 * by name (exact or wildcard via WildcardRegex), public key token and version range. Element and
 * attribute names all come from StringDecryptor.Decrypt.
 */
using System;
using System.IO;
using System.Xml;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using System.Management;
using System.Text;
using System.Security.Cryptography;
using System.Reflection;
using System.Net.Http;
using System.Net.NetworkInformation;
namespace Torsavex.Licensing
{
	internal sealed class WildcardRegex : Regex
	{
		public WildcardRegex(string pattern) : base(WildcardRegex.WildcardToPattern(pattern))
		{
		}
		public WildcardRegex(string pattern, RegexOptions options) : base(WildcardRegex.WildcardToPattern(pattern), options)
		{
		}
		/// <summary>
		/// Escapes every regex metacharacter in the input, then swaps two escaped sequences for
		/// replacement text and wraps the result between a prefix and a suffix, all obtained from
		/// StringDecryptor.Decrypt. Both constructors run their pattern through here first, so
		/// callers pass the raw wildcard text.
		/// </summary>
		public static string WildcardToPattern(string pattern)
		{
			return StringDecryptor.Decrypt("\0匍", 60265) + Regex.Escape(pattern).Replace(StringDecryptor.Decrypt("㏘", 61401), StringDecryptor.Decrypt("䶤", 60776)).Replace(StringDecryptor.Decrypt("猨", 58432), StringDecryptor.Decrypt("秪", 59882)) + StringDecryptor.Decrypt("㖧", 63611);
		}
		public static bool HasWildcards(string pattern)
		{
			// True when the pattern holds at least one character from the decrypted set. The check
			// is a plain IndexOfAny, so an empty pattern returns false.
			return !(pattern.IndexOfAny(StringDecryptor.Decrypt("倢", 62472).ToCharArray()) == -1);
		}
	}
	internal sealed class BetaRestrictionSerializer : RestrictionSerializerBase, ILicenseSerializable
	{
		public BetaRestrictionSerializer(BetaRestriction restriction) : base(restriction)
		{
			this.restriction = restriction;
		}
		/// <summary>
		/// Reads to the end of the reader, so the caller's reader is fully consumed. Reserved
		/// attributes are skipped before the name test, so they never set BuildType.
		/// </summary>
		public void Read(object _Obj)
		{
			XmlReader xmlReader = _Obj as XmlReader;
			if (xmlReader == null)
			{
				return;
			}
			while (xmlReader.Read())
			{
				if (xmlReader.NodeType == XmlNodeType.Element)
				{
					if (xmlReader.Name == StringDecryptor.Decrypt("啳", 58083))
					{
						for (int i = 0; i < xmlReader.AttributeCount; i++)
						{
							xmlReader.MoveToAttribute(i);
							if (!IsReservedAttribute(xmlReader) && xmlReader.Name == StringDecryptor.Decrypt("倡", 59026))
							{
								this.restriction.BuildType = xmlReader.Value;
							}
						}
					}
					else if (xmlReader.Name == StringDecryptor.Decrypt("倰", 60238))
					{
						this.restriction.RecentChanges = ReadElementContent(xmlReader);
					}
				}
			}
		}
		/// <summary>
		/// The attribute is written before the child element, because XmlWriter rejects attributes
		/// once element content has started. Blank values are left out entirely.
		/// </summary>
		public void Write(object _Obj)
		{
			XmlWriter xmlWriter = _Obj as XmlWriter;
			if (xmlWriter == null)
			{
				return;
			}
			if (!StringUtil.IsBlank(this.restriction.BuildType))
			{
				xmlWriter.WriteAttributeString(StringDecryptor.Decrypt("䶢", 63468), this.restriction.BuildType);
			}
			if (!StringUtil.IsBlank(this.restriction.RecentChanges))
			{
				xmlWriter.WriteElementString(StringDecryptor.Decrypt("䶲", 63348), this.restriction.RecentChanges);
			}
		}
		private readonly BetaRestriction restriction;
	}
	internal sealed class CustomRestrictionSerializer : RestrictionSerializerBase, ILicenseSerializable
	{
		public CustomRestrictionSerializer(CustomRestriction restriction) : base(restriction)
		{
			this.restriction = restriction;
		}
		/// <summary>
		/// Gathers everything between the start and end of the named wrapper element into one
		/// string. Nested elements are copied whole through WriteNode, and non-whitespace text
		/// nodes are appended as raw values.
		/// </summary>
		public void Read(object _Obj)
		{
			XmlReader xmlReader = _Obj as XmlReader;
			if (xmlReader == null)
			{
				return;
			}
			StringBuilder stringBuilder = new StringBuilder();
			// Tracks whether the reader is currently between the wrapper's start and end tags.
			// Content outside the wrapper is ignored.
			bool inside = false;
			while (xmlReader.Read())
			{
				XmlNodeType nodeType = xmlReader.NodeType;
				if (nodeType == XmlNodeType.Element)
				{
					if (xmlReader.Name == StringDecryptor.Decrypt("", 62729))
					{
						inside = true;
						for (int i = 0; i < xmlReader.AttributeCount; i++)
						{
							xmlReader.MoveToAttribute(i);
							IsReservedAttribute(xmlReader);
						}
						xmlReader.MoveToElement();
					}
					else if (inside)
					{
						// A fresh writer is created for each nested element and appends into the
						// shared StringBuilder. WriteNode with defattr true copies the element
						// with its attributes and children, and leaves the reader moved past that
						// element.
						using (StringWriter stringWriter = new StringWriter(stringBuilder))
						{
							using (XmlWriter xmlWriter = XmlWriter.Create(stringWriter))
							{
								xmlWriter.WriteNode(xmlReader, true);
							}
						}
					}
				}
				else if (nodeType == XmlNodeType.EndElement)
				{
					if (xmlReader.Name == StringDecryptor.Decrypt("", 62729))
					{
						inside = false;
					}
				}
				else if (inside && xmlReader.NodeType != XmlNodeType.Whitespace)
				{
					stringBuilder.Append(xmlReader.Value);
				}
			}
			this.restriction.XmlContent = stringBuilder.ToString();
		}
		public void Write(object _Obj)
		{
			XmlWriter xmlWriter = _Obj as XmlWriter;
			if (xmlWriter == null)
			{
				return;
			}
			if (!string.IsNullOrWhiteSpace(this.restriction.XmlContent))
			{
				// WriteRaw emits the stored text unescaped, so XmlContent must already be
				// well-formed markup. Empty or whitespace-only content writes nothing.
				xmlWriter.WriteRaw(this.restriction.XmlContent);
			}
		}
		private readonly CustomRestriction restriction;
	}
	internal sealed class DomainRestrictionSerializer : RestrictionSerializerBase, ILicenseSerializable
	{
		public DomainRestrictionSerializer(DomainRestriction restriction) : base(restriction)
		{
			this.restriction = restriction;
		}
		/// <summary>
		/// Attributes on the matching element set Domain or Role. Either of two attribute names
		/// sets Role, and when both are present the last one read wins.
		/// </summary>
		public void Read(object _Obj)
		{
			XmlReader xmlReader = _Obj as XmlReader;
			if (xmlReader == null)
			{
				return;
			}
			while (xmlReader.Read())
			{
				if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == StringDecryptor.Decrypt("帨", 59848))
				{
					for (int i = 0; i < xmlReader.AttributeCount; i++)
					{
						xmlReader.MoveToAttribute(i);
						if (IsReservedAttribute(xmlReader))
						{
							continue;
						}
						string name = xmlReader.Name;
						if (name == StringDecryptor.Decrypt("淶", 58301))
						{
							this.restriction.Domain = xmlReader.Value;
						}
						else if (name == StringDecryptor.Decrypt("", 59439))
						{
							this.restriction.Role = xmlReader.Value;
						}
						else if (name == StringDecryptor.Decrypt("冿", 57578))
						{
							this.restriction.Role = xmlReader.Value;
						}
					}
				}
			}
		}
		public void Write(object _Obj)
		{
			XmlWriter xmlWriter = _Obj as XmlWriter;
			if (xmlWriter == null)
			{
				return;
			}
			// Attributes are the only output here, so the caller must still have the element start
			// open when calling this.
			if (!StringUtil.IsBlank(this.restriction.Domain))
			{
				xmlWriter.WriteAttributeString(StringDecryptor.Decrypt("寛", 57691), this.restriction.Domain);
			}
			if (!StringUtil.IsBlank(this.restriction.Role))
			{
				xmlWriter.WriteAttributeString(StringDecryptor.Decrypt("掼", 62604), this.restriction.Role);
			}
		}
		private readonly DomainRestriction restriction;
	}
	internal sealed class HardwareRestrictionSerializer : RestrictionSerializerBase, ILicenseSerializable
	{
		public HardwareRestrictionSerializer(HardwareRestriction restriction) : base(restriction)
		{
			this.restriction = restriction;
		}
		/// <summary>
		/// HardwareKey is stored as plain element text, while Data is Base64-decoded.
		/// Convert.FromBase64String throws a FormatException on malformed text. Blank text leaves
		/// Data as it was.
		/// </summary>
		public void Read(object _Obj)
		{
			XmlReader xmlReader = _Obj as XmlReader;
			if (xmlReader == null)
			{
				return;
			}
			while (xmlReader.Read())
			{
				if (xmlReader.NodeType == XmlNodeType.Element)
				{
					if (xmlReader.Name == StringDecryptor.Decrypt("朼", 60565))
					{
						for (int i = 0; i < xmlReader.AttributeCount; i++)
						{
							xmlReader.MoveToAttribute(i);
							IsReservedAttribute(xmlReader);
						}
					}
					else if (xmlReader.Name == StringDecryptor.Decrypt("抔", 63615))
					{
						this.restriction.HardwareKey = ReadElementContent(xmlReader);
					}
					else if (xmlReader.Name == StringDecryptor.Decrypt("冧", 63336))
					{
						string text = ReadElementContent(xmlReader);
						if (!StringUtil.IsBlank(text))
						{
							this.restriction.Data = Convert.FromBase64String(text);
						}
					}
				}
			}
		}
		public void Write(object _Obj)
		{
			XmlWriter xmlWriter = _Obj as XmlWriter;
			if (xmlWriter == null)
			{
				return;
			}
			if (!StringUtil.IsBlank(this.restriction.HardwareKey))
			{
				xmlWriter.WriteElementString(StringDecryptor.Decrypt("儹", 58967), this.restriction.HardwareKey);
			}
			// Null and zero-length Data are both skipped, so an empty array does not round-trip as
			// an empty element.
			if (this.restriction.Data != null && this.restriction.Data.Length != 0)
			{
				xmlWriter.WriteElementString(StringDecryptor.Decrypt("儫", 59239), Convert.ToBase64String(this.restriction.Data));
			}
		}
		private readonly HardwareRestriction restriction;
	}
	internal sealed class XmlLicenseBuilderProvider : ILicenseBuilderProvider<XmlLicense>, ILicenseBuilderProvider
	{
		/// <summary>
		/// Returns a new XmlLicenseBuilder on every call, so callers never share builder state.
		/// </summary>
		public ILicenseBuilder GetLicenseBuilder()
		{
			return new XmlLicenseBuilder();
		}
	}
	internal sealed class AssemblyLicenseFilter : IEnumerable<ILicense>, IEnumerable
	{
		/// <summary>
		/// A null type turns filtering off and hands back the original sequence itself. Otherwise
		/// the returned object filters lazily, each time it is enumerated.
		/// </summary>
		public static IEnumerable<ILicense> Filter(IEnumerable<ILicense> licenses, Type type)
		{
			if (type == null)
			{
				return licenses;
			}
			return new AssemblyLicenseFilter(licenses, type);
		}
		/// <summary>
		/// The target assembly is parsed once here from the type's assembly-qualified name and
		/// reused for every license checked.
		/// </summary>
		private AssemblyLicenseFilter(IEnumerable licenses, Type type)
		{
			if (licenses == null)
			{
				throw new ArgumentNullException(StringDecryptor.Decrypt("债", 59317));
			}
			this.licenses = licenses;
			this.targetAssembly = TypeNameParser.Parse(type.AssemblyQualifiedName).AssemblyName;
		}
		public IEnumerator<ILicense> GetEnumerator()
		{
			foreach (ILicense license in this.licenses)
			{
				// Licenses with no assembly list (null or empty) always pass. The rest pass only
				// if MatchesAssembly finds an entry that fits.
				if (license.Assemblies == null || license.Assemblies.Count == 0 || this.MatchesAssembly(license))
				{
					yield return license;
				}
			}
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
		/// <summary>
		/// Returns true on the first entry that passes all three checks. An entry failing any check
		/// is skipped, not rejected outright, so one good entry among bad ones still matches.
		/// </summary>
		private bool MatchesAssembly(ILicense license)
		{
			if (license == null)
			{
				throw new ArgumentNullException(StringDecryptor.Decrypt("偦", 63328));
			}
			using (IEnumerator<string> enumerator = license.Assemblies.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					AssemblyNameInfo assemblyName = AssemblyNameInfo.Parse(enumerator.Current);
					// Names match case-insensitively. If they differ, the entry can still match
					// when its name contains wildcards and the WildcardRegex built from it matches
					// the target name.
					if (!string.Equals(this.targetAssembly.Name, assemblyName.Name, StringComparison.OrdinalIgnoreCase))
					{
						if (!WildcardRegex.HasWildcards(assemblyName.Name))
						{
							continue;
						}
						if (!new WildcardRegex(assemblyName.Name).IsMatch(this.targetAssembly.Name))
						{
							continue;
						}
					}
					// A token on the entry requires the target to carry an equal token, compared
					// case-insensitively. An entry with no token accepts any target.
					if (assemblyName.PublicKeyToken != null)
					{
						if (this.targetAssembly.PublicKeyToken == null)
						{
							continue;
						}
						if (!assemblyName.PublicKeyToken.Equals(this.targetAssembly.PublicKeyToken, StringComparison.OrdinalIgnoreCase))
						{
							continue;
						}
					}
					// An entry version that cannot be parsed as a VersionRange skips that entry.
					// For example, an entry with a matching name, no token and no version returns
					// true at once.
					if (assemblyName.Version != null)
					{
						if (this.targetAssembly.Version == null)
						{
							continue;
						}
						VersionRange versionRange;
						if (!VersionRange.TryParse(assemblyName.Version, out versionRange))
						{
							continue;
						}
						if (!versionRange.Matches(this.targetAssembly.Version))
						{
							continue;
						}
					}
					return true;
				}
			}
			return false;
		}
		private IEnumerable licenses;
		private AssemblyNameInfo targetAssembly;
	}
}
