using System;
using System.Collections.Generic;

namespace Torsavex.Licensing
{
    /// <summary>
    /// A licence read from licence XML.
    /// </summary>
    internal sealed class XmlLicense : ILicense
    {
        private readonly string xml;
        private readonly List<string> assemblies = new List<string>();
        private readonly List<string> components = new List<string>();
        private readonly List<Restriction> restrictions = new List<Restriction>();
        private readonly List<Feature> features = new List<Feature>();
        private readonly List<Field> fields = new List<Field>();

        public XmlLicense(string xml)
        {
            this.xml = xml;
        }

        public string Id { get; set; }

        public string Type { get; set; }

        public string[] Sites { get; set; }

        int? ILicense.Sites { get; set; }

        public DateTime? IssueDate { get; set; }

        public DateTime? ExpireDate { get; set; }

        public DateTime? SupportExpireDate { get; set; }

        public Licensee Licensee { get; set; }

        public Product Product { get; set; }

        public LicenseStatus Status { get; set; }

        public string LicenseKey
        {
            get { return xml; }
        }

        public ICollection<string> Assemblies
        {
            get { return assemblies; }
        }

        public ICollection<string> Components
        {
            get { return components; }
        }

        public ICollection<Restriction> Restrictions
        {
            get { return restrictions; }
        }

        public ICollection<Feature> Features
        {
            get { return features; }
        }

        public ICollection<Field> Fields
        {
            get { return fields; }
        }
    }
}
