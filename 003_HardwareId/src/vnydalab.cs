/// <summary>
/// Exception derived from vnydakzx that carries one fixed message from vnydalay.kaikkoud and adds
/// no other members.
/// </summary>
internal sealed class vnydalab : vnydakzx
{
    public vnydalab() : base(vnydalay.kaikkoud("", 57366))
    {
    }
}
