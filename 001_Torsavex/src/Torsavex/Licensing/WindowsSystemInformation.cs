/*
 * Overrides the SystemInfo method GetLogicalProcessorCount with a Windows form that forwards to
 * CodeVirtualizer.Execute.
 */
using System.Collections.Concurrent;
using System.Management;
using System.Net.NetworkInformation;
using System.Reflection;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Windows system information.
    /// </summary>
    internal sealed class WindowsSystemInformation : SystemInfo
    {
        #region Protected override methods
        protected override int GetLogicalProcessorCount()
        {
            // The result is unboxed to int, so a null from Execute throws NullReferenceException.
            return (int)CodeVirtualizer.Execute(3314463,
                MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle),
                this, null);
        }
        #endregion
    }
}
