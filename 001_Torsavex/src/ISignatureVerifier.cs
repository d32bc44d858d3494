/// <summary>
/// Contract that maps an input string to a decoded string.
/// </summary>
internal interface ISignatureVerifier
{
    string Decode(string text);
}
