/*
 * A report entry that keeps a LibraryData per string key, with a private lock object created
 * alongside the dictionary.
 */
using System.Collections.Generic;

namespace Torsavex.Licensing
{
    sealed partial class LicenseReportLibraries : LicenseReportEntry, IObjectListener
    {

        #region FIELDS
        private readonly Dictionary<string, LibraryData> entries;
        private readonly object syncRoot;
        #endregion

        #region CONSTRUCTORS
        public LicenseReportLibraries()
        {
            entries = new Dictionary<string, LibraryData>();

            syncRoot = new object();
        }
        #endregion

    }
}
