internal sealed class tpiafoml
{
}
