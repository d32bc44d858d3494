namespace Torsavex.Licensing
{
    /// <summary>
    /// An object whose events are passed to its listeners.
    /// </summary>
    internal interface IObservableObject
    {
    }
}
