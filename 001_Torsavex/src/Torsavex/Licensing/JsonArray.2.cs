/*
 * Holds an ordered list of JSON values and exposes it for adding, counting and enumeration, and
 * both enumerators come straight from that list. ToString builds a fresh JsonWriter, copies this
 * node's PrettyPrint setting into it and writes the list as an array.
 */
using System.Collections;
using System.Collections.Generic;

namespace Torsavex.Licensing
{
    sealed class JsonArray : JsonNode, System.Collections.Generic.IEnumerable<object>, System.Collections.IEnumerable
    {
        private readonly System.Collections.Generic.List<object> items;
        /// <summary>
        /// Returns the list itself, so changes made through it show up in Count, in enumeration and
        /// in the serialized text.
        /// </summary>
        public System.Collections.Generic.List<object> Items
        {
            get { return items; }
        }
        public override bool IsArray
        {
            get
            {
                return true;
            }
        }
        public int Count { get { return Items.Count; } }
        public JsonArray()
        {
            items = new System.Collections.Generic.List<object>();
        }
        public override void Add(object value)
        {
            Items.Add(value);
        }
        public override string ToString()
        {
            JsonWriter writer = new JsonWriter();
            writer.Pretty_Text_PrettyPrint =
            PrettyPrint;
            writer.SerializeArray(this);
            return writer.ToString();
        }

        public System.Collections.Generic.IEnumerator<object> GetEnumerator()
        {
            return ((System.Collections.Generic.IEnumerable<object>)Items).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable)Items).GetEnumerator();
        }
    }
}
