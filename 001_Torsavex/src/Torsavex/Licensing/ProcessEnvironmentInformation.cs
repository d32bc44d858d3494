/*
 * Answers environment questions by forwarding the virtual-environment, clock-rollback and
 * usage-mode queries to a detector created on first use. Application name, process name, instance
 * count and version come from static members of xigutluy.
 */
using System;

namespace Torsavex.Licensing
{
    internal sealed class ProcessEnvironmentInformation : IEnvironmentInformation
    {
	    xigutlvg detector;
        
        public bool IsVirtualEnvironment => Detector.IsVirtualEnvironment;

        public string VirtualEnvironment => Detector.VirtualEnvironment;

        public bool IsSystemClockRollback => Detector.IsSystemClockRollback;

        public string ApplicationName => xigutluy.bhqmhiwr;

        /// <summary>
        /// Returns the same value as ApplicationName.
        /// </summary>
        public string ProcessName => xigutluy.bhqmhiwr;

        public int InstanceCount => xigutluy.bhqmhiwt;

        public string ApplicationVersion => xigutluy.bhqmhiws;

        public bool Is64BitProcess => Environment.Is64BitProcess;

        /// <summary>
        /// Created on first access and reused afterwards by every forwarding member.
        /// </summary>
        internal xigutlvg Detector => detector ?? (detector = new WindowsEnvironmentDetector());

        public string GetLicenseUsageMode(ILicenseContext context)
        {
            return Detector.GetLicenseUsageMode(context);
        }
    }
}
