/*
 * Holds a named restriction whose data lives in a string-keyed property map and a raw XML
 * fragment. Write and Read pick a format from the runtime type of the context they are given. XML
 * contexts carry only the fragment, while binary contexts carry the name and then the XML content,
 * so a binary read must follow that order. Contexts of any other type are ignored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Torsavex.Licensing
{
	public class CustomRestriction : Restriction, ILicenseSerializable
	{
		private string name;

		private string xmlContent;

		private System.Xml.Linq.XDocument document;

		private Dictionary<string, string> properties;

		public override string Name => this.name;

		public Dictionary<string, string> Properties
		{
			get
			{
				return this.properties;
			}
			set
			{
				this.properties = value;
			}
		}

		public string XmlContent
		{
			get
			{
				return this.xmlContent;
			}
			set
			{
				this.xmlContent = value;
			}
		}

		public CustomRestriction()
		{
			this.name = ";";
			this.properties = new Dictionary<string, string>();
		}

		public CustomRestriction(string name)
		{
			if (string.IsNullOrWhiteSpace(name))
			{
				throw new ArgumentNullException(";");
			}
			this.name = name;
			this.properties = new Dictionary<string, string>();
		}

		private void ParseContent()
		{
			this.document = string.IsNullOrEmpty(this.XmlContent) ? null : XDocument.Parse(this.XmlContent);
		}

		public string GetValue(string key)
		{
			return GetValueCore(key);
		}

		private string GetValueCore(string key)
		{
			string value;
			// A null key, a null map (the Properties setter accepts null) and a missing key all
			// return null, so a caller cannot tell these cases apart.
			if (key == null || this.properties == null || !this.properties.TryGetValue(key, out value))
			{
				return null;
			}
			return value;
		}

		public bool SetValue(string key, string value)
		{
			if (string.IsNullOrWhiteSpace(key))
			{
				return false;
			}
			// Removing before adding lets an existing key be overwritten, and a null value just
			// deletes the key while the call still returns true.
			if (this.properties.ContainsKey(key))
			{
				this.properties.Remove(key);
			}
			if (value != null)
			{
				this.properties.Add(key, value);
			}
			return true;
		}

		public override ValidationResult Validate(ILicenseContext context, Type type, object instance)
		{
			ValidationResult validationResult = ValidationResult.ValidResult();
			if (instance != null)
			{
				validationResult.Append(ValidationResult.InvalidResult(";"));
			}
			return validationResult;
		}

		public void Write(object context)
		{
			if (context is XmlWriter)
			{
				this.WriteXml((XmlWriter)context);
				return;
			}
			if (context is BinaryWriter)
			{
				this.WriteBinary((BinaryWriter)context);
			}
		}

		private void WriteXml(XmlWriter writer)
		{
			if (!string.IsNullOrEmpty(this.xmlContent))
			{
				writer.WriteRaw(this.xmlContent);
			}
		}

		private void WriteBinary(BinaryWriter writer)
		{
			// Null fields are written as empty strings, so after ReadBinary they come back empty
			// rather than null.
			writer.Write(this.name ?? string.Empty);
			writer.Write(this.xmlContent ?? string.Empty);
		}

		public void Read(object context)
		{
			var xmlReader = context as XmlReader;
			if (xmlReader != null)
			{
				this.ReadXml(xmlReader);
				return;
			}
			var binaryReader = context as BinaryReader;
			if (binaryReader != null)
			{
				this.ReadBinary(binaryReader);
			}
		}

		private void ReadBinary(BinaryReader reader)
		{
			this.name = reader.ReadString();
			this.xmlContent = reader.ReadString();
			// An empty XmlContent leaves the document null instead of reaching XDocument.Parse.
			this.ParseContent();
		}

		private void ReadXml(XmlReader reader)
		{
			// For an empty element the reader does not move and XmlContent keeps its old value.
			// Otherwise ReadOuterXml consumes the whole element, including its own tags.
			if (!reader.IsEmptyElement)
			{
				this.XmlContent = reader.ReadOuterXml();
			}
		}
	}
}
