/*
 * Asks LicenseServices.Current for an ISystemInformation service and, only if one is returned,
 * stores its DisplayProperties in the report.
 */
using Torsavex.Licensing;

internal sealed class yujlvfts : yujlvftq
{
    public yujlvfts(yujlvfva report) : base(report)
    {
    }

    public override void yucethck()
    {
        ISystemInformation systemInformation = LicenseServices.Current.GetService(typeof(ISystemInformation)) as ISystemInformation;
        if (systemInformation == null)
        {
            return;
        }
        lrlebnkp.iakkdeee(yujlvgfv.wlwbpyjg("", 0xF7F3), systemInformation.DisplayProperties);
    }
}
