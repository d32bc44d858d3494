/*
 * Contract for a switchable item that writes itself into a StringBuilder or feeds a HashAlgorithm
 * at a given index.
 */
using System.Security.Cryptography;
using System.Text;

internal interface IHardwareComponent
{
	void AppendTo(StringBuilder builder, int index, cjfovxgh options);

	void HashInto(HashAlgorithm hash, int index, cjfovxgh options);

	bool Enabled { get; set; }
}
