/*
 * Moves a TrialRestriction's Expired time between the restriction and an XML license node. Read
 * parses a date string and converts it to UTC, and Write stores it back in round-trip form after
 * the base class has written.
 */
#pragma warning disable
using System;
using System.Xml;

namespace Torsavex.Licensing
{
    internal sealed class ExpirationSerializer : lmsfghbx, ILicenseSerializable
    { 
        private readonly TrialRestriction trialRestriction;

        public ExpirationSerializer(TrialRestriction restriction)
            : base(restriction)
        {
             trialRestriction = restriction;
        }

        #region ILicenseSerializable Members

        public void Read(object value)
        {
             // A null value stands for no expiry and starts from the default DateTime before the
             // UTC conversion.
             trialRestriction.Expired = ((string)value != null ? DateTime.Parse((string)value) : new DateTime()).ToUniversalTime();
        }

        public void Write(object value)
        {
             base.Write(value);

            // Only a time with positive ticks is written; otherwise the node keeps what base.Write
            // left.
            if (trialRestriction.Expired.Ticks > 0)
            {
                // The "o" format keeps full precision and the UTC marker, so Read can parse it
                // back.
                var o = trialRestriction.Expired.ToUniversalTime().ToString("o");

                ((XmlNode)value).Value = o;
            }
        }

        #endregion
    }
}
