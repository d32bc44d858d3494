/*
 * Holds a freely readable and writable parse position that starts at zero.
 */
namespace Torsavex.Licensing
{
	sealed class LicenseCollectionParser
	{
		private int _Position;

		public LicenseCollectionParser()
		{
		}

		public int Position
		{
			get { return _Position; }
			set { _Position = value; }
		}
	}
}
