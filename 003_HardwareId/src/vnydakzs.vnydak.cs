/*
 * Exposes machine facts as read-only properties. UEFI and file-system values come from a lazily
 * created vnydakui, and the remaining values come from static vnydakua members or Environment.
 */
using System;
using System.Threading;
using System.Windows.Forms;
internal sealed class vnydakzs : vnydaksw
{
    vnydakui hardwareIdInstance;

    //uefi support
    public bool isUefi
    {
        get
        {
            return hardwareId.uefi;
        }
    }
    public string fsType
    {
        get
        {
            return hardwareId.fileSystemType;
        }
    }
    public bool isSecureBootEnabled
    {
        get
        {
            return vnydakua.vnydaiui(default(DateTime?));
        }
    }
    public string temporaryPath
    {
        get
        {
            return vnydakua.th;
        }
    }

    /// <summary>
    /// Returns the same vnydakua.th value as temporaryPath.
    /// </summary>
    public string tempFolder
    {
        get
        {
            return vnydakua.th;
        }
    }

    public int domainRole
    {
        get
        {
            return vnydakua.rl;
        }
    }

    public string domainName
    {
        get
        {
            return vnydakua.d7;
        }
    }

    public bool is64BitProcess
    {
        get { return Environment.Is64BitProcess; }
    }

    internal vnydakui hardwareId {
		get {
			if (hardwareIdInstance == null) {
				// Only the first thread's swap stores its vnydakzw; a racing thread's extra object
				// is dropped, and both return the stored instance.
				Interlocked.CompareExchange<vnydakui> (ref hardwareIdInstance, new vnydakzw (), null);
			}
			return hardwareIdInstance;
		}
	}

    public string GetAdapterId(vnydakte adapter)
    {
        // A null adapter yields an empty string instead of throwing.
        return adapter != null ? adapter.id : string.Empty;
    }
}
