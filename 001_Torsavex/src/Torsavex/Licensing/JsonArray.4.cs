using System.Collections.Generic;

namespace Torsavex.Licensing
{
    internal sealed class JsonArray : JsonNode
    {
        private System.Collections.Generic.List<object> items;

        /// <summary>Gets or sets the array items.</summary>
        public List<object> Items
        {
            get { return items; }
            set { items = value; }
        }

        public override bool IsArray
        {
            get { return true; }
        }

        /// <summary>Initializes a new instance of the <see cref="JsonArray"/> class.</summary>
        public JsonArray()
        {
            // Starts with an empty list so Add works at once; the Items setter can replace it, and
            // a null list would make Add and writing throw.
            Items = new List<object>();
        }

        public override void Add(object value)
        {
            Items.Add(value);
        }

        /// <summary>Returns the JSON text of this <see cref="JsonArray"/>.</summary>
        /// <returns>The JSON text.</returns>
        public override string ToString()
        {
            JsonWriter builder = new JsonWriter()
            {
                Indent = this.Indented,
            };

            // Items are written in list order, each through the writer's general value handling.
            builder.WriteArray(this);
            return builder.ToString();
        }
    }
}
