/*
 * Loads licenses from a source string and exposes them as a sequence.
 */
using System.Collections.Generic;
using Torsavex.Licensing;

internal interface ILicenseSource
{
	void Load(string source);

	IEnumerable<ILicense> Licenses { get; }
}
