namespace Torsavex.Licensing
{
    internal sealed partial class MacGlobalIpcLock : ApplicationData
    {
    }
}
