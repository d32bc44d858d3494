internal sealed class tpiafomr
{
}
