namespace Torsavex.Licensing
{
	sealed class efcrdmdq : efcrdmdo
	{
		// Constructors
		public efcrdmdq()
			:base(
				"This license key has already been used.")
		{
		}
	}
}
