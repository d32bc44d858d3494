using System;

namespace Torsavex.Licensing
{
    internal sealed class JsonProperty : JsonNode
    {
        private string name;

        private object value;

        /// <summary>Gets or sets the property name.</summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>Gets or sets the property value.</summary>
        public object Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public override bool IsProperty
        {
            get { return true; }
        }

        /// <summary>Initializes a new instance of the <see cref="JsonProperty"/> class.</summary>
        /// <param name="name">The property name.</param>
        public JsonProperty(string name)
        {
            // A property always has a non-null name, which the writer also requires when writing
            // it.
            if (name == null)
                throw new ArgumentNullException(@"name");

            Name = name;
        }

        /// <summary>Initializes a new instance of the <see cref="JsonProperty"/> class.</summary>
        /// <param name="name">The property name.</param>
        /// <param name="value">The property value.</param>
        public JsonProperty(string name, object value)
            : this(name)
        {
            Value = value;
        }

        /// <summary>
        /// When the value is already an array, new values are appended to it; otherwise the value
        /// is replaced, so repeated adds to a non-array property keep only the last.
        /// </summary>
        public override void Add(object value)
        {
            if (Value is JsonArray)
                ((JsonArray)Value).Add(value);
            else
                Value = value;
        }

        /// <summary>Returns the JSON text of this <see cref="JsonProperty"/>.</summary>
        /// <returns>The JSON text.</returns>
        public override string ToString()
        {
            // Only the indentation setting is copied; indent size and line ending stay at the
            // writer defaults of 4 spaces and Environment.NewLine.
            JsonWriter builder = new JsonWriter()
            {
                Indent = this.Indented,
            };

            builder.WriteProperty(this);
            return builder.ToString();
        }
    }
}
