/// <summary>
/// Factory that supplies an ISignatureVerifier for decoding text.
/// </summary>
internal interface ISignatureFactory
{
    ISignatureVerifier GetDecoder();
}
