/*
 * Holds one occurrence counter for a key/value pair, together with two timestamps that LastSpan
 * compares.
 */
using System;

namespace Torsavex.Licensing
{
    internal sealed class GroupByHandler
    {
        private DateTime timestamp;
        private DateTime? lastStamp;
        private string key;
        private string value;
        /// <summary>
        /// Starts at 0, so after the first IncrementCount done by its creator the count reads 1.
        /// </summary>
        private int count;

        public string Key
        {
            set => this.key = value;
        }

        public string Value
        {
            get => this.value;
            set => this.value = value;
        }

        public int Count
        {
            get => this.count;
            set => this.count = value;
        }

        public DateTime Timestamp
        {
            get
            {
                return this.timestamp;
            }
        }

        public DateTime? LastStamp
        {
            get
            {
                return this.lastStamp;
            }
        }

        /// <summary>
        /// Returns null while LastStamp is null. Otherwise it returns Timestamp minus LastStamp:
        /// for example, 10:05 minus 10:00 gives five minutes.
        /// </summary>
        public TimeSpan? LastSpan
        {
            get
            {
                if (this.lastStamp != null)
                {
                    return this.timestamp - this.lastStamp.Value;
                }

                return null;
            }
        }

        public GroupByHandler(string key, string value)
        {
            // Both arguments are required, matching GroupByKey, which also throws
            // ArgumentNullException for null parts.
            if (key == null) throw new ArgumentNullException(nameof(key)); 
            if (value == null) throw new ArgumentNullException(nameof(value));

            this.Key = key;
            this.Value = value;
        }

        public void IncrementCount()
        {
            this.count += 1;
        }
    }
}
