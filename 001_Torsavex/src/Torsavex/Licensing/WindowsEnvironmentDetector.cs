/*
 * Subclass of xigutlvg whose only override, wanbdpbp, returns the constant 3.
 */
using System.Management;
using System.Net.NetworkInformation;
using Microsoft.Win32;

namespace Torsavex.Licensing
{
    internal sealed class WindowsEnvironmentDetector : xigutlvg
    {
	    protected override int wanbdpbp()
	    {
		    return 3;
	    }
    }
}
