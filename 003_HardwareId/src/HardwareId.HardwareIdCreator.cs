/// <summary>
/// Returns a new HardwareId, with no signature provider set, on every Create call.
/// </summary>
internal sealed class HardwareIdCreator : HardwareIdCreatorBase<HardwareIdOptions>, IHardwareIdCreator
{
    public IHardwareId Create()
    {
        return new HardwareId();
    }
}
