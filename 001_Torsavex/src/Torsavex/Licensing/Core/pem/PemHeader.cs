namespace Torsavex.Licensing.core.pem
{
    /// <summary>
    /// A generic PEM header/value pair
    /// </summary>
    internal sealed class PemHeader
    {
        private string name;
        private string val;

        public PemHeader(string name, string val)
        {
            this.name = name;
            this.val = val;
        }

        public string Name
        {
            get { return name; }
        }

        public string Value
        {
            get { return val; }
        }

        /// <summary>
        /// Null parts hash as 1. Equal headers hash equally because Equals treats two nulls as
        /// equal.
        /// </summary>
        public override int GetHashCode()
        {
            return GetHash(name) + 31 * GetHash(val);
        }

        /**
         * Return true if the passed in Object is a header with the
         * same name and value as this one.
         *
         * @param obj the object to compare this header to.
         * @return true if equal, false otherwise.
         */
        public override bool Equals(object obj)
        {
            if (obj == this)
                return true;
            // The type test also rejects null.
            if (!(obj is PemHeader))
                return false;

            var other = (PemHeader)obj;
            // Strings compare ordinally and case-sensitively.
            return object.Equals(name, other.name)
                && object.Equals(val, other.val);
        }

        private int GetHash(string text)
        {
            if (text == null)
            {
                return 1;
            }
            return text.GetHashCode();
        }
    }
}
