/*
 * Reads processor details from the registered ISystemInformation service into a nested builder. It
 * adds that builder to the container under "processor" as a one-element array. If the service is
 * not registered, the container is left untouched. Keys are the interface member names, so
 * renaming a member changes the report keys.
 */
using Torsavex.Licensing.Interop.Query;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;

namespace Torsavex.Licensing
{
    /// <summary>
    /// JSON system report content for system analytics.
    /// </summary>
    internal sealed class ProcessorData : ContentData
    {
        /// <summary>
        /// Constructs...
        /// </summary>
        public ProcessorData(ContentBuilder container)
            : base(container)
        {
        }

        /// <summary>
        /// Collects processor information to data container.
        /// </summary>
        public override void Collect()
        {
            // Resolved on every Collect, independently of any lookup the caller made.
            ISystemInformation system = LicenseServices.Current.GetService(typeof(ISystemInformation)) as ISystemInformation;
            if (system is null)
                return;

            ContentBuilder builder = new ContentBuilder();

            builder.AddPropertyValue(nameof(ISystemInformation.ProcessorId), system.ProcessorId);
            builder.AddPropertyValue(nameof(ISystemInformation.ProcessorName), system.ProcessorName);
            builder.AddPropertyValue(nameof(ISystemInformation.ProcessorType), system.ProcessorType);
            builder.AddProperty(nameof(ISystemInformation.ProcessorFeatures), system.ProcessorFeatures);
            builder.AddProperty(nameof(ISystemInformation.ProcessorCount), system.ProcessorCount);
            builder.AddProperty(nameof(ISystemInformation.LogicalProcessorCount), system.LogicalProcessorCount);

            // Wrapping the single builder in an array makes "processor" a list with one entry
            // rather than a plain object.
            Container.AddProperty("processor", new ContentBuilder[] { builder });
        } // Collect
    } // ProcessorData
}
