/*
 * Reads a cwycbatd from the cwycbaux node given at construction, through cwycbbcq.gaeqycgm with
 * this instance.
 */
#pragma warning disable CS1591
#nullable disable
internal sealed class NodeReader : cwycbate
{
  private cwycbaux source;

  public NodeReader(cwycbaux node) => this.source = node;

  public cwycbatd Read()
  {
    return (cwycbatd) cwycbbcq.gaeqycgm(8028115, null, this, null);
  }

  private byte[] ReadBytes(cwycbaux node, out string text)
  {
    text = null;
    // args[1] carries the out string. Whatever that slot holds after the call is copied back to
    // text, so text stays null if the slot is left unchanged.
    object[] args = new object[] { node, text };
    byte[] result = (byte[]) cwycbbcq.gaeqycgm(8020475, null, this, args);
    text = (string) args[1];
    return result;
  }
}
