/*
 * Platform failure for queries, raised with one fixed message and no extra data.
 */
namespace Torsavex.Licensing
{
  internal sealed class PlatformQueryException : PlatformException
  {
    public PlatformQueryException()
      : base(cwycbbcf.gaeqycfo(22864))
    {
    }
  }
}
