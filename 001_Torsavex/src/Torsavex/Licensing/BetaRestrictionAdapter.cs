/*
 * Adapts a BetaRestriction for license serialization: the RestrictionAdapter base receives it, and
 * Read and Write forward their one argument to VirtualMethodDispatcher against this instance.
 */
namespace Torsavex.Licensing
{
	internal sealed class BetaRestrictionAdapter : RestrictionAdapter, ILicenseSerializable
	{
		public BetaRestrictionAdapter(BetaRestriction other) : base(other)
		{
			this.restriction = other;
		}
		public void Read(object value)
		{
			object[] args = new object[]
			{
				value
			};
			VirtualMethodDispatcher.Invoke(8376706, null, this, args);
		}
		public void Write(object value)
		{
			object[] args = new object[]
			{
				value
			};
			VirtualMethodDispatcher.Invoke(8385219, null, this, args);
		}
		/// <summary>
		/// Typed reference to the wrapped restriction, set once in the constructor.
		/// </summary>
		private readonly BetaRestriction restriction;
	}
}
