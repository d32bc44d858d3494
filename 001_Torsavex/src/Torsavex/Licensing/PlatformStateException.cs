/*
 * Platform failure for state errors, raised with one fixed message and no extra data.
 */
namespace Torsavex.Licensing
{
  internal sealed class PlatformStateException : PlatformException
  {
    public PlatformStateException()
      : base(cwycbbcf.gaeqycfo(22975))
    {
    }
  }
}
