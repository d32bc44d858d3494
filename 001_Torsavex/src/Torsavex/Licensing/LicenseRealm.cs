/*
 * Passes a license object through MSRStorage.Property while keeping its static type: the generic
 * Write rejects null, calls the object overload and casts the result back.
 */
using System;

namespace Torsavex.Licensing
{
    internal static class LicenseRealm
    {
        public static A Write<A>(A License)
        {
            if (License == null)
            {
                throw new ArgumentNullException(StringStorage.Get(41760));
            }

            // A result that is not an A throws InvalidCastException; a null result throws when A
            // is a non-nullable value type.
            return (A)Write((object)License);
        }

        private static object Write(object License)
        {
            var a = new object[] { License };
            return (object)MSRStorage.Property(4526967, null, null, a);
        }
    }
}
