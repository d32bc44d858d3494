/*
 * Holds an identifier for a shared value of type TValue, with fields for a sync object, a memory
 * accessor and a signal. As the code stands, its members do no work: hvjvugwv returns false,
 * nngpblsn returns a default TValue and the other methods return without effect.
 */
using System;
using System.IO.MemoryMappedFiles;

namespace Torsavex.Licensing
{
    internal sealed class vyxtngwc<TValue> : IDisposable where TValue : struct
    {
        private readonly string identifier;

        private vyxtngrw sync;

        private vyxtngwb accessor;

        private vyxtngrq signal;

        public vyxtngwc(string aIdentifier)
        {
            // A null identifier is rejected at construction, so identifier is never null
            // afterwards.
            if (aIdentifier == null)
            {
                throw new ArgumentNullException("aIdentifier");
            }
            identifier = aIdentifier;
        }


        public void Dispose()
        {
        }

        public bool hvjvugwv()
        {
            return false;
        }

        public void hvjvugww()
        {
        }

        public void hvjvugwx(Func<TValue, TValue> aAction)
        {

        }

        public TValue nngpblsn
        {
            get
            {
                // For numeric structs this is zero and for other structs every field holds its
                // default.
                return new TValue();
            }
        }

    }
}
