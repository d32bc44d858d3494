using System;
using Torsavex.Licensing;

namespace Torsavex
{
    namespace Licensing
    {
        sealed class wohvulro
        {
            DateTime firstUsed;
            DateTime? lastUsed;
            string name, value;
            int count;

            public string mqwalydl
            {
                set { name = value; }
            }

            public string mqwalydm
            {
                get { return this.value; }
                set { this.value = value; }
            }

            public int mqwalydn
            {
                get { return count; }
                set { count = value; }
            }

            public DateTime mqwalydo
            {
                get { return firstUsed; }
            }

            public DateTime? mqwalydp
            {
                get { return lastUsed; }
            }

            public TimeSpan? mqwalydq
            {
                get
                {
                    if (lastUsed == null)
                    {
                        return null;
                    }

                    return lastUsed.Value - firstUsed;
                }
            }

            public wohvulro(string name, string value)
            {
                if (name == null)
                {
                    throw new ArgumentNullException(wohvumdg.wwilrnpc("", 59905));
                }

                if (value == null)
                {
                    throw new ArgumentNullException(wohvumdg.wwilrnpc("", 61457));
                }

                mqwalydl = name;
                mqwalydm = value;
            }

            public void rqdabnyk()
            {
                if (mqwalydn == 0)
                {
                    firstUsed = DateTime.UtcNow;
                }
                else
                {
                    lastUsed = DateTime.UtcNow;
                }

                mqwalydn++;
            }
        }
    }
}
