/*
 * Pairs a name with a single value and serializes them as name, colon and value through
 * JsonWriter.WriteObjectProperty, with no surrounding braces.
 */
using wohvumdg=wohvumdh.wohvumdi;
using System;

namespace Torsavex.Licensing
{
    sealed class JsonProperty : JsonNode
    {
        private string name;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        private object value;
        public object Value
        {
            get { return this.value; }
            set { this.value = value; }
        }
        public override bool IsProperty
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// The two-argument constructor runs this one first, so both reject a null name before any
        /// value is set.
        /// </summary>
        public JsonProperty(string name)
        {
            if (name == null) { throw new ArgumentNullException(wohvumdg.wwilrnpc("", 60616)); }
            Name =
            name;
        }
        public JsonProperty(string name,
        object value) : this(name)
        {
            Value = value;
        }
        /// <summary>
        /// If the value is currently a JsonArray, the item is appended to it; otherwise the value
        /// is replaced, so repeated calls on a non-array property keep only the last item.
        /// </summary>
        public override void Add(object item)
        {
            if (Value is JsonArray)
            {
                ((JsonArray)Value).Add(item); return;
            }
            Value = item;
        }
        public override string ToString()
        {
            JsonWriter writer = new JsonWriter();
            writer.Pretty_Text_PrettyPrint =
            PrettyPrint;
            writer.WriteObjectProperty(this);
            return writer.ToString();
        }
    }
}
