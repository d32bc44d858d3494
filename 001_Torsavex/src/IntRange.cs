/// <summary>
/// Plain pair of int bounds, Start and End, with no check on their order.
/// </summary>
internal struct IntRange
{
    public int Start;
    public int End;
}
