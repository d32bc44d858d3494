namespace Torsavex.Licensing
{
	sealed class efcrdmdr : efcrdmdo
	{
		// Constructors
		public efcrdmdr()
			:base(
				"This license key has been revoked.")
		{
		}
	}
}
