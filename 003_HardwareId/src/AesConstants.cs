/// <summary>
/// Returns one of fourteen strings, each from a call to cjfovxsb.gtvsgygr with an empty first
/// argument and a number fixed for that index. Indices 0 through 13 each map to a different number.
/// The case labels are out of order, but that does not change the mapping. Any other index,
/// negative or above 13, returns string.Empty without calling gtvsgygr.
/// </summary>
internal static class AesConstants
{
    public static string Get(int index)
    {
        switch (index)
        {
            case 0:
                return cjfovxsb.gtvsgygr("", 57822);
            case 1:
                return cjfovxsb.gtvsgygr("", 63588);
            case 2:
                return cjfovxsb.gtvsgygr("", 59592);
            case 3:
                return cjfovxsb.gtvsgygr("", 63414);
            case 5:
                return cjfovxsb.gtvsgygr("", 62520);
            case 4:
                return cjfovxsb.gtvsgygr("", 62205);
            case 7:
                return cjfovxsb.gtvsgygr("", 61613);
            case 8:
                return cjfovxsb.gtvsgygr("", 61416);
            case 9:
                return cjfovxsb.gtvsgygr("", 61601);
            case 10:
                return cjfovxsb.gtvsgygr("", 61010);
            case 11:
                return cjfovxsb.gtvsgygr("", 63154);
            case 12:
                return cjfovxsb.gtvsgygr("", 59659);
            case 6:
                return cjfovxsb.gtvsgygr("", 63621);
            case 13:
                return cjfovxsb.gtvsgygr("", 62625);
            default:
                return string.Empty;
        }
    }
}
