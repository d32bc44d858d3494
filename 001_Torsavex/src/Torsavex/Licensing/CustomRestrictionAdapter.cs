/*
 * Adapts a CustomRestriction for license serialization: the base adapter gets the restriction,
 * while Read and Write pass their single argument to VirtualMethodDispatcher for this instance.
 */
namespace Torsavex.Licensing
{
	internal sealed class CustomRestrictionAdapter : RestrictionAdapter, ILicenseSerializable
	{
		public CustomRestrictionAdapter(CustomRestriction other) : base(other)
		{
			this.restriction = other;
		}
		public void Read(object value)
		{
			object[] args = new object[]
			{
				value
			};
			VirtualMethodDispatcher.Invoke(8386223, null, this, args);
		}
		public void Write(object value)
		{
			object[] args = new object[]
			{
				value
			};
			VirtualMethodDispatcher.Invoke(8386590, null, this, args);
		}
		/// <summary>
		/// Same restriction the base received, kept here under its concrete type.
		/// </summary>
		private readonly CustomRestriction restriction;
	}
}
