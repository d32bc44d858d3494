/*
 * Output element that pairs a required name with an arbitrary object value.
 */
using System;

namespace Torsavex.Licensing.Tool {
    internal sealed partial class OutputProperty : OutputElement {
        private string _name;
        private object _value;

        public string Name {
            get { return _name; }
            set { _name = value; }
        }

        public object Value {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// The null check runs only here, because the Name setter itself accepts null later.
        /// </summary>
        public OutputProperty(string name) {
            if (name == null) {
                throw new ArgumentNullException("name");
            }
            Name = name;
        }

        /// <summary>
        /// Chains to the one-argument constructor, so the name is checked before Value is set; the
        /// value may be null.
        /// </summary>
        public OutputProperty(string name, object value) : this(name) {
            Value = value;
        }
    }
}
