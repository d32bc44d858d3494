namespace Torsavex.Licensing
{
    /// <summary>
    /// A text encoding of binary data (Base32, Ascii85, hex) used for licence keys.
    /// </summary>
    internal interface IEncoding
    {
        string Encode(byte[] data);

        byte[] Decode(string text);

        bool IsValidChar(char value);
    }
}
