/*
 * Splits a license string at its first comma into a type and a field description, and hands the
 * remainder to FieldDescriptor.Parse.
 */
using System;
using System.Xml.Schema;
using System.Xml.XPath;
using System.IO.IsolatedStorage;

namespace Torsavex.Licensing
{
    /// <summary>
    /// StringLicenseDescriptor class, holds a license type and its field
    /// </summary>
    internal sealed class StringLicenseDescriptor
    {
        // type
        string type;
        // field
        FieldDescriptor field;

        // serial
        string sserial;

        #region Properties
        public string Type
        {
            // Type can only be written; setting it or Field resets sserial to null.
            set { type = value; sserial = null; }
        }

        public FieldDescriptor Field
        {
            get { return field; }
            set { field = value; sserial = null; }
        }
        #endregion

        internal StringLicenseDescriptor()
        { }

        /// <summary>
        /// Gets a StringLicenseDescriptor object from a string
        /// </summary>
        /// <param name="slicense">String representation</param>
        /// <returns>Parsed StringLicenseDescriptor</returns>
        public static StringLicenseDescriptor Parse(string slicense)
        {
            if (slicense == null) throw new ArgumentNullException("Unable to parse null");
            if (slicense.Length == 0) throw new ArgumentException("Zero-length string cannot be parsed!");

            StringLicenseDescriptor field = new StringLicenseDescriptor();

            // Example: "Feature, Age, Operation=gt" gives Type "Feature" and a field named "Age"
            // with operation "gt"; any later commas belong to the field text.
            int comma = slicense.IndexOf(',');

            if (comma == -1) { throw new ArgumentException("Invalid license (not enough information!)"); }

            field.Type = slicense.Substring(0, comma).Trim();
            // If the comma is the last character, the remainder is empty and FieldDescriptor.Parse
            // throws ArgumentException.
            field.Field = FieldDescriptor.Parse(slicense.Substring(comma + 1));
            return field;
        }
    }
}
