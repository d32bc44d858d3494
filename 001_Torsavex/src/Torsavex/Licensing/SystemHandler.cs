/*
 * Adds a system section to the parent node, and adds nothing when the options are null. It looks
 * up an ISystemInformation service, adds identifying fields, and then runs one sub-handler for
 * each enabled flag against a shared child node. It attaches that node last. A sub-handler that
 * throws is traced and skipped, so the others still run.
 */
using System;
using System.Collections.Generic;

namespace Torsavex.Licensing
{
	internal sealed class SystemHandler : NodeHandler
	{
		private SystemReportOptions options;
		private ISystemInformation systemInformation;

		public SystemHandler(Node parent, SystemReportOptions options) : base(parent)
		{
			this.options = options;
		}

		public override void Handle()
		{
			if (options == null) {
				return;
			}

			var root = new Node();
			// The as-cast gives null when no matching service is registered, and
			// AddSystemInformation then adds nothing.
			systemInformation = LicenseServices.Current.GetService(typeof(ISystemInformation)) as ISystemInformation;
			AddSystemInformation(root);
			var handlers = new List<NodeHandler>();

			if (options.CollectMemoryInformation) {
				handlers.Add(new MemoryHandler(root));
			}
			if (options.CollectOsInformation) {
				handlers.Add(new OsHandler(root));
			}
			if (options.CollectProcessorInformation) {
				handlers.Add(new CpuHandler(root));
			}
			if (options.CollectDiskInformation) {
				handlers.Add(new DiskHandler(root));
			}
			if (options.CollectDisplayInformation) {
				handlers.Add(new DisplayHandler(root));
			}
			if (options.CollectNetworkInformation) {
				handlers.Add(new NetworkHandler(root));
			}

			// Handlers run in the order they were added (memory, OS, CPU, disk, display, network),
			// so the child entries follow that order.
			foreach (var handler in handlers) {
				try {
					handler.Handle();
				}
				catch (Exception exception) {
					TraceError(exception);
				}
			}

			TraceVerbose(root);
			Root.Add(REPORT_ROOT_NODE_NAME, root);
		}

		private void AddSystemInformation(Node node)
		{
			if (!options.CollectSystemInformation) {
				return;
			}
			if (systemInformation == null) {
				return;
			}

			// All five fields share one try block, so a throw while reading one field drops that
			// field and the ones after it, while earlier fields stay added.
			try {
				node.Add("SystemName", systemInformation.SystemName);
				node.Add("SystemManufacturer", systemInformation.SystemManufacturer);
				node.Add("SystemProductName", systemInformation.SystemProductName);
				node.Add("MotherboardSerialNumber", systemInformation.MotherboardSerialNumber);
				node.Add("BiosSerialNumber", systemInformation.BiosSerialNumber);
			}
			catch (Exception exception) {
				TraceError(exception);
			}
		}
	}
}
