/*
 * Moves a UsageRestriction's ExpirationLimit between the restriction and an XML license node as a
 * decimal integer string.
 */
#pragma warning disable
using System.Xml;

namespace Torsavex.Licensing
{
    internal sealed class ExpireCountSerializer : lmsfghbx, ILicenseSerializable
    {
        private readonly UsageRestriction usageRestriction;

        public ExpireCountSerializer(UsageRestriction restriction)
            : base(restriction)
        {
                usageRestriction = restriction;
        }

        #region ILicenseSerializable Members

        public void Read(object value)
        {
            // A null value reads as 0; text that is not an integer makes int.Parse throw.
            usageRestriction.ExpirationLimit = (string)value != null ? int.Parse((string)value) : 0;
        }

        public void Write(object value)
        {
            base.Write(value);

            // A negative limit is not written, so the node keeps what base.Write left; for
            // example, 5 is stored as "5".
            if (usageRestriction.ExpirationLimit >= 0)
            {
                ((XmlNode)value).Value = usageRestriction.ExpirationLimit.ToString();
            }
        }

        #endregion
    }
}
