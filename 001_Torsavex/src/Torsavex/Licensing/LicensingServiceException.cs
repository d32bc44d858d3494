/*
 * An exception that carries a message and an optional int error code. ErrorCode and the overridden
 * Message both route through gaohjexx.ioqrfqgq instead of reading the field or the base message
 * directly.
 */
using System;

namespace Torsavex.Licensing
{
  internal sealed class LicensingServiceException : Exception
  {
    private int errorCode;

    public int ErrorCode
    {
      get
      {
        return (int) gaohjexx.ioqrfqgq(4476793, (object) null, (object) this, (object) null);
      }
    }

    /// <summary>
    /// Leaves errorCode at 0.
    /// </summary>
    public LicensingServiceException(string message)
      : base(message)
    {
    }

    public LicensingServiceException(string message, int errorCode)
      : base(message)
    {
      this.errorCode = errorCode;
    }

    public override string Message
    {
      get
      {
        // Because Message is overridden, the text passed to the constructor reaches callers only
        // through whatever gaohjexx.ioqrfqgq returns.
        return (string) gaohjexx.ioqrfqgq(4476015, (object) null, (object) this, (object) null);
      }
    }
  }
}
