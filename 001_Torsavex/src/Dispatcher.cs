/// <summary>
/// Implements IDataSource by sending Subscribe, GetState and the static constructor to
/// Dispatcher2.Invoke; the instance members pass themselves first, while the type initializer
/// passes an empty argument array.
/// </summary>
internal sealed class Dispatcher : IDataSource
{
    private static readonly EncodedText SharedText;
    private ProxyNode node;

    public void Subscribe(ProxyBase proxy)
    {
        Dispatcher2.Invoke("\uE4F9", new object[] { this, proxy });
    }

    public DataState GetState()
    {
        return (DataState)Dispatcher2.Invoke("\uE4FA", new object[] { this });
    }

    static Dispatcher()
    {
        Dispatcher2.Invoke("\uE4FB", new object[0]);
    }
}
