/*
 * Exception built on CountryBase with a fixed code that holds a non-null attribute sequence; the
 * base message lookup runs before the null check.
 */
using System;
using System.Collections.Generic;
using System.Resources;
namespace Torsavex.Licensing.Identification
{
    internal sealed class LicenseAttributesTypeEncodingException : CountryBase
    {
        private IEnumerable<LicenseAttribute> publicKey;
        public LicenseAttributesTypeEncodingException(IEnumerable<LicenseAttribute> publicKey)
            : base(13)
        {
            if (publicKey == null)
                throw new ArgumentNullException("publicKey");
            this.publicKey = publicKey;
        }
    }
}
