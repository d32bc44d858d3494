/// <summary>
/// Initialize makes a single Dispatcher2.Invoke call with no arguments. Instances hold no state.
/// </summary>
internal sealed class RuntimeInitializer
{
    public static void Initialize()
    {
        Dispatcher2.Invoke("\uE0A4", new object[0]);
    }

    public RuntimeInitializer()
    {
    }
}
