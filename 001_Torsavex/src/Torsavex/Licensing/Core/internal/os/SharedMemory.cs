using System;

using Torsavex.Licensing.core.cryptography;

namespace Torsavex.Licensing.core.@internal.os
{
    /// <summary>Supports a single writer and multiple readers to read and write a Ctype structure to share memory.</summary>
    /// <typeparam name="T">A Ctype structure type to hold the shared data.</typeparam>



    internal sealed partial class SharedMemory<T> : IDisposable where T : struct
    {
        private readonly string name;
        private SharedMemoryStore store;
        private SharedMemoryView view;
        private SharedMemoryLock syncLock;

        /// <summary>Initializes a new instance of the <see cref="SharedMemory{T}"/> class.</summary>
        /// <param name="name">the name of the shared memory region that clients can use to request access to the shared memory region.</param>
        public SharedMemory(string name)
        {
            // A null name is rejected. An empty name is accepted.
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            this.name = name;
        }
    }
}
