/// <summary>
/// Converts bytes to text and back, and reports whether a character is valid for the encoding.
/// </summary>
internal interface ITextEncoder
{
	string Encode(byte[] data);

	byte[] Decode(string text);

	bool IsValidChar(char value);
}
