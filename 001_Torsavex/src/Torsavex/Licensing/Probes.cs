/*
 * Builds the system-information part of a report as a tree of ProbeContext objects.
 * SystemInformationProbe is the entry point: it looks up ISystemInformation from
 * LicenseServices.Current, writes the machine identifiers, then runs each sub-probe its options
 * enable against one shared "info" context. It stores that context under "run.time". The network,
 * OS and processor probes each read a service or a Query result and add one named entry to the
 * context they were given.
 */
using System;
using System.Collections.Generic;

namespace Torsavex.Licensing
{
    internal sealed class NetworkProbe : Probe
    {
        public NetworkProbe(ProbeContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Either service may be missing, and its keys are then left out. The "adapters" entry is
        /// always appended, whatever Query returns.
        /// </summary>
        public override void Collect()
        {
            ProbeContext result = new ProbeContext();
            INetworkInformation network;
            network = LicenseServices.Current.GetService(typeof(INetworkInformation)) as INetworkInformation;

            if (network != null)
            {
                result.Append("net_domains", network.NetworkDomains);
                result.Append("net_ips", network.NetworkIPs);
            }

            ISystemInformation systeminfo;
            systeminfo = LicenseServices.Current.GetService(typeof(ISystemInformation)) as ISystemInformation;

            if (systeminfo != null)
            {
                result.Append("mac", systeminfo.EthernetCards);
            }

            string[] names = new string[]
            {
                "system", "node", "dotnet",
                "ndesk", "mono", "cscript", "devenv"
            };

            result.Append("adapters", Query(names, "NetworkAdapter"));

            Context.Append("network", result);
        }
    }

    internal sealed class OSProbe : Probe
    {
        public OSProbe(ProbeContext context)
            : base(context)
        {
        }

        public override void Collect()
        {
            string[] names = new string[]
            {
                "Caption", "Version", "BuildNumber",
                "OSArchitecture", "OSLanguage", "CSDVersion",
                "Locale", "CountryCode", "InstallDate"
            };

            List<ProbeContext> results = Query(names, "OperatingSystem");

            if (results.Count <= 0)
            {
                return;
            }

            ProbeContext os = results[0];
            Property version = null;
            Property build = null;

            // Each property is matched against the branches in order, so "Caption" is renamed
            // before the "OS" prefix test. A name such as "OSArchitecture" loses its first two
            // characters and is passed to FormatName as "Architecture".
            foreach (Property property in os.Properties)
            {
                if (property.Name == "Caption")
                {
                    property.Name = "name";
                }
                else if (property.Name.StartsWith("OS"))
                {
                    property.Name = ProbeUtils.FormatName(property.Name.Substring(2));
                }
                else if (property.Name == "Version")
                {
                    version = property;
                }
                else if (property.Name == "BuildNumber")
                {
                    build = property;
                }
            }

            // Merges the build number into the version string. Version "10.0" with BuildNumber
            // "19045" becomes "10.0.19045" under the key "version"; without a build property the
            // version text is kept as is.
            if (version != null)
            {
                version.Name = "version";
                string text = Convert.ToString(version.Value);

                if (build != null)
                {
                    text = text + "." + Convert.ToString(build.Value);
                }

                version.Value = text;
            }

            // The build property is removed only after the foreach has finished, so the collection
            // is not changed while it is being enumerated. This leaves its value only inside
            // "version".
            if (build != null)
            {
                os.Properties.Remove(build);
            }

            // This value comes from the running environment, not from the query, so it is added
            // even when the queried architecture is absent.
            os.Set("x64", Environment.Is64BitOperatingSystem);
            Context.Append("os", os);
        }
    }

    internal sealed class ProcessorProbe : Probe
    {
        public ProcessorProbe(ProbeContext context)
            : base(context)
        {
        }

        public override void Collect()
        {
            ISystemInformation systeminfo;
            systeminfo = LicenseServices.Current.GetService(typeof(ISystemInformation)) as ISystemInformation;

            // Without the service, no "processors" key is written at all. This is different from
            // writing an empty array.
            if (systeminfo == null)
            {
                return;
            }

            ProbeContext processor = new ProbeContext();

            processor.SetText("id", systeminfo.ProcessorId);
            processor.SetText("name", systeminfo.ProcessorName);
            processor.SetText("type", systeminfo.ProcessorType);
            processor.Set("features", systeminfo.ProcessorFeatures);
            processor.Set("count", systeminfo.ProcessorCount);
            processor.Set("logical_count", systeminfo.LogicalProcessorCount);

            // Stored as a one-element array, so the key keeps a list shape even though only one
            // processor entry is built.
            Context.Set("processors", new ProbeContext[] { processor });
        }
    }

    internal sealed class SystemInformationProbe : Probe
    {
        private SystemReportOptions options;
        private ISystemInformation systemInformation;

        public SystemInformationProbe(ProbeContext context, SystemReportOptions options)
            : base(context)
        {
            this.options = options;
        }

        public override void Collect()
        {
            // A null options object turns the whole probe into a no-op, so neither "run.time" nor
            // any sub-probe output is produced.
            if (options == null)
            {
                return;
            }

            ProbeContext info = new ProbeContext();

            // Looked up before GetSystemInfo, which reads this field rather than querying the
            // service itself.
            systemInformation = LicenseServices.Current.GetService(typeof(ISystemInformation)) as ISystemInformation;

            GetSystemInfo(info);

            List<Probe> probes = new List<Probe>();

            if (options.CollectMemoryInformation)
            {
                probes.Add(new MemoryProbe(info));
            }

            if (options.CollectOsInformation)
            {
                probes.Add(new OSProbe(info));
            }

            if (options.CollectProcessorInformation)
            {
                probes.Add(new ProcessorProbe(info));
            }

            if (options.CollectDiskInformation)
            {
                probes.Add(new DiskProbe(info));
            }

            if (options.CollectDisplayInformation)
            {
                probes.Add(new PresentationProbe(info));
            }

            if (options.CollectNetworkInformation)
            {
                probes.Add(new NetworkProbe(info));
            }

            // Every sub-probe writes into the same info context. An exception from one goes to
            // OnProbeException and does not stop the later probes, so a partly filled context is
            // still attached.
            foreach (Probe probe in probes)
            {
                try
                {
                    probe.Collect();
                }
                catch (Exception ex)
                {
                    OnProbeException(ex);
                }
            }

            AttachContext(info);
            Context.Set("run.time", info);
        }

        private void GetSystemInfo(ProbeContext context)
        {
            if (!options.CollectSystemInformation)
            {
                return;
            }

            if (systemInformation == null)
            {
                return;
            }

            // A throwing property getter stops the remaining keys, but the keys already set stay
            // in the context.
            try
            {
                context.SetText("sys.hostname", systemInformation.SystemName);
                context.SetText("sys.uuid", systemInformation.SystemUuid);
                context.SetText("sys.make", systemInformation.SystemManufacturer);
                context.SetText("sys.name", systemInformation.SystemProductName);
                context.SetText("sys.mbd.serno", systemInformation.MotherboardSerialNumber);
                context.SetText("sys.bios.serno", systemInformation.BiosSerialNumber);
            }
            catch (Exception ex)
            {
                OnProbeException(ex);
            }
        }
    }
}
