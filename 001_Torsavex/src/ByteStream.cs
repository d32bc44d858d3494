/// <summary>
/// Implements IFrameProcessor by handing Bind, Identifier, Process and ProcessAll to
/// Dispatcher2.Invoke, each with its own key, itself first and the caller's values after, casting
/// any result back.
/// </summary>
internal sealed class ByteStream : IFrameProcessor
{
    public void Bind(Flags flags)
    {
        Dispatcher2.Invoke("\uE4F5", new object[] { this, flags });
    }

    public string Identifier
    {
        get { return (string)Dispatcher2.Invoke("\uE4F6", new object[] { this }); }
    }

    public int Process(byte[] bytes, int length)
    {
        return (int)Dispatcher2.Invoke("\uE4F7", new object[] { this, bytes, length });
    }

    public int ProcessAll(byte[] bytes)
    {
        return (int)Dispatcher2.Invoke("\uE4F8", new object[] { this, bytes });
    }
}
