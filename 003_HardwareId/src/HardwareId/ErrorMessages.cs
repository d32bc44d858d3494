/*
 * Maps a numeric message code to its text. GetMessage pairs each code with a fixed numeric
 * argument and returns whatever EncodedStrings.Get yields for it. Every code from 0 through 13 has
 * exactly one case. Any other value, including a negative one, returns string.Empty and does not
 * throw.
 */
namespace HardwareId
{
    internal static class ErrorMessages
    {
        public static string GetMessage(int code)
        {
            var result = default(string);
            // The cases are not in numeric order: 5 comes before 4, and 6 comes near the end.
            // Order has no effect, because each value matches exactly one case label.
            switch (code)
            {
                case 0:
                    result = EncodedStrings.Get("", 59377);
                    break;
                case 1:
                    result = EncodedStrings.Get("", 59723);
                    break;
                case 2:
                    result = EncodedStrings.Get("", 62705);
                    break;
                case 3:
                    result = EncodedStrings.Get("", 60149);
                    break;
                case 5:
                    result = EncodedStrings.Get("", 58654);
                    break;
                case 4:
                    result = EncodedStrings.Get("", 59642);
                    break;
                case 7:
                    result = EncodedStrings.Get("", 60048);
                    break;
                case 8:
                    result = EncodedStrings.Get("", 59860);
                    break;
                case 9:
                    result = EncodedStrings.Get("", 61849);
                    break;
                case 10:
                    result = EncodedStrings.Get("", 61500);
                    break;
                case 11:
                    result = EncodedStrings.Get("", 62767);
                    break;
                case 12:
                    result = EncodedStrings.Get("", 59180);
                    break;
                case 6:
                    result = EncodedStrings.Get("", 58661);
                    break;
                case 13:
                    result = EncodedStrings.Get("", 60168);
                    break;
                // A code with no case gets an empty message, so callers never receive null from
                // this method.
                default:
                    result = string.Empty;
                    break;
            }
            return result;
        }
    }
}
