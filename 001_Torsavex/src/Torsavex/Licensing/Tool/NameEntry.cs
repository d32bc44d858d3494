/*
 * Describes a named entry with an optional alias, value, description, source and required and
 * enabled flags; the public constructors reject a null name.
 */
using System;

namespace Torsavex.Licensing.Tool {
    internal sealed class NameEntry {
        private string _name;
        private string _alias;
        private string _value;
        private string _description;
        private string _source;
        private bool _isRequired;
        private bool _isEnabled;

        /// <summary>
        /// Leaves every field at its default, including a null name, so code using this constructor
        /// cannot rely on a name.
        /// </summary>
        internal NameEntry() {
        }

        public NameEntry(string name) {
            if (name == null) {
                throw new ArgumentNullException("name");
            }
            _name = name;
        }

        /// <summary>
        /// Only the name is checked; the value may be null.
        /// </summary>
        public NameEntry(string name, string value) {
            if (name == null) {
                throw new ArgumentNullException("name");
            }
            _name = name;
            _value = value;
        }
    }
}
