/*
 * Narrows a license sequence to the licenses usable by the assembly that defines a given type.
 * Filter returns the input unchanged when no type is given and otherwise wraps it. Enumeration is
 * lazy, so the checks run again each time the result is iterated. A license passes when its
 * Assemblies list is null or empty, or when at least one entry matches the caller's fwneknit,
 * fwnekniw and fwnekniv parts.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Torsavex.Licensing
{
    internal sealed class LicenseAssemblyFilter : IEnumerable<ILicense>
    {
        private readonly IEnumerable licenses;
        private readonly efcrdmcb callerAssembly;
        public static IEnumerable<ILicense> Filter(IEnumerable<ILicense> licenses, Type type)
        {
            return type is null ? licenses : new LicenseAssemblyFilter(licenses, type);
        }
        private LicenseAssemblyFilter(IEnumerable licenses, Type type)
        {
            if (licenses is null) throw new ArgumentNullException("licenses");
            this.licenses = licenses;
            // The type's assembly identity is resolved once here and reused for every license
            // checked.
            this.callerAssembly = efcrdmcc.ulvbgnqk(type.AssemblyQualifiedName).cvkvfdvs;
        }
        public IEnumerator<ILicense> GetEnumerator()
        {
            foreach (ILicense license in this.licenses)
            {
                if (license.Assemblies is not null && license.Assemblies.Count != 0x00 && !this.MatchesAssembly(license))
                    continue;
                yield return license;
            }
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        private bool MatchesAssembly(ILicense license)
        {
            if (license is null) throw new ArgumentNullException("license");
            foreach (String assembly in license.Assemblies)
            {
                efcrdmcb pattern = efcrdmcb.xdwfjeih(assembly);
                // The entry's fwneknit must equal the caller's ignoring case, or contain * or ?
                // and match through WildcardRegex. If neither holds, the next entry is tried.
                if (!String.Equals(this.callerAssembly.fwneknit, pattern.fwneknit, StringComparison.OrdinalIgnoreCase))
                {
                    if (!WildcardRegex.HasWildcards(pattern.fwneknit) || !new WildcardRegex(pattern.fwneknit).IsMatch(this.callerAssembly.fwneknit))
                        continue;
                }
                // fwnekniw and fwnekniv restrict the match only when the entry sets them. A caller
                // that lacks a part the entry requires fails that entry.
                if (pattern.fwnekniw is not null)
                {
                    if (this.callerAssembly.fwnekniw is null) continue;
                    if (!pattern.fwnekniw.Equals(this.callerAssembly.fwnekniw, StringComparison.OrdinalIgnoreCase))
                        continue;
                }
                if (pattern.fwnekniv is not null)
                {
                    if (this.callerAssembly.fwnekniv is null) continue;
                    // An entry whose fwnekniv cannot be parsed by efcrdmco.tdtpgrwy is skipped
                    // rather than raising an error.
                    if (!efcrdmco.tdtpgrwy(pattern.fwnekniv, out efcrdmco versionPattern))
                        continue;
                    if (!versionPattern.tdtpgrwz(this.callerAssembly.fwnekniv))
                        continue;
                }
                return true;
            }
            return false;
        }
    }
}
