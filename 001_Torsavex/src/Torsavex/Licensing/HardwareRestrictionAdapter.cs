/*
 * Adapts a HardwareRestriction for license serialization: the base adapter receives the
 * restriction, and Read and Write forward their single argument, wrapped in an array, to
 * VirtualMethodDispatcher.
 */
namespace Torsavex.Licensing
{
	internal sealed class HardwareRestrictionAdapter : RestrictionAdapter, ILicenseSerializable
	{
		public HardwareRestrictionAdapter(HardwareRestriction other) : base(other)
		{
			this.restriction = other;
		}
		public void Read(object value)
		{
			object[] args = new object[]
			{
				value
			};
			VirtualMethodDispatcher.Invoke(8380657, null, this, args);
		}
		public void Write(object value)
		{
			object[] args = new object[]
			{
				value
			};
			VirtualMethodDispatcher.Invoke(8381081, null, this, args);
		}
		/// <summary>
		/// Keeps the restriction under its concrete type, assigned once in the constructor.
		/// </summary>
		private readonly HardwareRestriction restriction;
	}
}
