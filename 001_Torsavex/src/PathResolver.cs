/*
 * Turns a path and an exact flag, which defaults to false, into a cwycbaok through
 * cwycbbcq.gaeqycgm with no instance.
 */
#pragma warning disable CS1591
#nullable disable
internal static class PathResolver
{
  internal static cwycbaok Resolve(string path, bool exact = false)
  {
    object[] args = new object[] { path, exact };
    return (cwycbaok) cwycbbcq.gaeqycgm(7799180, null, null, args);
  }
}
