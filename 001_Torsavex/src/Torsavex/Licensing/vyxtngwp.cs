/*
 * One PEM object: a type label, a list of vyxtngwo headers and the decoded content bytes. vyxtngwr
 * builds it and vyxtngws writes it.
 */
using System.Collections;

namespace Torsavex.Licensing
{
    internal sealed class vyxtngwp : vyxtngwq
    {
        private string type;

        private IList headers;

        private byte[] content;

        public vyxtngwp(string aType, byte[] aContent)
            : this(aType, vyxtngwi.sboofnrq(), aContent)
        {
        }

        public vyxtngwp(string aType, IList aHeaders, byte[] aContent)
        {
            type = aType;
            // The headers are copied into a new list, so later changes to the caller's list do not
            // reach this object; the content array is kept by reference.
            headers = vyxtngwi.sboofnrs(aHeaders);
            content = aContent;
        }

        public string oedjprie
        {
            get
            {
                return type;
            }
        }

        public IList oedjprif
        {
            get
            {
                return headers;
            }
        }

        public byte[] oedjprig
        {
            get
            {
                return content;
            }
        }

        /// <summary>
        /// Returns itself; vyxtngws calls this on a vyxtngwq to get the object it writes.
        /// </summary>
        public vyxtngwp mvlqrdyf()
        {
            return this;
        }
    }
}
