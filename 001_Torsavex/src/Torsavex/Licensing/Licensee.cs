namespace Torsavex.Licensing
{
    /// <summary>
    /// The party a licence is issued to.
    /// </summary>
    internal sealed class Licensee
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Company { get; set; }

        public string Url { get; set; }

        public string ContactInfo { get; set; }

        public byte[] Data { get; set; }
    }
}
