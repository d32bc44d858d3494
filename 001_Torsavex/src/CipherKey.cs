internal sealed class CipherKey
{
}
