/*
 * Derives from lmsfggzj and overrides uvshjvox to return lmsfghna.obehuwyw(1).
 */
#pragma warning disable
namespace Torsavex.Licensing
{
    internal sealed class DefaultClockCheck : lmsfggzj
    {
        protected override int uvshjvox()
        {
            return lmsfghna.obehuwyw(1);
        }
    }
}
