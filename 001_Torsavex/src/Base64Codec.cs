/// <summary>
/// Each member hands its arguments to Dispatcher2.Invoke under its own key and casts the returned
/// object to its declared type. Instance methods pass the codec itself as the first argument, and
/// static helpers pass only their value. No work is done in this class itself.
/// </summary>
sealed class Base64Codec : CodecBase
{
    public static bool IsValidBase64(string text)
    {
        // Unboxing a null result to bool throws, so the dispatched call must always return a boxed
        // bool.
        return (bool)Dispatcher2.Invoke("\uE233", new object[] { text });
    }
    public string EncodeBytes(byte[] data)
    {
        return (string)Dispatcher2.Invoke("\uE234", new object[] { this, data });
    }
    public byte[] DecodeText(string text)
    {
        return (byte[])Dispatcher2.Invoke("\uE235", new object[] { this, text });
    }
    public bool IsAlphabetChar(char c)
    {
        // The instance comes first in the argument array, ahead of the character, as with the
        // other instance members.
        return (bool)Dispatcher2.Invoke("\uE236", new object[] { this, c });
    }
    private static int CharToValue(char c)
    {
        return (int)Dispatcher2.Invoke("\uE237", new object[] { c });
    }
    private static char ValueToChar(byte value)
    {
        return (char)Dispatcher2.Invoke("\uE238", new object[] { value });
    }
    private static bool IsSkippableChar(char c)
    {
        return (bool)Dispatcher2.Invoke("\uE239", new object[] { c });
    }
    public Base64Codec()
    {
    }
}
