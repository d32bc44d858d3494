/*
 * Holds what was observed for one monitored license: the license itself, or the exception raised
 * when reading it failed. It also keeps per-key tallies of properties read, features enabled and
 * restrictions violated. The three dictionaries are created once in the constructor and are never
 * null, and callers fill them through the getters.
 */
using System;
using System.Collections.Generic;

namespace Torsavex.Licensing
{
    internal sealed class LicensedObject
    {
        /// <summary>
        /// Left null when the object was registered for a failed read.
        /// </summary>
        private ILicense _license;
        private Exception _readException;
        private readonly Dictionary<PropertyKey, PropertyData> _readProperties;
        private readonly Dictionary<PropertyKey, PropertyData> _enabledFeatures;
        private readonly Dictionary<PropertyKey, PropertyData> _violatedRestrictions;

        public ILicense License
        {
            get { return _license; }
            set { _license = value; }
        }

        /// <summary>
        /// Write-only; nothing here reads the stored exception back.
        /// </summary>
        public Exception ReadException
        {
            set { _readException = value; }
        }

        public Dictionary<PropertyKey, PropertyData> ReadProperties
        {
            get { return _readProperties; }
        }

        public Dictionary<PropertyKey, PropertyData> EnabledFeatures
        {
            get { return _enabledFeatures; }
        }

        public Dictionary<PropertyKey, PropertyData> ViolatedRestrictions
        {
            get { return _violatedRestrictions; }
        }
        
        public LicensedObject()
        {
            _readProperties = new Dictionary<PropertyKey, PropertyData>();
            _enabledFeatures = new Dictionary<PropertyKey, PropertyData>();
            _violatedRestrictions = new Dictionary<PropertyKey, PropertyData>();
        }
    }
}
