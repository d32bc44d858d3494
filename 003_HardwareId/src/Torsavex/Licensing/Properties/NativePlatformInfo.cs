/*
 * Exposes platform facts by forwarding to SystemInfo, Environment and a lazily created
 * NativeDeviceInfo; SystemDisplayName returns the same Name as SystemName.
 */
using System;
using System.Net.NetworkInformation;
using System.Threading;

namespace Torsavex.Licensing.Properties {
    internal sealed class NativePlatformInfo : IPlatformInfo {
        private NativeDeviceInfo deviceInfo;

        public bool IsDeviceAvailable => DeviceInfo.IsAvailable;
        public string DeviceIdentifier => DeviceInfo.Identifier;
        public bool IsSystemValid => SystemInfo.IsValid(null);
        public string SystemName => SystemInfo.Name;
        public string SystemDisplayName => SystemInfo.Name;
        public int SystemVersion => SystemInfo.Version;
        public string SystemPlatform => SystemInfo.Platform;
        public bool Is64BitProcess => Environment.Is64BitProcess;

        internal NativeDeviceInfo DeviceInfo {
            get {
                // Several threads may each build a NativeDeviceInfo here, but CompareExchange
                // stores only the first, so every caller gets the same instance.
                if (deviceInfo == null)
                    Interlocked.CompareExchange(ref deviceInfo, new NativeDeviceInfo(), null);
                return deviceInfo;
            }
        }

        public string GetComponentValue(HardwareComponent component) {
            // A null component yields an empty string rather than an exception.
            return component != null ? component.Value : string.Empty;
        }
    }
}
