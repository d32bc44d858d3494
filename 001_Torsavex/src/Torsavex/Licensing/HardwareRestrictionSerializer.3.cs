/*
 * Adapts a HardwareRestriction for license serialization through the BaseRestriction constructor.
 */
using System.Security;

namespace Torsavex.Licensing
{
    internal sealed partial class HardwareRestrictionSerializer : BaseRestriction, ILicenseSerializable
    {
        /// <summary>
        /// Holds the same instance that went to the base constructor, kept with its concrete
        /// HardwareRestriction type.
        /// </summary>
        private readonly Torsavex.Licensing.HardwareRestriction _HardwareRestriction;

        public HardwareRestrictionSerializer(Torsavex.Licensing.HardwareRestriction _HardwareRestriction)
            : base(_HardwareRestriction)
        {
            this._HardwareRestriction = _HardwareRestriction;
        }
    }
}
