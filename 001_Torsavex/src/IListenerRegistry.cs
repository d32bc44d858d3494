/// <summary>
/// Registry that collects ListenerHandle values and returns the registered listeners as a
/// LicensePair.
/// </summary>
internal interface IListenerRegistry
{
    void Add(ListenerHandle handle);

    LicensePair GetListeners();
}
