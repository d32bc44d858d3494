/*
 * Exposes static host values and a Check method: two strings, an int number and a start date. Each
 * is read through cwycbbcq.gaeqycgm with no instance. The static constructor makes its own call to
 * that method and passes its own MethodBase. The runtime runs that constructor before any static
 * member here is first used, so its call always comes before the property reads, Check and the
 * private Query methods. Entry is a small mutable value type that pairs a long value with an int
 * index.
 */
using System;
using System.Reflection;
#pragma warning disable CS1591
#nullable disable
internal sealed class HostInfo
{
  private static readonly cwycbasq<HostInfo.Entry> transform;
  private static string first;
  private static string second;

  public static string FirstValue
  {
    get
    {
      return (string) cwycbbcq.gaeqycgm(7808708, null, null, null);
    }
  }

  public static string SecondValue
  {
    get
    {
      return (string) cwycbbcq.gaeqycgm(7809226, null, null, null);
    }
  }

  public static int Number
  {
    get
    {
      return (int) cwycbbcq.gaeqycgm(7809623, null, null, null);
    }
  }

  public static DateTime StartDate
  {
    get
    {
      return (DateTime) cwycbbcq.gaeqycgm(7809909, null, null, null);
    }
  }

  static HostInfo()
  {
    cwycbbcq.gaeqycgm(7810292, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof (HostInfo).TypeHandle), null, null);
  }

  /// <summary>
  /// When date is omitted, a null DateTime? is boxed, so args[0] holds null; a supplied date
  /// arrives as a boxed DateTime.
  /// </summary>
  public static bool Check(DateTime? date = null)
  {
    object[] args = new object[] { date };
    return (bool) cwycbbcq.gaeqycgm(7803364, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof (HostInfo).TypeHandle), null, args);
  }

  private static string QueryFirst()
  {
    return (string) cwycbbcq.gaeqycgm(7803865, null, null, null);
  }

  private static string QuerySecond()
  {
    return (string) cwycbbcq.gaeqycgm(7804435, null, null, null);
  }

  public HostInfo()
  {
  }

  /// <summary>
  /// The getters are readonly and avoid defensive copies. A setter changes only the copy it is
  /// called on, so editing an Entry taken from a collection leaves the original as it was.
  /// </summary>
  internal struct Entry
  {
    private long value;
    private int index;

    public long Value
    {
      readonly get => this.value;
      set => this.value = value;
    }

    public int Index
    {
      readonly get => this.index;
      set => this.index = value;
    }
  }
}
