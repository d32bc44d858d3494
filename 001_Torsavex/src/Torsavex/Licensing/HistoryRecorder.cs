using System.Collections.Generic;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Provides functionality to record observed events of objects.
    /// </summary>
    internal sealed partial class HistoryRecorder : HistoryStorage, IObjectListener
    {
        /// <summary>
        /// A lock object to synchronize the access to the recorded items.
        /// </summary>
        private object syncLock;

        /// <summary>
        /// Contains the inventories that have already been recorded.
        /// </summary>
        private Dictionary<string, SoftwareInventory> items;

        /// <summary>
        /// Initializes a new instance of the <see cref="HistoryRecorder" /> class.
        /// </summary>
        public HistoryRecorder()
        {
          // Every access to the recorded inventories is meant to lock on this object, so it is
          // created before anything can use the recorder.
          this.syncLock = new object();
          // The key is a string, and each key maps to one inventory of history items.
          this.items = new Dictionary<string, SoftwareInventory>();
        }
    }
}
