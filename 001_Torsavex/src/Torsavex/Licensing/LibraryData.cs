/*
 * Groups one library's licensing state: a license, a stored exception and three dictionaries from
 * Key to Data, each created once in the constructor and handed out by reference for callers to
 * fill.
 */
using System;
using System.Collections.Generic;

namespace Torsavex.Licensing
{
    sealed class LibraryData
    {
        #region FIELDS
        private Exception exception;

        private readonly Dictionary<Key, Data> data;

        private readonly Dictionary<Key, Data> instances;

        private readonly Dictionary<Key, Data> exceptionInstances;
        #endregion

    	#region PROPERTIES
        public ILicense License
        {
            get;
            set;
        }

        public Exception Exception
        {
            // The setter is the only accessor, so the stored exception cannot be read through this
            // property.
            set { exception = value; }
        }
        #endregion

        #region DICTIONARIES
        public Dictionary<Key, Data> Data
        {
            // Returns the live dictionary rather than a copy, so changes callers make show up
            // here.
            get { return data; }
        }

        public Dictionary<Key, Data> Instances
        {
            get { return instances; }
        }

        public Dictionary<Key, Data> ExceptionInstances
        {
            get { return exceptionInstances; }
        }
        #endregion

        public LibraryData()
        {
            exceptionInstances = new Dictionary<Key, Data>();
            instances = new Dictionary<Key, Data>();
            data = new Dictionary<Key, Data>();
        }
    }
}
