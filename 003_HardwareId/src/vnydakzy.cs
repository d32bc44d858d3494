/// <summary>
/// Exception derived from vnydakzx with a fixed message from vnydalay.kaikkoud, plus a static
/// helper idoijwhq that maps an integer code to another integer through a switch.
/// </summary>
internal sealed class vnydakzy : vnydakzx
{
    public vnydakzy() : base(vnydalay.kaikkoud("", 58972))
    {
    }

    internal static int idoijwhq(int code)
    {
        int selector;
        int input = code
        ;
        selector = input;
        // The input is shifted by a constant offset and matched against a few case values, each
        // returning its own constant; any other input takes the default branch. The arithmetic is
        // unchecked, so intermediate overflow wraps instead of throwing.
        switch (selector - unchecked((~-449648195 ^ -487371169) + 130132015))
        {
            case 5:
                return unchecked((-(-66731532) << 2 ^ -266926288) >> 7);
            case 8:
                return unchecked(~(~-860995438 ^ 687984243) - -441479426);
            case 7:
                return unchecked(-(-(-800) << 2 >> 7));
            case 0:
                return unchecked(~(1490440880 ^ 454175361) - -423923117) ^ 713026206;
            case 4:
                return unchecked((-(-1072650176) >> 4) + -67040612);
            case 2:
                return ~((unchecked(-44729684 + -423770593) ^ 468500307) >> 2);
            case 3:
                return unchecked(-2109873807 - -676394763) >> 2 ^ -358369787;
            case 9:
                return unchecked(~280809160 + 280809192);
            case 10:
                return 283092841 ^ 283092855;
            case 11:
                return unchecked(-(-(1241197713 + -346040734) - -648974088 ^ 246182883));
            case 18:
                return unchecked(-(485049228) - -406453253) ^ -78596017;
            default:
                return unchecked(-(-328379130 + 141365794) + -187013337);
        }
    }
}
