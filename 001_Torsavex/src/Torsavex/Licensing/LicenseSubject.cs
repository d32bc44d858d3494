/*
 * Parses text of the form identifier-comma-holder: everything before the first comma, trimmed,
 * becomes the identifier, and the remainder goes to LicenseHolder.Parse. For "id1, Ann" the
 * identifier is "id1" and the holder's Name is "Ann". The identifier is write-only, so only the
 * holder can be read back.
 */
using System;

namespace Torsavex.Licensing
{
    [System.Diagnostics.Contracts.Pure()]
    internal sealed class LicenseSubject
    {
        public string Identifier
        {
            set
            {
                identifier = value;
                cachedText = null;
            }
        }
        public LicenseHolder Holder
        {
            get
            {
                return holder;
            }
            set
            {
                holder = value;
                cachedText = null;
            }
        }
        public static LicenseSubject Parse(string text)
        {
            if (text == null)
                throw new ArgumentNullException(iiykpqeg.cpuhcaaz("", 58330));

            if (text.Length == 0)
                throw new ArgumentException(iiykpqeg.cpuhcaaz("", 63602));

            var subject = new LicenseSubject();
            int separator = text.IndexOf(',');
            if (separator == -1)
            {
                // Text without a comma is rejected; text ending in one hands an empty remainder to
                // LicenseHolder.Parse, which throws.
                throw new ArgumentException(iiykpqeg.cpuhcaaz("", 62209));
            }
            subject.Identifier = text.Substring(0, separator).Trim();
            subject.Holder = LicenseHolder.Parse(text.Substring(separator + 1));
            return subject;
        }
        internal LicenseSubject()
        {
        }
        private string identifier;
        private LicenseHolder holder;
        private string cachedText;
    }
}
