namespace Torsavex.Licensing
{
    /// <summary>
    /// Told of the events of the objects it listens to.
    /// </summary>
    internal interface IObjectListener
    {
        void Update(IObservableObject subject, params object[] args);
    }
}
