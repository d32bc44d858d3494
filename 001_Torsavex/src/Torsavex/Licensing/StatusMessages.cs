/*
 * Turns a LicenseStatus into message text and formats strings with arguments, both through
 * gaohjexx.ioqrfqgq with no instance.
 */
namespace Torsavex.Licensing
{
  internal static class StatusMessages
  {
    public static string GetMessage(LicenseStatus status)
    {
      return (string) gaohjexx.ioqrfqgq(4518322, (object) null, (object) null, new object[1]
      {
        (object) status
      });
    }

    /// <summary>
    /// args fills a single slot, so the callee receives format and the whole array as two
    /// arguments.
    /// </summary>
    public static string Format(string format, params object[] args)
    {
      return (string) gaohjexx.ioqrfqgq(4505336, (object) null, (object) null, new object[2]
      {
        (object) format,
        (object) args
      });
    }
  }
}
