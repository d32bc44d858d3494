/*
 * Models a JSON tree as nodes deriving from JsonBaseProperty: JsonArray holds a list of items, and
 * JsonValue pairs a name with one value. Parse hands the text to a new JsonReader and returns the
 * node its ReadJson builds. Each node's ToString creates a fresh JsonWriter, copies the node's
 * isPrettyPrint flag into it and has it write the node, so the text is rebuilt on every call.
 */
namespace Torsavex.Licensing
{
    using System;
    using System.Collections.Generic;

    internal abstract class JsonBaseProperty
    {
        /// <summary>
        /// Backs isPrettyPrint; it is false unless set, so ToString output is compact by default.
        /// </summary>
        private bool d;

        protected JsonBaseProperty()
        {
        }

        public abstract void Add(object o2add);

        /// <summary>
        /// A new JsonReader is made for every call, so no reader state carries over between parses.
        /// </summary>
        public static JsonBaseProperty Parse(string json)
        {
            if (json == null)
            {
                throw new ArgumentNullException("json");
            }
            JsonReader reader = new JsonReader();
            return reader.ReadJson(json);
        }

        /// <summary>
        /// The three is* flags let callers tell node kinds apart without casts; the base returns
        /// false and each subclass overrides only its own flag.
        /// </summary>
        public virtual bool isJsonObject
        {
            get
            {
                return false;
            }
        }

        public virtual bool isJsonArray
        {
            get
            {
                return false;
            }
        }

        public virtual bool isJsonValue
        {
            get
            {
                return false;
            }
        }

        public bool isPrettyPrint
        {
            get
            {
                return this.d;
            }
            set
            {
                this.d = value;
            }
        }
    }

    internal sealed class JsonArray : JsonBaseProperty
    {
        private List<object> o;

        public JsonArray()
        {
            // Starts with an empty list so Add works at once; Add relies on Property being
            // non-null.
            this.Property = new List<object>();
        }

        public override void Add(object o2add)
        {
            this.Property.Add(o2add);
        }

        public override string ToString()
        {
            JsonWriter writer = new JsonWriter {
                isObjectPrettyPrint = base.isPrettyPrint
            };
            writer.WriteArray(this);
            return writer.ToString();
        }

        public override bool isJsonArray
        {
            get
            {
                return true;
            }
        }

        public List<object> Property
        {
            get
            {
                return this.o;
            }
            set
            {
                this.o = value;
            }
        }
    }

    internal sealed class JsonValue : JsonBaseProperty
    {
        private string a;
        private object b;

        /// <summary>
        /// Only this constructor rejects a null name; the name setter does not check.
        /// </summary>
        public JsonValue(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            this.name = name;
        }

        public JsonValue(string name, object value) : this(name)
        {
            this.Property = value;
        }

        public override void Add(object o2add)
        {
            // When Property already holds a JsonArray the item is appended to it, otherwise it
            // replaces the value: with Property 5, Add(6) leaves 6, but with a JsonArray [5] it
            // gives [5, 6].
            if (this.Property is JsonArray)
            {
                ((JsonArray) this.Property).Add(o2add);
            }
            else
            {
                this.Property = o2add;
            }
        }

        public override string ToString()
        {
            // WriteObject(JsonValue) writes only name:value with no surrounding braces, so the
            // result is a property fragment, not a whole object.
            JsonWriter writer = new JsonWriter {
                isObjectPrettyPrint = base.isPrettyPrint
            };
            writer.WriteObject(this);
            return writer.ToString();
        }

        public string name
        {
            get
            {
                return this.a;
            }
            set
            {
                this.a = value;
            }
        }

        public override bool isJsonValue
        {
            get
            {
                return true;
            }
        }

        public object Property
        {
            get
            {
                return this.b;
            }
            set
            {
                this.b = value;
            }
        }
    }
}
