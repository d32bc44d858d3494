namespace Torsavex.Licensing
{
	sealed class efcrdmdp : efcrdmdo
	{
		// Constructors
		public efcrdmdp()
			:base(
				"This license has expired.")
		{
		}
	}
}
