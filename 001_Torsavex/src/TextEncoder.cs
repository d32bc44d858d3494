/*
 * Subclass of CodecBase whose members all forward to Dispatcher2.Invoke, including the static
 * constructor. The static members IsValid, IsValidChar, AppendDigits and WriteBytes pass only
 * their own arguments, while the instance members pass this first. The static _lookup table has no
 * initializer in its declaration.
 */
using System.IO;
using System.Text;

sealed class TextEncoder : CodecBase
{
    private static readonly uint[] _lookup;

    /// <summary>
    /// Unboxing to bool means a null result from Invoke would throw NullReferenceException.
    /// </summary>
    public static bool IsValid(string value)
    {
        return (bool)Dispatcher2.Invoke("\uE1D0", new object[] { value });
    }

    public string Encode(byte[] value)
    {
        return (string)Dispatcher2.Invoke("\uE1D1", new object[] { this, value });
    }

    public byte[] Decode(string value)
    {
        return (byte[])Dispatcher2.Invoke("\uE1D2", new object[] { this, value });
    }

    /// <summary>
    /// The char is boxed when placed into the object array.
    /// </summary>
    public bool IsAlphabetChar(char value)
    {
        return (bool)Dispatcher2.Invoke("\uE1D3", new object[] { this, value });
    }

    private static bool IsValidChar(char value)
    {
        return (bool)Dispatcher2.Invoke("\uE1D4", new object[] { value });
    }

    private static void AppendDigits(StringBuilder text, uint value, int size)
    {
        Dispatcher2.Invoke("\uE1D5", new object[] { text, value, size });
    }

    private static void WriteBytes(Stream stream, uint value, int size)
    {
        Dispatcher2.Invoke("\uE1D6", new object[] { stream, value, size });
    }

    public TextEncoder()
    {
    }

    /// <summary>
    /// The runtime runs this once, before the first access to a static member or the first instance
    /// creation, passing an empty argument array. An exception thrown here surfaces as
    /// TypeInitializationException and leaves the type unusable.
    /// </summary>
    static TextEncoder()
    {
        Dispatcher2.Invoke("\uE1D7", new object[0]);
    }
}
