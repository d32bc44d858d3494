/*
 * Adapts a DomainRestriction for license serialization: the restriction goes to the
 * RestrictionAdapter base, and Read and Write hand their one value to VirtualMethodDispatcher on
 * this instance.
 */
namespace Torsavex.Licensing
{
	internal sealed class DomainRestrictionAdapter : RestrictionAdapter, ILicenseSerializable
	{
		public DomainRestrictionAdapter(DomainRestriction other) : base(other)
		{
			this.restriction = other;
		}
		public void Read(object value)
		{
			object[] args = new object[]
			{
				value
			};
			VirtualMethodDispatcher.Invoke(8387521, null, this, args);
		}
		public void Write(object value)
		{
			object[] args = new object[]
			{
				value
			};
			VirtualMethodDispatcher.Invoke(8387878, null, this, args);
		}
		/// <summary>
		/// Concrete-typed reference to the wrapped restriction, fixed at construction.
		/// </summary>
		private readonly DomainRestriction restriction;
	}
}
