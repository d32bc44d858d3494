namespace Torsavex.Licensing
{
    internal sealed class CircularList<T>
    {
    }
}
