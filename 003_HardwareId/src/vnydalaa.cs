/// <summary>
/// Exception derived from vnydakzx that carries one fixed message from vnydalay.kaikkoud and adds
/// no other members.
/// </summary>
internal sealed class vnydalaa : vnydakzx
{
    public vnydalaa() : base(vnydalay.kaikkoud("", 63434))
    {
    }
}
