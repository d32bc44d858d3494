/*
 * Per-group store for three separate tallies of GroupByHandler counters, for general events,
 * exceptions and restrictions, all keyed by GroupByKey. The constructor creates all three
 * dictionaries, so they are never null. The properties expose the live instances, which callers
 * fill directly.
 */
using System;
using System.Collections.Generic;

namespace Torsavex.Licensing
{
    internal sealed class GroupByObject
    {
        private ILicense license;
        private Exception exception;
        /// <summary>
        /// Its property is named Hash, and it holds the counters filed by the license path of
        /// LicenseEventHandler.
        /// </summary>
        private readonly Dictionary<GroupByKey, GroupByHandler> hash;
        private readonly Dictionary<GroupByKey, GroupByHandler> exceptions;
        private readonly Dictionary<GroupByKey, GroupByHandler> restrictions;

        public ILicense License
        {
            get => this.license;
            set => this.license = value;
        }

        public Exception Exception
        {
            // This is write-only, and no shown code reads the field back.
            set => this.exception = value;
        }

        public Dictionary<GroupByKey, GroupByHandler> Exceptions
        {
            get => this.exceptions;
        }

        public Dictionary<GroupByKey, GroupByHandler> Hash
        {
            get => this.hash;
        }

        public Dictionary<GroupByKey, GroupByHandler> Restrictions
        {
            get => this.restrictions;
        }

        public GroupByObject()
        {
            this.hash = new Dictionary<GroupByKey, GroupByHandler>();
            this.exceptions = new Dictionary<GroupByKey, GroupByHandler>();
            this.restrictions = new Dictionary<GroupByKey, GroupByHandler>();
        }
    }
}
