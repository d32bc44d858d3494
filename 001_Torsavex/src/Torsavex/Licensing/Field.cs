namespace Torsavex.Licensing
{
    /// <summary>
    /// A named value that a licence carries.
    /// </summary>
    internal class Field
    {
        private readonly string name;

        public Field(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }

        public string Id { get; set; }

        public string Value { get; set; }
    }
}
