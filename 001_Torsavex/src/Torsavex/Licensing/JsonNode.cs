/*
 * Abstract base of the JSON nodes: each subclass overrides one of the Is flags, which are all
 * false here, and implements Add, while PrettyPrint is stored here for their ToString.
 */
using wohvumdg=wohvumdh.wohvumdi;
using System;

namespace Torsavex.Licensing
{
    abstract class JsonNode
    {
        private bool prettyPrint;
        public abstract void Add(object value);
        public static JsonNode Parse(string text)
        {
            // Null text is rejected before a new wohvulsm is created, and the result of its
            // wcmwcahz call is returned as is.
            if (text == null) { throw new ArgumentNullException(wohvumdg.wwilrnpc("", 63147)); }
            wohvulsm parser = new wohvulsm(); return
            parser.wcmwcahz(text);
        }
        public virtual bool IsObject { get { return false; } }
        public virtual bool IsArray { get { return false; } }
        public virtual bool IsProperty { get { return false; } }
        public bool PrettyPrint
        {
            get { return prettyPrint; }
            set { prettyPrint = value; }
        }
        protected JsonNode()
        {
        }
    }
}
