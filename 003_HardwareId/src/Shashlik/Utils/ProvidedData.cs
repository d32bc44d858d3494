namespace Shashlik.Utils
{
    internal sealed class ProvidedData
    {
    }
}
