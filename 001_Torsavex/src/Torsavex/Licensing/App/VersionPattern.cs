/*
 * Describes a version pattern with a required major part and up to three optional parts, each of
 * which must be -1 or greater. The constructors fill the parts from left to right, so a pattern
 * built with a build part always has a minor part too. TryParse, both IsMatch overloads and
 * ParseComponent route through gaohjexx.ioqrfqgq.
 */
using System;
using System.Reflection;

namespace Torsavex.Licensing.App
{
  internal sealed class VersionPattern
  {
    /// <summary>
    /// The nullable fields separate a part that was never given (null) from a part given as a
    /// value, and every constructor accepts -1 as a value.
    /// </summary>
    private int major;
    private int? minor;
    private int? build;
    private int? revision;

    public static bool TryParse(string text, out VersionPattern result)
    {
      // Assigning null first is required so that result can be read into the args array before the
      // call.
      result = (VersionPattern) null;
      object[] args = new object[2]
      {
        (object) text,
        (object) result
      };
      bool parsed = (bool) gaohjexx.ioqrfqgq(4482637, (object) MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof (VersionPattern).TypeHandle), (object) null, args);
      // The out value comes back through the array: whatever gaohjexx.ioqrfqgq leaves in args[1]
      // is cast, and anything other than a VersionPattern or null throws InvalidCastException.
      result = (VersionPattern) args[1];
      return parsed;
    }

    public bool IsMatch(string version)
    {
      return (bool) gaohjexx.ioqrfqgq(4483032, (object) null, (object) this, new object[1]
      {
        (object) version
      });
    }

    public bool IsMatch(Version version)
    {
      return (bool) gaohjexx.ioqrfqgq(4482415, (object) null, (object) this, new object[1]
      {
        (object) version
      });
    }

    public VersionPattern(int major)
    {
      // A value of -1 passes this check, so new VersionPattern(-1) is accepted while new
      // VersionPattern(-2) throws ArgumentOutOfRangeException naming major.
      if (major < -1)
        throw new ArgumentOutOfRangeException("major");
      this.major = major;
    }

    public VersionPattern(int major, int minor)
    {
      if (major < -1)
        throw new ArgumentOutOfRangeException("major");
      if (minor < -1)
        throw new ArgumentOutOfRangeException("minor");
      this.major = major;
      this.minor = new int?(minor);
    }

    public VersionPattern(int major, int minor, int build)
    {
      if (major < -1)
        throw new ArgumentOutOfRangeException("major");
      if (minor < -1)
        throw new ArgumentOutOfRangeException("minor");
      if (build < -1)
        throw new ArgumentOutOfRangeException("build");
      this.major = major;
      this.minor = new int?(minor);
      this.build = new int?(build);
    }

    /// <summary>
    /// The checks run in the order major, minor, build, revision, so for (1, -5, -5, 0) the
    /// exception names only minor.
    /// </summary>
    public VersionPattern(int major, int minor, int build, int revision)
    {
      if (major < -1)
        throw new ArgumentOutOfRangeException("major");
      if (minor < -1)
        throw new ArgumentOutOfRangeException("minor");
      if (build < -1)
        throw new ArgumentOutOfRangeException("build");
      if (revision < -1)
        throw new ArgumentOutOfRangeException("revision");
      this.major = major;
      this.minor = new int?(minor);
      this.build = new int?(build);
      this.revision = new int?(revision);
    }

    private static int? ParseComponent(string text)
    {
      return (int?) gaohjexx.ioqrfqgq(4483988, (object) MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof (VersionPattern).TypeHandle), (object) null, new object[1]
      {
        (object) text
      });
    }
  }
}
