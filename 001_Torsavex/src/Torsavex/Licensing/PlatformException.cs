/*
 * Base exception for platform failures, built from a message or from a numeric error code
 * formatted into its text.
 */
using System;

namespace Torsavex.Licensing
{
  internal class PlatformException : Exception
  {
    public PlatformException(string message)
      : base(message)
    {
    }

    public PlatformException(int errorCode)
      : base(string.Format(cwycbbcf.gaeqycfo(23355), (object) errorCode))
    {
    }
  }
}
