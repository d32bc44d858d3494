/*
 * Adapts a DomainRestriction to ILicenseSerializable by handing it to the FeatureRestriction base
 * constructor and also storing it in a field of its own type.
 */
using System.Security.Cryptography.X509Certificates;
using System.Runtime.CompilerServices;
using System.Management;

namespace Torsavex.Licensing
{
	internal sealed class DomainRestrictionSerializer : FeatureRestriction, ILicenseSerializable
	{
		private readonly DomainRestriction _subClone;

		public DomainRestrictionSerializer(DomainRestriction clone) : base(clone)
		{
			_subClone = clone;
		}

		public void Read(object data)
		{
		}

		public void Write(object data)
		{
		}
	}
}
