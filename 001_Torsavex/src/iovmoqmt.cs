/// <summary>
/// Sets xsftwaff to a fixed name and otherwise inherits everything from iovmoqmr.
/// </summary>
internal sealed class iovmoqmt : iovmoqmr
{
    public iovmoqmt()
    {
        xsftwaff = iovmordj.rlynaauu(36487);
    }
}
