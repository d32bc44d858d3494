/*
 * Extends cwycbatf over a TextReader. Read returns an object, and the private FindLatest,
 * CreateNode and Convert turn a cwycbatd into a cwycbaux node or an object. Each goes through
 * cwycbbcq.gaeqycgm with this instance.
 */
using System;
using System.IO;
using System.Reflection;
#pragma warning disable CS1591
#nullable disable
internal sealed class TextNodeReader : cwycbatf
{
  /// <summary>
  /// The reader goes straight to the base constructor; this class stores no fields of its own.
  /// </summary>
  public TextNodeReader(TextReader reader)
    : base(reader)
  {
  }

  public object Read()
  {
    return (object) cwycbbcq.gaeqycgm(8020867, null, this, null);
  }

  private cwycbaux FindLatest(cwycbatd data)
  {
    object[] args = new object[] { data };
    return (cwycbaux) cwycbbcq.gaeqycgm(8021338, null, this, args);
  }

  private cwycbaux CreateNode(cwycbatd data)
  {
    object[] args = new object[] { data };
    return (cwycbaux) cwycbbcq.gaeqycgm(8021572, null, this, args);
  }

  private object Convert(cwycbatd data)
  {
    object[] args = new object[] { data };
    // Only Convert also passes its MethodBase, resolved against this.GetType(). Because the class
    // is sealed, that type is always TextNodeReader.
    return (object) cwycbbcq.gaeqycgm(8023110, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, args);
  }
}
