/*
 * Narrows a sequence of licenses to those that apply to a given type's assembly, and does so
 * lazily each time the result is enumerated. The constructor parses the type's assembly-qualified
 * name once into assemblyName. Enumeration keeps every license that has no Assemblies entries and
 * passes the rest to Matches. Matches accepts a license when any one of its entries passes all of
 * its checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Torsavex.Licensing;

internal sealed class AssemblyLicenseFilter : IEnumerable<ILicense>, IEnumerable
{
	private IEnumerable licenses;

	private iiykppuh assemblyName;

	/// <summary>
	/// A null type turns filtering off and returns the input itself, so a null licenses argument is
	/// only rejected when a type is given.
	/// </summary>
	public static IEnumerable<ILicense> Filter(IEnumerable<ILicense> licenses, Type type)
	{
		if (type == null)
		{
			return licenses;
		}
		return new AssemblyLicenseFilter(licenses, type);
	}

	private AssemblyLicenseFilter(IEnumerable licenses, Type type)
	{
		if (licenses == null)
		{
			throw new ArgumentNullException(iiykpqeg.cpuhcaaz("", 60652));
		}
		this.licenses = licenses;
		assemblyName = iiykppui.jitdpmjj(type.AssemblyQualifiedName).aifbgfnt;
	}

	public IEnumerator<ILicense> GetEnumerator()
	{
		foreach (ILicense license in licenses)
		{
			if (license.Assemblies == null || license.Assemblies.Count == 0 || Matches(license))
			{
				yield return license;
			}
		}
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	private bool Matches(ILicense license)
	{
		if (license == null)
		{
			throw new ArgumentNullException(iiykpqeg.cpuhcaaz("", 59793));
		}
		IEnumerator<string> enumerator = license.Assemblies.GetEnumerator();
		try
		{
			// Any failed check moves on to the next entry. When an entry's mvjtvewa or mvjtvevz is
			// null, that part is not checked, so an entry with both null matches on mvjtvevx
			// alone. An mvjtvevz that uprbclvh cannot parse rejects the entry.
			while (enumerator.MoveNext())
			{
				iiykppuh candidate = iiykppuh.kkadtpyr(enumerator.Current);
				if (!string.Equals(assemblyName.mvjtvevx, candidate.mvjtvevx, StringComparison.OrdinalIgnoreCase))
				{
					if (!WildcardRegex.HasWildcards(candidate.mvjtvevx))
					{
						continue;
					}
					if (!new WildcardRegex(candidate.mvjtvevx).IsMatch(assemblyName.mvjtvevx))
					{
						continue;
					}
				}
				if (candidate.mvjtvewa != null)
				{
					if (assemblyName.mvjtvewa == null)
					{
						continue;
					}
					if (!candidate.mvjtvewa.Equals(assemblyName.mvjtvewa, StringComparison.OrdinalIgnoreCase))
					{
						continue;
					}
				}
				if (candidate.mvjtvevz != null)
				{
					if (assemblyName.mvjtvevz == null)
					{
						continue;
					}
					if (!iiykppum.uprbclvh(candidate.mvjtvevz, out var versionRange))
					{
						continue;
					}
					if (!versionRange.uprbclvi(assemblyName.mvjtvevz))
					{
						continue;
					}
				}
				return true;
			}
		}
		finally
		{
			if (enumerator != null)
			{
				enumerator.Dispose();
			}
		}
		return false;
	}
}
