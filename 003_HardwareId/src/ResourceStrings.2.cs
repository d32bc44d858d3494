/// <summary>
/// Maps a numeric resource id to a string that is stored in encoded form and decoded by
/// StringCipher.Decode on every call, with a different numeric argument for each id. Ids 0 through
/// 13 each have an entry. Id 14 and any other value, including negatives, fall through to an empty
/// string, so an unknown id is not reported as an error. Switch case order has no effect, so the
/// out-of-sequence placement of 4, 5 and 6 changes nothing.
/// </summary>
internal static class ResourceStrings
{
    public static string Get(int id)
    {
        switch (id)
        {
            case 0: return StringCipher.Decode("69â84â81â105â70â105â120â46â76â105â99â101â...", 62328);
            case 1: return StringCipher.Decode("72â84â84â80â84â104â115â115â115â58â47â47â60â47â...", 61202);
            case 2: return StringCipher.Decode("33â84â88â118â66â111â111â90â66â122â62â0â68â76â...", 63022);
            case 3: return StringCipher.Decode("32â84â118â88â61â34â80â84â71â0â52â87â103â101â...", 62932);
            case 5: return StringCipher.Decode("63â69â63â70â86â66â76â42â55â70â86â66â105â75â1â...", 59044);
            case 4: return StringCipher.Decode("69â104â93â82â84â84â118â67â119â89â48â84â70â21â...", 63568);
            case 7: return StringCipher.Decode("61â115â113â86â75â88â111â111â91â120â127â117â7â...", 58647);
            case 8: return StringCipher.Decode("62â87â100â66â90â114â108â125â94â90â104â112â3â1â...", 60957);
            case 9: return StringCipher.Decode("69â106â106â98â85â72â122â95â109â91â101â118â1â1â...", 61389);
            case 10: return StringCipher.Decode("71â89â87â99â88â119â116â91â47â63â53â50â24â1â1...", 58569);
            case 11: return StringCipher.Decode("104â72â73â72â64â82â113â83â47â51â56â59â15â7â8...", 57677);
            case 12: return StringCipher.Decode("104â72â73â72â64â82â113â83â47â51â55â62â15â7â8...", 58370);
            case 6: return StringCipher.Decode("65â95â93â75â92â119â125â57â19â27â16â13â127â7â7...", 58877);
            case 13: return StringCipher.Decode("66â85â98â81â77â105â127â91â66â126â18â15â69â1â...", 61527);
            case 14: default: return string.Empty;
        }
    }
}
