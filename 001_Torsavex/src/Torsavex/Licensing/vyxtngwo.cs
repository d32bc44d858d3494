/*
 * An immutable name and value pair with value equality; vyxtngwr creates these for PEM header
 * lines and vyxtngws writes them back as "name: value".
 */
using System;

namespace Torsavex.Licensing
{
    internal sealed class vyxtngwo
    {
        private string name;

        private string value;

        public vyxtngwo(string aName, string aValue)
        {
            name = aName;
            value = aValue;
        }

        public string sjdtutpr
        {
            get
            {
                return this.name;
            }
        }

        public string sjdtutps
        {
            get
            {
                return this.value;
            }
        }

        /// <summary>
        /// A null part hashes to 1, so a pair with both parts null hashes to 1 + 31 * 1 = 32;
        /// swapping name and value generally changes the hash.
        /// </summary>
        public override int GetHashCode()
        {
            return HashOf(this.name) + 31 * HashOf(this.value);
        }

        public override bool Equals(object aObject)
        {
            if (aObject == this)
                return true;
            if (!(aObject is vyxtngwo)) return false;
            vyxtngwo iHeader = (vyxtngwo)aObject;
            // object.Equals treats two nulls as equal, so pairs with matching null parts compare
            // equal, in line with the hash.
            return object.Equals((object)this.name, (object)iHeader.name)
                && object.Equals((object)this.value, (object)iHeader.value);
        }
        private int HashOf(string s)
        {
            if (s == null)
            {
                return 1;
            }
            return s.GetHashCode();
        }
    }
}
