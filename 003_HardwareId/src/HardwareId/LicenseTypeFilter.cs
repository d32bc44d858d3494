/*
 * Lazily filters licenses down to those that apply to a given .NET type, comparing each license's
 * target-type patterns against the type's parsed assembly-qualified name. FilterByType returns the
 * input unchanged when no type is given. Filtering runs only when the result is enumerated. A
 * license with no target types always passes. Otherwise at least one pattern must match the type's
 * full name, its assembly name and its version range.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace HardwareId
{
    internal sealed class LicenseTypeFilter : IEnumerable<LicenseItem>, IEnumerable
    {
        private readonly IEnumerable source;

        /// <summary>
        /// Parsed once in the constructor from the type's assembly-qualified name, so every pattern
        /// compares against the same full name, assembly name and version.
        /// </summary>
        private readonly TypeName targetTypeName;

        public static IEnumerable<LicenseItem> FilterByType(IEnumerable<LicenseItem> licenses, Type type)
        {
            if (object.ReferenceEquals(type, null))
            {
                return licenses;
            }
            else
            {
                return new LicenseTypeFilter(licenses, type);
            }
        }

        /// <summary>
        /// The type is never null here, because FilterByType returns earlier in that case.
        /// </summary>
        private LicenseTypeFilter(IEnumerable licenses, Type type)
        {
            if (object.ReferenceEquals(licenses, null))
            {
                throw new ArgumentNullException(StringResources.Get("", 61698));
            }
            else
            {
                source = licenses;
                targetTypeName = ParsedTypeName.FromString(type.AssemblyQualifiedName).Name;
                return;
            }
        }

        public IEnumerator<LicenseItem> GetEnumerator()
        {
            foreach (LicenseItem license in source)
            {
                // A null or empty TargetTypes list means the license is not restricted to any
                // type, so it is yielded without being checked.
                if (!object.ReferenceEquals(license.TargetTypes, null) && license.TargetTypes.Count != 0)
                {
                    if (!AppliesToTarget(license))
                    {
                        continue;
                    }
                }

                yield return license;
            }

            yield break;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Returns true at the first pattern that passes all three checks, and false if none does.
        /// </summary>
        private bool AppliesToTarget(LicenseItem license)
        {
            if (object.ReferenceEquals(license, null))
            {
                throw new ArgumentNullException(StringResources.Get("", 58244));
            }
            else
            {
                using (IEnumerator<string> targetTypes = license.TargetTypes.GetEnumerator())
                {
                    while (targetTypes.MoveNext())
                    {
                        TypeName pattern = TypeName.Parse(targetTypes.Current);
                        // The full name may match exactly, ignoring case. A pattern that differs
                        // and has no wildcards is skipped. A wildcard pattern is skipped unless
                        // WildcardPattern matches the target's full name.
                        if (!string.Equals(targetTypeName.FullName, pattern.FullName, StringComparison.OrdinalIgnoreCase))
                        {
                            if (!WildcardPattern.ContainsWildcards(pattern.FullName))
                            {
                                continue;
                            }

                            if (!new WildcardPattern(pattern.FullName).IsMatch(targetTypeName.FullName))
                            {
                                continue;
                            }
                        }

                        // A pattern that names an assembly requires the target to have an assembly
                        // name equal to it, ignoring case. A pattern without an assembly name
                        // accepts any assembly.
                        if (!object.ReferenceEquals(pattern.AssemblyName, null))
                        {
                            if (object.ReferenceEquals(targetTypeName.AssemblyName, null))
                            {
                                continue;
                            }

                            if (!pattern.AssemblyName.Equals(targetTypeName.AssemblyName, StringComparison.OrdinalIgnoreCase))
                            {
                                continue;
                            }
                        }

                        if (!object.ReferenceEquals(pattern.Version, null))
                        {
                            if (object.ReferenceEquals(targetTypeName.Version, null))
                            {
                                continue;
                            }

                            // A version text that does not parse as a range makes this pattern
                            // fail rather than throw, so the remaining patterns are still tried.
                            if (!VersionRange.TryParse(pattern.Version, out VersionRange versionRange))
                            {
                                continue;
                            }

                            if (!versionRange.Includes(targetTypeName.Version))
                            {
                                continue;
                            }
                        }

                        return true;
                    }
                }
            }

            return false;
        }
    }
}
