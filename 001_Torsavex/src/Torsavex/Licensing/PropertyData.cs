/*
 * Tracks how often a single name/value pair was used and when: Update counts each use and stamps
 * the first and latest times in UTC, and TimeUsed reports the span between them.
 */
using System;

namespace Torsavex.Licensing
{
    internal sealed class PropertyData
    {
        private DateTime _firstRead;
        private DateTime? _lastRead;
        private string _name;
        private string _value;
        private int _uses;

        /// <summary>
        /// Both arguments are required; a null throws ArgumentNullException.
        /// </summary>
        public PropertyData(string name, string value)
        {
            if (name == null)
                throw new ArgumentNullException("name");

            if (value == null)
                throw new ArgumentNullException("value");

            Name = name;
            Value = value;
        }

        /// <summary>
        /// Write-only; the name is stored but never read back here.
        /// </summary>
        public string Name
        {
            set { _name = value; }
        }

        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public int Uses
        {
            get { return _uses; }
            set { _uses = value; }
        }

        public DateTime FirstRead
        {
            get { return _firstRead; }
        }

        public DateTime? LastRead
        {
            get { return _lastRead; }
        }

        /// <summary>
        /// Null until Update has run at least twice; for example, uses at 10:00 and 10:05 give five
        /// minutes.
        /// </summary>
        public TimeSpan? TimeUsed
        {
            get
            {
                if (!_lastRead.HasValue)
                    return null;

                return _lastRead.Value - _firstRead;
            }
        }

        public void Update()
        {
            // The first call sets only the start time and every later call moves only the end
            // time, so FirstRead stays fixed after the first use.
            if (Uses == 0)
                _firstRead = DateTime.UtcNow;
            else
                _lastRead = DateTime.UtcNow;

            Uses++;
        }
    }
}
