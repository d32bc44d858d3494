using System.Collections.Generic;

internal interface ILicenseSource
{
	void Load(string source);

	IEnumerable<ILicense> Licenses { get; }
}
