/*
 * Describes one license field as a name plus an optional operation, resource name, extra value and
 * two flags, and converts between that object and a comma-separated text form. The Value getter
 * builds the text from the fields and caches it. Every setter clears that cache, so the next read
 * rebuilds it. Parse reads the same layout back into a new object through those setters, and
 * ToString returns the cached Value text.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml.Schema;
using System.Xml.XPath;

namespace Torsavex.Licensing
{
    internal sealed class FieldDescriptor
    {
        string name;
        string resname;
        string oper;
        string svalue;

        /// <summary>
        /// Cached result of the Value getter; null means it must be rebuilt on the next read.
        /// </summary>
        string transformedValue;
        bool optionFlag;
        bool extraFlag;

        /// <summary>
        /// Value property, gets the string representation (cached until a property changes)
        /// </summary>
        public string Value
        {
            get
            {
                // Returns the cached text as long as no setter has run since it was built.
                if (transformedValue != null)
                    return transformedValue;

                StringBuilder sb = new StringBuilder();

                sb.Append(name);

                // An empty operation is left out entirely, unlike ResourceName and ExtraValue,
                // which print a placeholder when empty and are left out only when null.
                if (!string.IsNullOrEmpty(oper))
                {
                    sb.Append(", ");
                    sb.Append("Operation=");
                    sb.Append(oper);
                }

                if (resname != null)
                {
                    sb.Append(", ");
                    sb.Append("ResourceName=");
                    sb.Append(resname.Length == 0 ? "none" : resname);
                }

                if (svalue != null)
                {
                    sb.Append(", ");
                    sb.Append("ExtraValue=");
                    sb.Append(svalue.Length == 0 ? "empty" : svalue);
                }

                // Flags appear only when true and are always written as Yes; Parse treats any
                // other value, or a missing entry, as false.
                if (optionFlag)
                {
                    sb.Append(", OptionFlag=Yes");
                }

                if (extraFlag)
                {
                    sb.Append(", ExtraFlag=Yes");
                }

                transformedValue = sb.ToString();
                return transformedValue;
            }
        }

        public string Name
        {
            get { return name; }

            set
            {
                name = value;
                transformedValue = null;
            }
        }

        public string ResourceName
        {
            get { return resname; }

            set
            {
                resname = value;
                transformedValue = null;
            }
        }

        public string Operation
        {
            get { return oper; }

            set
            {
                oper = value;
                transformedValue = null;
            }
        }

        public string ExtraValue
        {
            get { return svalue; }

            set
            {
                svalue = value;
                transformedValue = null;
            }
        }

        public bool OptionFlag
        {
            set
            {
                optionFlag = value;
                transformedValue = null;
            }
        }

        public bool ExtraFlag
        {
            set
            {
                extraFlag = value;
                transformedValue = null;
            }
        }

        /// <summary>
        /// Leaves every field null; Parse uses it and then fills the name through the Name setter.
        /// </summary>
        internal FieldDescriptor()
        { }

        /// <summary>
        /// Constructs a FieldDescriptor object with the specified name
        /// </summary>
        /// <param name="name">Field name</param>
        public FieldDescriptor(string name)
        {
            if (name == null) throw new ArgumentNullException("name cannot be null!");

            // Operation stays null, so Value prints only the name until other properties are set.
            this.name = name;
        }

        /// <summary>
        /// Constructs a FieldDescriptor object with the specified name and operation
        /// </summary>
        /// <param name="name">Field name</param>
        /// <param name="operation">Field operation</param>
        public FieldDescriptor(string name, string operation)
        {
            if (name == null) { throw new ArgumentNullException("name cannot be null!"); }
            this.name = name;
            this.oper = operation;
        }

        /// <summary>
        /// Creates a FieldDescriptor object from a string formatted in the style of ToString()
        /// </summary>
        /// <param name="value">String to parse</param>
        /// <returns>New FieldDescriptor object</returns>
        public static FieldDescriptor Parse(string value)
        {
            if (value == null) throw new ArgumentNullException("Cannot parse a null string!");
            if (value.Length == 0) throw new ArgumentException("Must include field name (>2 characters)");

            FieldDescriptor f = new FieldDescriptor();

            // Example: "Age, Operation=gt, OptionFlag=yes" splits into three parts; the first
            // trimmed part "Age" becomes the name, Operation becomes "gt", and OptionFlag becomes
            // true because the comparison ignores case.
            string[] parts = value.Split(',');
            for (int i = 0; i < parts.Length; i++)
            {
                string part = parts[i].Trim();

                if (i == 0)
                {
                    f.Name = part;
                    continue;
                }

                // Each later part must hold exactly one '=', so a part without it, or a value that
                // itself contains '=', throws; a comma inside a value likewise splits it into an
                // extra part.
                string[] pair = part.Split('=');
                if (pair.Length != 2) throw new ArgumentException("Invalid format");

                // Only the key is lowercased, not trimmed, so "Operation =gt" yields the key
                // "operation ", which matches no case and is silently ignored, as are unknown
                // keys; "resource" is accepted as a short form of ResourceName.
                switch (pair[0].ToLowerInvariant())
                {
                    case "operation":
                        f.Operation = pair[1];
                        break;
                    case "resourcename":
                    case "resource":
                        f.ResourceName = pair[1];
                        break;
                    case "extravalue":
                        f.ExtraValue = pair[1];
                        break;
                    case "optionflag":
                        f.OptionFlag = "Yes".Equals(pair[1], StringComparison.OrdinalIgnoreCase);
                        break;
                    case "extraflag":
                        f.ExtraFlag = "Yes".Equals(pair[1], StringComparison.OrdinalIgnoreCase);
                        break;
                }
            }

            return f;
        }

        /// <summary>
        /// Returns the string representation
        /// </summary>
        /// <returns>String representation</returns>
        public override string ToString()
        {
            return Value;
        }
    }
}
