/// <summary>
/// A code of the DEFLATE tables: its bits (FirstIndex, right-aligned) and its length in bits (SecondIndex).
/// </summary>
internal struct IndexPair
{
    internal int FirstIndex;
    internal int SecondIndex;
}
