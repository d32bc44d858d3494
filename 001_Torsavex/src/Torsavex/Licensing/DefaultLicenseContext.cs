/*
 * Context whose ContextName is a fixed entry looked up in StringTable.
 */
namespace Torsavex.Licensing
{
    internal sealed class DefaultLicenseContext : TorsavexLicenseContext
    {
        public override string ContextName
        {
            get { return StringTable.Get(41302); }
        }
    }
}
