/// <summary>
/// Sets xsftwaff to a fixed name and otherwise inherits everything from iovmoqmr.
/// </summary>
internal sealed class iovmoqmu : iovmoqmr
{
    public iovmoqmu()
    {
        xsftwaff = iovmordj.rlynaauu(36568);
    }
}
