using System;

namespace Torsavex.Licensing
{
    /// <summary>
    /// A named feature that a licence grants.
    /// </summary>
    internal class Feature
    {
        private readonly string name;

        public Feature(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }

        public string Id { get; set; }

        public DateTime? ExpireDate { get; set; }

        public string Description { get; set; }

        public byte[] Data { get; set; }

        public byte[] Key { get; set; }
    }
}
