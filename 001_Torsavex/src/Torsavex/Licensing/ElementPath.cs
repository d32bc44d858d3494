namespace Torsavex.Licensing
{
    /// <summary>
    /// A name or path that the constant tables build from a parent entry and a suffix.
    /// </summary>
    internal sealed class ElementPath
    {
        private readonly string value;

        public ElementPath(string value)
        {
            this.value = value;
        }

        public override bool Equals(object obj)
        {
            ElementPath other = obj as ElementPath;
            return other != null && string.Equals(value, other.value);
        }

        public override int GetHashCode()
        {
            return value == null ? 0 : value.GetHashCode();
        }

        public override string ToString()
        {
            return value;
        }
    }
}
