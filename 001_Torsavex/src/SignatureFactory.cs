/// <summary>
/// Factory that supplies an ISignatureProvider2 for encoding text.
/// </summary>
internal interface SignatureFactory
{
    ISignatureProvider2 GetEncoder();
}
