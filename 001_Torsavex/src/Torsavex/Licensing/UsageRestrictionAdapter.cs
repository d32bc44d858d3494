/*
 * Wraps a UsageRestriction by passing it to the xigutlxu base and keeping its own reference; Read
 * and Write do nothing.
 */
using System;

namespace Torsavex.Licensing
{
    internal sealed class UsageRestrictionAdapter : xigutlxu, ILicenseSerializable
    {
        private readonly UsageRestriction restriction;

        public UsageRestrictionAdapter(UsageRestriction restriction) : base(restriction)
        {
            this.restriction = restriction;
        }
        
        public void Read(Object source)
        {
        }

        public void Write(Object target)
        {
            
        }
    }
}
