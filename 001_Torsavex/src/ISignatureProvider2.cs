/// <summary>
/// Contract that maps an input string to an encoded string.
/// </summary>
internal interface ISignatureProvider2
{
    string Encode(string text);
}
