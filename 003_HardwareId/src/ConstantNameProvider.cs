internal sealed class ConstantNameProvider : qqdebvzd
{
  public override string kwduuamh
  {
    get
    {
      return qqdebwev.pgnfnahx("\uF36E\uF0CF\uE349\uF0DC", 63098);
    }
  }
}
