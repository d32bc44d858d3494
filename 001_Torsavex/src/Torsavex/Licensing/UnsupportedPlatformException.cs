/*
 * Platform failure raised with one fixed message when the platform is unsupported.
 */
namespace Torsavex.Licensing
{
  internal sealed class UnsupportedPlatformException : PlatformException
  {
    public UnsupportedPlatformException()
      : base(cwycbbcf.gaeqycfo(23328))
    {
    }
  }
}
