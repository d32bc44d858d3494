/*
 * Adapts a BetaRestriction for license serialization: the restriction goes to the BaseRestriction
 * constructor and is also kept here with its concrete type.
 */
using System.Security;

namespace Torsavex.Licensing
{
    internal sealed partial class BetaRestrictionSerializer : BaseRestriction, ILicenseSerializable
    {
        private readonly Torsavex.Licensing.BetaRestriction _BetaRestriction;

        public BetaRestrictionSerializer(Torsavex.Licensing.BetaRestriction _BetaRestriction)
            : base(_BetaRestriction)
        {
            this._BetaRestriction = _BetaRestriction;
        }
    }
}
