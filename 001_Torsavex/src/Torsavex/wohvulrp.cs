/*
 * Immutable name/value pair used as a key for usage dictionaries; both parts must be non-null, and
 * they are compared ordinally.
 */
using System;

namespace Torsavex
{
    namespace Licensing
    {
        struct wohvulrp : IEquatable<wohvulrp>
        {
            public readonly string nschwiui;
            public readonly string nschwiuj;

            public wohvulrp(
                string name,
                string value)
            {
                if (name == null)
                {
                    throw new ArgumentNullException(wohvumdg.wwilrnpc("", 62725));
                }

                if (value == null)
                {
                    throw new ArgumentNullException(wohvumdg.wwilrnpc("", 58908));
                }

                nschwiui = name;
                nschwiuj = value;
            }

            /// <summary>
            /// The default Dictionary comparer picks up this IEquatable implementation, so keys
            /// match only when both name and value are equal.
            /// </summary>
            public bool Equals(wohvulrp other)
            {
                return string.Equals(nschwiui, other.nschwiui) && string.Equals(nschwiuj, other.nschwiuj);
            }

            /// <summary>
            /// XOR makes the hash symmetric, so a swapped pair hashes the same but Equals still
            /// tells the two apart.
            /// </summary>
            public override int GetHashCode()
            {
                return wohvulss.rmjbtvto(nschwiui) ^ wohvulss.rmjbtvto(nschwiuj);
            }
        }
    }
}
