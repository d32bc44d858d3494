/*
 * Counts hits for one name and type and records when it was first and last hit. Hit sets FirstUse
 * on the first call and LastUse on every later one, so Duration stays null until the second hit.
 * Example: hits at 0 s, 5 s and 9 s give Count 3 and a Duration of 9 seconds.
 */
using System;

namespace Torsavex.Licensing
{
    internal sealed class UsageCounter
    {
        private DateTime firstUse;
        private DateTime? lastUse;
        private string name;
        private string type;
        private int count;

        public string Name
        {
            set
            {
                name = value;
            }
        }

        public string Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }

        public int Count
        {
            get
            {
                return count;
            }
            set
            {
                count = value;
            }
        }

        public DateTime FirstUse
        {
            get
            {
                return firstUse;
            }
        }

        public DateTime? LastUse
        {
            get
            {
                return lastUse;
            }
        }

        public TimeSpan? Duration
        {
            get
            {
                if (!lastUse.HasValue)
                {
                    return null;
                }

                return new TimeSpan?(lastUse.Value - firstUse);
            }
        }

        /// <summary>
        /// Both arguments are required; a null throws ArgumentNullException naming the matching
        /// property.
        /// </summary>
        public UsageCounter(string name, string type)
        {
            if (name == null)
            {
                throw new ArgumentNullException("Name");
            }

            if(type == null)
            {
                throw new ArgumentNullException("Type");
            }

            Name = name;
            Type = type;
        }

        /// <summary>
        /// Branches on Count, so setting Count back to 0 makes the next hit restart FirstUse while
        /// any earlier LastUse stays.
        /// </summary>
        public void Hit()
        {
            if (Count == 0)
            {
                firstUse = DateTime.UtcNow;
            }
            else
            {
                lastUse = new DateTime?(DateTime.UtcNow);
            }

            Count++;
        }
    }
}
