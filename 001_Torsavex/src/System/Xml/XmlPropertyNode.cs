/*
 * Holds a named value as an OutputEvent node. The constructors require a non-null name and may set
 * the value, and both can be replaced later through the lowercase properties.
 */
using Torsavex.Licensing;

namespace System.Xml
{
    internal sealed partial class XmlPropertyNode : OutputEvent
    {
        #region Fields (2) 

        private string m_name;

        private object m_value;

		#endregion Fields
		#region Constructors (2)

        public XmlPropertyNode(string name)
        {
            if (name == null) throw new ArgumentNullException("name");

            m_name = name;
        }

        public XmlPropertyNode(string name, object value) : this(name)
        {
            m_value = value;
        }

		#endregion Constructors
		#region Properties (2)

        /// <summary>
        /// Unlike the constructor, this setter accepts null, so the name can become null after
        /// construction.
        /// </summary>
        public string name { get { return m_name; } set { m_name = value; } }

        public object value { get { return m_value; } set { m_value = value; } }

        #endregion Properties 
    }
}
