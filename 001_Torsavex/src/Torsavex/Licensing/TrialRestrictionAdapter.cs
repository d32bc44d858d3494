/*
 * Wraps a TrialRestriction by passing it to the xigutlxu base and keeping its own reference; Read
 * and Write return without acting.
 */
using System;

namespace Torsavex.Licensing
{
    internal sealed class TrialRestrictionAdapter : xigutlxu, ILicenseSerializable
    {
        private readonly TrialRestriction restriction;

        public TrialRestrictionAdapter(TrialRestriction restriction) : base(restriction)
        {
            this.restriction = restriction;
        }
        
        public void Read(Object source)
        {
            return;
        }

        public void Write(Object target)
        {
            return;
        }
    }
}
