/// <summary>
/// Base of the text codecs (Base64Codec, TextEncoder).
/// </summary>
internal abstract class CodecBase
{
}
