/*
 * Abstract base for license parts. It holds an id, name, description, comment and a
 * CountedReference, plus data, rules and extras that are created on demand, while subclasses
 * supply FromXml and ToXml. Most setters clear cachedXml, so HasXml turns false once one of these
 * values changes, but the Extras setter leaves it alone. The Data, Rules and Extras getters create
 * an empty object on first read, so they never return null.
 */
using System;

namespace Torsavex.Licensing
{
    internal abstract class LicenseComponent
    {
        private string id;

        private string name;

        private string description;

        private string comment;

        private CountedReference reference;

        private ComponentData data;

        private ComponentRules rules;

        private ComponentExtras extras;

        public abstract void FromXml(System.Xml.XmlElement element);

        public abstract System.Xml.XmlElement ToXml();

        /// <summary>
        /// This stays true until one of the setters below clears cachedXml.
        /// </summary>
        internal bool HasXml
        {
            get
            {
                return cachedXml != null;
            }
        }

        public virtual string Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
                cachedXml = null;
            }
        }

        public virtual string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                cachedXml = null;
            }
        }

        public virtual string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
                cachedXml = null;
            }
        }

        public virtual string Comment
        {
            get
            {
                return comment;
            }
            set
            {
                comment = value;
                cachedXml = null;
            }
        }

        /// <summary>
        /// Unlike the other setters, this one leaves cachedXml in place. If null is assigned here,
        /// the getter replaces it with a new instance on the next read.
        /// </summary>
        public ComponentExtras Extras
        {
            get
            {
                bool flag = extras == null;
                if (flag)
                {
                    extras = new ComponentExtras();
                }
                return extras;
            }
            set
            {
                extras = value;
            }
        }

        public virtual CountedReference Reference
        {
            get
            {
                return reference;
            }
            set
            {
                reference = value;
                cachedXml = null;
            }
        }

        /// <summary>
        /// Rules has no setter, so the instance created here is the one the component keeps, and
        /// changes are made on it directly.
        /// </summary>
        public virtual ComponentRules Rules
        {
            get
            {
                bool flag = rules == null;
                if (flag)
                {
                    rules = new ComponentRules();
                }
                return rules;
            }
        }

        public virtual ComponentData Data
        {
            get
            {
                bool flag = data == null;
                if (flag)
                {
                    data = new ComponentData();
                }
                return data;
            }
            // Null is refused here, unlike with Extras, so Data only ever changes to a real
            // instance.
            set
            {
                bool flag = value == null;
                if (flag)
                {
                    throw new ArgumentNullException(StringTable.Get(24739));
                }
                data = value;
                cachedXml = null;
            }
        }

        /// <summary>
        /// This is the serialized-element cache shared with subclasses. It is internal, so other
        /// code in the assembly can set it, and the setters above clear it.
        /// </summary>
        internal System.Xml.XmlElement cachedXml = null;

        protected LicenseComponent()
        {
        }
    }
}
