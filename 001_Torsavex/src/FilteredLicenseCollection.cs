/*
 * Narrows a sequence of licenses to those whose assembly list admits a given type. FilterLicenses
 * returns the source unchanged for a null type. Otherwise the type's assembly-qualified name is
 * parsed once into a descriptor, and enumeration lazily tests each license against it through
 * MatchesLicense.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Torsavex.Licensing;

internal sealed class FilteredLicenseCollection : IEnumerable<ILicense>, IEnumerable {
	private IEnumerable licenses;
	private LicenseDescriptor descriptor;
	public static IEnumerable<ILicense> FilterLicenses(IEnumerable<ILicense> source, Type type) {
		if (type == null) {
			return source;
		}
		return new FilteredLicenseCollection(source, type);
	}

	private FilteredLicenseCollection(IEnumerable source, Type type) {
		if (source == null) {
			throw new ArgumentNullException(StringLookup.Get("", 59490));
		}
		licenses = source;
		descriptor = NameValuePair.Parse(type.AssemblyQualifiedName).Value;
	}

	public IEnumerator<ILicense> GetEnumerator() {
		return Filter();
		IEnumerator<ILicense> Filter() {
			foreach (ILicense license in licenses) {
				// Licenses with no assembly list pass unfiltered; any other license needs at least
				// one matching entry.
				if (license.Assemblies != null && license.Assemblies.Count > 0 && !MatchesLicense(license)) {
					continue;
				}
				yield return license;
			}
		}
	}

	IEnumerator IEnumerable.GetEnumerator() {
		return GetEnumerator();
	}

	private bool MatchesLicense(ILicense license) {
		if (license == null) {
			throw new ArgumentNullException(StringLookup.Get("", 57891));
		}
		using (IEnumerator<string> assemblies = license.Assemblies.GetEnumerator()) {
			while (assemblies.MoveNext()) {
				// An entry matches when its Id equals the descriptor's Id ignoring case, or is a
				// wildcard pattern that fits it. Any Features or Signature the entry sets must
				// also be present on the descriptor and agree, with Signature checked as a version
				// pattern.
				LicenseDescriptor candidate = LicenseDescriptor.Parse(assemblies.Current);
				if (!string.Equals(descriptor.Id, candidate.Id, StringComparison.OrdinalIgnoreCase)) {
					if (!WildcardPattern.ContainsWildcard(candidate.Id)) {
						continue;
					}
					if (!new WildcardPattern(candidate.Id).IsMatch(descriptor.Id)) {
						continue;
					}
				}
				if (candidate.Features != null) {
					if (descriptor.Features != null) {
						if (!candidate.Features.Equals(descriptor.Features, StringComparison.OrdinalIgnoreCase)) {
							continue;
						}
					} else {
						continue;
					}
				}
				if (candidate.Signature != null) {
					if (descriptor.Signature != null) {
						VersionPattern pattern;
						// A signature pattern that fails to parse rejects only this entry; later
						// entries are still tried.
						if (!VersionPattern.TryParse(candidate.Signature, out pattern)) {
							continue;
						}
						if (!pattern.MatchesText(descriptor.Signature)) {
							continue;
						}
					} else {
						continue;
					}
				}
				return true;
			}
		}
		return false;
	}
}
