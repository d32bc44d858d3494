/*
 * Adapts a BetaRestriction to the ILicenseSerializable contract by passing it to the
 * FeatureRestriction base and keeping a typed reference.
 */
namespace Torsavex.Licensing
{
	internal sealed class BetaRestrictionSerializer : FeatureRestriction, ILicenseSerializable
	{
		private readonly BetaRestriction _subClone;

		public BetaRestrictionSerializer(BetaRestriction clone) : base(clone)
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
