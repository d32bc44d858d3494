/*
 * Filters a sequence of licenses down to those that apply to one type's assembly. Create returns
 * the input unchanged when no type is given. Otherwise it wraps the input, parsing the type's
 * assembly-qualified name once. Enumeration is lazy: a license with a non-empty Assemblies list is
 * yielded only if one of its entries matches that assembly by name, and by version and public key
 * token where the entry gives them. Licenses whose Assemblies is null or empty are always yielded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Torsavex.Licensing;

namespace Torsavex.Licensing_Nuget
{
    internal sealed class LicenseCollection : IEnumerable<ILicense>
    {
        private readonly IEnumerable _licenses;
        private readonly AssemblyName _assemblyName;

        /// <summary>
        /// A null type returns licenses as it is, even when it is null; the constructor's null
        /// check applies only when a type is given.
        /// </summary>
        public static IEnumerable<ILicense> Create(IEnumerable<ILicense> licenses, Type type)
        {
            if (type == null)
            {
                return licenses;
            }

            return new LicenseCollection(licenses, type);
        }

        private LicenseCollection(IEnumerable licenses, Type type)
        {
            if (licenses == null)
            {
                throw new ArgumentNullException("licenses");
            }
            _licenses = licenses;
            // Parsed once here, so each enumeration compares against the same name without parsing
            // it again.
            _assemblyName = QualifiedTypeName.Parse(type.AssemblyQualifiedName).Assembly;
        }

        public IEnumerator<ILicense> GetEnumerator()
        {
            foreach (ILicense license in _licenses)
            {
                // A license that lists no assemblies is not restricted and passes through without
                // calling Match.
                if (license.Assemblies != null && license.Assemblies.Count > 0)
                {
                    if (!Match(license))
                    {
                        continue;
                    }
                }
                yield return license;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Returns true at the first entry that matches on every field it specifies; a field the
        /// entry leaves null places no constraint on the assembly.
        /// </summary>
        private bool Match(ILicense license)
        {
            if (license == null)
            {
                throw new ArgumentNullException("license");
            }

            foreach (string value in license.Assemblies)
            {
                var name = AssemblyName.Create(value);
                // Names are compared case-insensitively first. If that fails, the entry counts as
                // a pattern only when it contains * or ?, and the pattern match is case-sensitive.
                // For example, "Torsavex.*" matches "Torsavex.Core", but "torsavex.*" does not.
                if (!string.Equals(_assemblyName.Name, name.Name, StringComparison.OrdinalIgnoreCase))
                {
                    if (!RegularExpression.IsRegularExpression(name.Name) ||
                        !new RegularExpression(name.Name).IsMatch(_assemblyName.Name))
                    {
                        continue;
                    }
                }
                if (name.Version != null)
                {
                    // An entry that names a version can never match an assembly name that has
                    // none.
                    if (_assemblyName.Version == null)
                    {
                        continue;
                    }
                    if (!name.Version.Equals(_assemblyName.Version, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                }
                if (name.PublicKeyToken != null)
                {
                    if (_assemblyName.PublicKeyToken == null)
                    {
                        continue;
                    }
                    NameValuePair pair;
                    // An entry whose token does not parse as a NameValuePair is skipped, and the
                    // other entries are still tried.
                    if (!NameValuePair.TryParse(name.PublicKeyToken, out pair))
                    {
                        continue;
                    }
                    if (!pair.Match(_assemblyName.PublicKeyToken))
                    {
                        continue;
                    }
                }
                return true;
            }
            return false;
        }
    }
}
