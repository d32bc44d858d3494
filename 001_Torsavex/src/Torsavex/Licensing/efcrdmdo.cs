using System;

namespace Torsavex.Licensing
{
	class efcrdmdo : Exception
	{
		// Constructors
		public efcrdmdo(string message)
			:base(message)
		{
		}
	}
}
