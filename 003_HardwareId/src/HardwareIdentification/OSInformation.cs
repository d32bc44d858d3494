/*
 * Reports facts about the running system and process. Windows detection, platform, version,
 * bitness and architecture come straight from OSHelper and Environment on each read. IsVM and
 * VMProduct share one lazily created VirtualMachineInformationHandler.
 */
using System;

namespace HardwareIdentification;

#pragma warning disable

internal sealed class OSInformation : IOSInformation
{
    private VirtualMachineInformationHandler informationHandler;

    public bool IsVM
    {
        get => InformationHandler.IsVM;
    }

    public string VMProduct
    {
        get => InformationHandler.VirtualProduct;
    }

    public bool IsWindows
    {
        get => OSHelper.IsWindowsPlatform(default(DateTime?));
    }

    public string Platform
    {
        get => OSHelper.PlatformName;
    }

    public string OSVersion
    {
        get => Environment.OSVersion.Version.ToString();
    }

    public int OSBits
    {
        get => OSHelper.Bits;
    }

    public string Architecture
    {
        get => OSHelper.ArchitectureName;
    }

    public bool Is64BitProcess
    {
        get => Environment.Is64BitProcess;
    }

    internal VirtualMachineInformationHandler InformationHandler
    {
        get
        {
            // This is lazy creation without a lock. CompareExchange stores the new handler only if
            // the field is still null, so racing threads may each build one, but all of them
            // return the single stored instance.
            if (informationHandler == null)
            {
                System.Threading.Interlocked.CompareExchange(ref informationHandler, new VirtualMachineInformationHandler(), null);
            }

            return informationHandler;
        }
    }

    public string VMProductIdentity(IVirtualMachine a)
    {
        if (a is null == false)
        {
            return a.VMProduct;
        }

        return string.Empty;
    }
}
