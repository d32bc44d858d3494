/*
 * Adapts a DomainRestriction for license serialization by handing it to the BaseRestriction
 * constructor and also keeping the typed reference for this class.
 */
using System.Security;

namespace Torsavex.Licensing
{
    internal sealed partial class DomainRestrictionSerializer : BaseRestriction, ILicenseSerializable
    {
        private readonly Torsavex.Licensing.DomainRestriction _DomainRestriction;

        public DomainRestrictionSerializer (Torsavex.Licensing.DomainRestriction _DomainRestriction)
            : base(_DomainRestriction)
        {
            this._DomainRestriction = _DomainRestriction;
        }
    }
}
