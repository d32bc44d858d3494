/*
 * A license collection that loads from and saves to a stream, supports add, remove, clear and
 * emptiness checks, and has a settable Serializer.
 */
using System.Collections.Generic;
using System.IO;

internal interface ILicenseStore
{
	void Load(Stream stream);

	void Save(Stream stream);

	void Add(ILicense license);

	bool Remove(ILicense license);

	IEnumerable<ILicense> GetLicenses();

	void Clear();

	bool IsEmpty();

	cjfovxkm Serializer { get; set; }
}
