/*
 * Serves application and process details for IEnvironmentInformation by reading static members of
 * xigutluy, and takes the process bitness from the runtime.
 */
using System;

namespace Torsavex.Licensing
{
    internal sealed partial class EnvironmentInformation : IEnvironmentInformation
    {
        private xigutlvg cachedVirtualEnvironment = (xigutlvg)null;

        public string ApplicationName
        {
            get
            {
                // ProcessName returns this same field, so the two names always match.
                return xigutluy.bhqmhiwr;
            }
        }

        public string ProcessName
        {
            get
            {
                return xigutluy.bhqmhiwr;
            }
        }

        public int InstanceCount
        {
            get
            {
                return xigutluy.bhqmhiwt;
            }
        }

        public string ApplicationVersion
        {
            get
            {
                return xigutluy.bhqmhiws;
            }
        }

        public bool Is64BitProcess
        {
            get
            {
                // Describes the running process, not the operating system, so a 32-bit process on
                // a 64-bit OS gives false.
                return Environment.Is64BitProcess;
            }
        }
    }
}
