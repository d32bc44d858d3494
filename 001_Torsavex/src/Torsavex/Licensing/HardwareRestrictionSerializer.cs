/*
 * Adapts a HardwareRestriction to ILicenseSerializable by passing it to the FeatureRestriction
 * base and keeping a typed reference.
 */
namespace Torsavex.Licensing
{
	internal sealed class HardwareRestrictionSerializer : FeatureRestriction, ILicenseSerializable
	{
		private readonly HardwareRestriction _subClone;

		public HardwareRestrictionSerializer(HardwareRestriction clone) : base(clone)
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
