/*
 * Passes the result of kqvrbtji.mlcgwrkg to the kqvrbszq base constructor.
 */
namespace Torsavex.Licensing;

internal sealed class DefaultNamedProvider : kqvrbszq
{
    public DefaultNamedProvider() : base(kqvrbtji.mlcgwrkg("", 60121))
    {
    }
}
