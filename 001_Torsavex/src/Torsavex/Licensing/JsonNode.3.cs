/*
 * Abstract base for the JSON node tree: Parse rejects null text, hands the rest to a JsonParser
 * and returns the root it builds, while subclasses override the Is* flags and Add to report their
 * kind and accept children.
 */
using System;

namespace Torsavex.Licensing
{
    internal abstract class JsonNode
    {
        private bool indented;

        public static JsonNode Parse(string buffer)
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer");

            JsonParser parser = new JsonParser();
            return parser.Parse(buffer);
        }

        public virtual bool IsObject
        {
            get { return false; }
        }

        public virtual bool IsArray
        {
            get { return false; }
        }

        public virtual bool IsProperty
        {
            get { return false; }
        }

        /// <summary>
        /// Only stored here; the ToString overrides in JsonArray and JsonProperty copy it onto the
        /// JsonWriter that renders the node.
        /// </summary>
        public bool Indented
        {
            get { return indented; }
            set { indented = value; }
        }

        protected JsonNode()
        {
        }

        public abstract void Add(object value);
    }
}
