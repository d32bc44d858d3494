namespace Torsavex.Licensing
{
	sealed class efcrdmds : efcrdmdo
	{
		// Constructors
		public efcrdmds()
			:base(
				"This license key has exceeded activation limits.")
		{
		}
	}
}
