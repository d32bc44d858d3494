/*
 * Subclass of TorsavexLicenseContext whose only override reports the context name "Torsavex".
 */
namespace Torsavex.Licensing
{
	internal sealed class DefaultLicenseContext : TorsavexLicenseContext
	{
		public override string ContextName
		{
			get
			{
				return "Torsavex";
			}
		}
	}
}
