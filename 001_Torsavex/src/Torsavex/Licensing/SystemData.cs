/*
 * Collects system details into a fresh builder and adds it to the caller's container under
 * "system". The options choose what runs: identity values read from ISystemInformation come first.
 * Then the enabled memory, OS, processor, disk, display and network collectors run, each writing
 * into that same builder. A collector that throws is traced and skipped, so the others still run.
 * Null options add nothing at all, not even the "system" key.
 */
using Torsavex.Licensing.Interop.Query;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;

namespace Torsavex.Licensing
{
    /// <summary>
    /// JSON system report content for system analytics.
    /// </summary>
    internal sealed class SystemData : ContentData
    {
        private Torsavex.Licensing.SystemReportOptions options;
        /// <summary>
        /// Set at the start of each Collect and read only by CollectSystem. It stays null when no
        /// ISystemInformation service is registered.
        /// </summary>
        private Torsavex.Licensing.ISystemInformation systemInformation;
        /// <summary>
        /// Constructs...
        /// </summary>
        public SystemData(ContentBuilder container, Torsavex.Licensing.SystemReportOptions options)
            : base(container)
        {
            this.options = options;
        }

        /// <summary>
        /// Collects and writes system information.
        /// </summary>
        public override void Collect()
        {
            if (options is null)
                return;

            ContentBuilder data = new ContentBuilder();
            // This must be resolved before CollectSystem, which returns early when it is null.
            systemInformation = LicenseServices.Current.GetService(typeof(ISystemInformation)) as ISystemInformation;

            CollectSystem(data);

            // Collectors are only created here. Each one is run afterwards inside its own try, so
            // one failure does not stop the rest.
            List<ContentData> collections = new List<ContentData>();
            if (options.CollectMemoryInformation)
                collections.Add(new MemoryData(data));

            if (options.CollectOsInformation)
                collections.Add(new OperatingSystemData(data));

            if (options.CollectProcessorInformation)
                collections.Add(new ProcessorData(data));

            if (options.CollectDiskInformation)
                collections.Add(new DiskData(data));

            if (options.CollectDisplayInformation)
                collections.Add(new DisplayData(data));

            if (options.CollectNetworkInformation)
                collections.Add(new NetworkData(data));

            foreach(ContentData collection in collections)
            {
                try
                {
                    collection.Collect();
                }
                catch(Exception ex)
                {
                    TraceFail(ex);
                }
            } // foreach

            WriteContentData(data);

            // Added even when every option is off and data holds no properties.
            Container.AddProperty("system", data);
        } // GenerateSystem

        private void CollectSystem(ContentBuilder data)
        {
            // Turning off identity values, or lacking the service, skips only this step; the other
            // collectors still run.
            if (options.CollectSystemInformation == false)
                return;

            if (systemInformation is null)
                return;

            // One try covers all five reads. If one throws, the values before it stay in data and
            // those after it are not written.
            try
            {
                data.AddPropertyValue(nameof(ISystemInformation.SystemName), systemInformation.SystemName);
                data.AddPropertyValue(nameof(ISystemInformation.SystemManufacturer), systemInformation.SystemManufacturer);
                data.AddPropertyValue(nameof(ISystemInformation.SystemProductName), systemInformation.SystemProductName);
                data.AddPropertyValue(nameof(ISystemInformation.MotherboardSerialNumber), systemInformation.MotherboardSerialNumber);
                data.AddPropertyValue(nameof(ISystemInformation.BiosSerialNumber), systemInformation.BiosSerialNumber);
            }
            catch (Exception ex)
            {
                TraceFail(ex);
            }
        } // GenerateSystem
    } // SystemData
}
