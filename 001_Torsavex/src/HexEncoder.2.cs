/// <summary>
/// Turns a byte range into text, two characters per byte, each picked from the HexDigits table.
/// </summary>
internal sealed class HexEncoder
{
    private static readonly char[] HexDigits;

    private HexEncoder()
    {
    }

    internal static string Encode(byte[] data)
    {
        // Reads data.Length before any null check, so a null array throws NullReferenceException
        // here rather than reaching the null branch below.
        return Encode(data, (uint)tpiafozw.dxjhseuq(1), (uint)data.Length);
    }

    internal static string Encode(byte[] data, uint start, uint end)
    {
        string result = null;
        // Null input gives a null result.
        if (data != null)
        {
            char[] chars = new char[(int)(end - start) * tpiafozw.dxjhseuq(3)];
            uint index = start;
            uint position = (uint)tpiafozw.dxjhseuq(1);
            while (index < end)
            {
                // The first character of a byte comes from the byte masked then shifted, the
                // second from the byte masked alone; position moves after each character and index
                // after each byte.
                uint digit = (uint)((data[(int)index] & tpiafozw.dxjhseuq(27)) >> tpiafozw.dxjhseuq(7));
                chars[(int)position] = HexDigits[(int)digit];
                position += (uint)tpiafozw.dxjhseuq(2);
                digit = (uint)(data[(int)index] & tpiafozw.dxjhseuq(28));
                chars[(int)position] = HexDigits[(int)digit];
                position += (uint)tpiafozw.dxjhseuq(2);
                index += (uint)tpiafozw.dxjhseuq(2);
            }
            result = new string(chars);
        }
        return result;
    }
}
