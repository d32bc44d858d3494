/*
 * Keeps a usage counter with timestamps for one name/value pair. Each RecordUse call increments
 * Count. The first call, made while Count is zero, stamps FirstUsed, and every later call
 * overwrites LastUsed, so Duration spans from the first use to the most recent one.
 */
using System;
using Torsavex.Licensing;

namespace Torsavex
{
    namespace Licensing
    {
        sealed class UsageRecord
        {
            /// <summary>
            /// Stays at its default value until RecordUse runs while Count is zero.
            /// </summary>
            DateTime firstUsed;
            DateTime? lastUsed;
            string name, value;
            int count;

            public string Name
            {
                set { name = value; }
            }

            public string Value
            {
                get { return this.value; }
                set { this.value = value; }
            }

            public int Count
            {
                get { return count; }
                set { count = value; }
            }

            public DateTime FirstUsed
            {
                get { return firstUsed; }
            }

            public DateTime? LastUsed
            {
                get { return lastUsed; }
            }

            /// <summary>
            /// Null until a second use has been recorded. For example, uses at 10:00:00 and
            /// 10:00:05 UTC give five seconds, and a third use at 10:00:09 gives nine.
            /// </summary>
            public TimeSpan? Duration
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

            /// <summary>
            /// Both arguments must be non-null; either null throws ArgumentNullException before any
            /// field is set.
            /// </summary>
            public UsageRecord(string name, string value)
            {
                if (name == null)
                {
                    throw new ArgumentNullException(wohvumdg.wwilrnpc("", 59905));
                }

                if (value == null)
                {
                    throw new ArgumentNullException(wohvumdg.wwilrnpc("", 61457));
                }

                Name = name;
                Value = value;
            }

            public void RecordUse()
            {
                // Branches on Count rather than a separate flag, so any nonzero Count set through
                // the property makes this call count as a later use.
                if (Count == 0)
                {
                    firstUsed = DateTime.UtcNow;
                }
                else
                {
                    lastUsed = DateTime.UtcNow;
                }

                Count++;
            }
        }
    }
}
