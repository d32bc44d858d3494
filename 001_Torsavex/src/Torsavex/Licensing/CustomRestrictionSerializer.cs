/*
 * Adapts a CustomRestriction to ILicenseSerializable by handing it to the FeatureRestriction base
 * constructor and also keeping it in a field of its own type.
 */
#region Using Directives

using System.Security.Cryptography.X509Certificates;

#endregion

namespace Torsavex.Licensing
{
	internal sealed class CustomRestrictionSerializer : FeatureRestriction, ILicenseSerializable
	{
		private readonly CustomRestriction _subClone;

		public CustomRestrictionSerializer(CustomRestriction clone) : base(clone)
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
