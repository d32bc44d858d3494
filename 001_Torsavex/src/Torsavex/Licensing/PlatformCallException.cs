/*
 * Platform failure raised with one fixed message and no extra data.
 */
namespace Torsavex.Licensing
{
  internal sealed class PlatformCallException : PlatformException
  {
    public PlatformCallException()
      : base(cwycbbcf.gaeqycfo(23390))
    {
    }
  }
}
