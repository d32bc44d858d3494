/*
 * Base class that keeps the Restriction given at construction for derived license writers.
 */
using System.Linq.Expressions;

namespace Torsavex.Licensing
{
    internal class LicenseWriterBase
    {
        private readonly Restriction instance;

        public LicenseWriterBase(Restriction instance)
        {
            this.instance = instance;
        }
    }
}
