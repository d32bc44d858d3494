/*
 * Holds the immutable name, directory and byte capacity of a shared memory region, with no
 * validation of any of them.
 */
using System.IO;

namespace Torsavex.Licensing.core.@internal.os
{
    /// <summary>Describes a shared memory region: its name, directory and capacity.</summary>
    internal sealed class SharedMemorySettings
    {
        private readonly string name;
        private readonly string directory;
        private readonly long capacity;
        /// <summary>
        /// The directory defaults to the system temp path. Only file-backed mappings use it.
        /// </summary>
        public SharedMemorySettings(string name, long capacity)
            : this(name, Path.GetTempPath(), capacity)
        {
        }
        public SharedMemorySettings(string name, string directory, long capacity)
        {
            this.name = name;
            this.directory = directory;
            this.capacity = capacity;
        }
        public string Name
        {
            get { return name; }
        }
        public string Directory
        {
            get { return directory; }
        }
        public long Capacity
        {
            get { return capacity; }
        }
    }
}
