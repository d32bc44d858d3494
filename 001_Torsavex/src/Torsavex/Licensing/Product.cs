namespace Torsavex.Licensing
{
    /// <summary>
    /// The product a licence is issued for.
    /// </summary>
    internal sealed class Product
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Version { get; set; }

        public string Url { get; set; }

        public string Copyright { get; set; }

        public string Description { get; set; }
    }
}
