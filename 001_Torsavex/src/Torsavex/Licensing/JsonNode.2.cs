/*
 * Base for parsed JSON nodes. Parse turns text into a node through MSRStorage.Property with no
 * instance, the kind checks forward with the node itself, and the read-only flag is a plain field.
 */
namespace Torsavex.Licensing
{
    internal abstract class JsonNode
    {
        private bool _isReadOnly;

        public abstract void Add(object value);

        public static JsonNode Parse(string text)
        {
            var a = new object[] {text};
            return (JsonNode) MSRStorage.Property(4462015, null, null, a);
        }

        /// <summary>
        /// Virtual, so a derived node can answer this kind check itself instead of forwarding.
        /// </summary>
        public virtual bool IsObject => (bool) MSRStorage.Property(4463236, null, this, null);

        public virtual bool IsArray => (bool) MSRStorage.Property(4463597, null, this, null);

        public virtual bool IsValue => (bool) MSRStorage.Property(4462797, null, this, null);

        public bool IsReadOnly
        {
            get => _isReadOnly;
            set => _isReadOnly = value;
        }

        protected JsonNode()
        {
        }
    }
}
