/*
 * Serializer for a TrialRestriction. The base class keeps the restriction as model, and this class
 * keeps the same object typed as TrialRestriction. Read and Write take untyped document and writer
 * objects and pass them, with this instance, to VirtualMachine.Invoke. Write also passes its own
 * MethodBase.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace Torsavex.Licensing
{
	[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Allows reader classes sharing the same scope to behavior in a common way.")]
	internal sealed class TrialRestrictionSerializer : RestrictionSerializer, ILicenseSerializable
	{
		public TrialRestrictionSerializer(TrialRestriction restriction) : base(restriction)
		{
			this.restriction = restriction;
		}

		public void Read(object document)
		{
			object[] array = new object[] { document };
			VirtualMachine.Invoke(4718308, null, this, array);
		}

		public void Write(object writer)
		{
			object[] array = new object[] { writer };
			VirtualMachine.Invoke(4710943, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, array);
		}

		private readonly TrialRestriction restriction;
	}
}
