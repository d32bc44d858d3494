/*
 * Builds a report section named LicenseDump from the licenses of the current protection context,
 * with one metadata entry per protection factor. Collect looks up the context service and stores
 * it in a field. It then walks the factors and turns each license into nested metadata: basic
 * data, assemblies, licensee, product, restrictions, features and fields. The options decide
 * whether access records from the factor are attached and which members they are filtered to.
 * While each restriction, feature or field is read, its listeners that are protection factors are
 * unregistered and afterwards registered again.
 */
using System;
using System.Collections.Generic;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Collector of license.
    /// </summary>
    sealed class LicenseReportCollector : ReportCollector
    {
        /// <summary>
        /// Set once in the constructor; its CollectFeaturesAccess, CollectFieldsAccess and
        /// CollectMembers settings decide what CollectAccessInfo adds.
        /// </summary>
        private LicenseReportOptions m_options;
        /// <summary>
        /// Set by Collect before CollectLicenses runs and stays null if Collect found no context,
        /// so the private collection methods depend on Collect having set it first.
        /// </summary>
        private IProtectionContext protectionContext;

        /// <summary>
        /// Constructor.
        /// </summary>
        public LicenseReportCollector(ReportMetadata meta, LicenseReportOptions options) : base(meta)
        {
            m_options = options;
        }

        public override void Collect()
        {
            // A missing service gives null and ends collection with no LicenseDump entry; the
            // explicit cast throws if the service object is of some other type.
            IProtectionContext context = (IProtectionContext)LicenseServices.Current.GetService(typeof(IProtectionContext));
            if (!(context != null))
            {
                return;
            }
            protectionContext = context;
            List<ReportMetadata> licensesMeta = new List<ReportMetadata>();
            CollectLicenses(licensesMeta);
            // The list is attached even when empty, so a context with no factors still yields a
            // LicenseDump entry.
            meta.AddMeta("LicenseDump", licensesMeta);
        }

        private void CollectLicenses(List<ReportMetadata> licensesMeta)
        {
            // Dump licenses.
            IEnumerator<ProtectionFactor> enumerator = protectionContext.Factors.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    ProtectionFactor factor = enumerator.Current;
                    // Each factor gets a fresh entry; a factor without a license still adds this
                    // entry empty, because CollectLicence returns early without throwing.
                    ReportMetadata licenseMeta = new ReportMetadata();
                    try
                    {
                        CollectLicence(licenseMeta, factor);
                        licensesMeta.Add(licenseMeta);
                    }
                    catch (Exception ex) {
                        // A failure while reading one license drops that license's partly filled
                        // entry, which is never added, and the loop goes on with the next factor.
                        CollectException(ex);
                    }
                }
            }
            finally
            {
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }
        }

        private void CollectLicence(ReportMetadata licenseMeta, ProtectionFactor factor)
        {
            if (!(factor.License != null))
            {
                return;
            }
            ILicense license = factor.License;
            // Basic license data is always written first; each later part is added only when it is
            // present.
            licenseMeta.AddMeta("Id", license.Id);
            licenseMeta.AddMeta("Type", license.Type);
            licenseMeta.AddMeta("Sites", license.Sites);
            licenseMeta.AddMeta("IssueDate", license.IssueDate);
            licenseMeta.AddMeta("ExpireDate", license.ExpireDate);

            ICollection<string> assemblies = license.Assemblies;
            // A null or empty assembly collection adds no Assemblies key at all, rather than an
            // empty list.
            if (assemblies != null && assemblies.Count != 0)
            {
                ReportMetadataList assembliesMeta = new ReportMetadataList();
                IEnumerator<string> enumerator = assemblies.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        string assembly = enumerator.Current;
                        assembliesMeta.Add(assembly);
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        enumerator.Dispose();
                    }
                }
                licenseMeta.AddMeta("Assemblies", assembliesMeta);
            }

            Licensee licensee = license.Licensee;
            if (licensee != null)
            {
                ReportMetadata licenseeMeta = new ReportMetadata();
                licenseeMeta.AddMeta("Id", licensee.Id);
                licenseeMeta.AddMeta("Name", licensee.Name);
                licenseeMeta.AddMeta("Company", licensee.Company);
                licenseeMeta.AddMeta("ContactInfo", licensee.ContactInfo);
                licenseMeta.AddMeta("Licensee", licenseeMeta);
            }

            if (license.Product != null)
            {
                ReportMetadata productMeta = new ReportMetadata();
                productMeta.AddMeta("Id", license.Product.Id);
                productMeta.AddMeta("Name", license.Product.Name);
                productMeta.AddMeta("Version", license.Product.Version);
                licenseMeta.AddMeta("Product", productMeta);
            }

            ICollection<Restriction> restrictions = license.Restrictions;
            if (restrictions.Count != 0)
            {
                List<ReportMetadata> restrictionsMeta = new List<ReportMetadata>();
                IEnumerator<Restriction> enumerator = restrictions.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        Restriction restriction = enumerator.Current;
                        ReportMetadata restrictionMeta = new ReportMetadata();
                        // Listeners that are protection factors are unregistered before the
                        // restriction is read. The finally below registers them again even if
                        // reading throws, and the exception then leaves CollectLicence to be
                        // caught per factor in CollectLicenses.
                        PreCollectListenersDump(restriction.Listeners);
                        try
                        {
                            restrictionMeta.AddMeta("Id", restriction.Id);
                            restrictionMeta.AddMeta("Name", restriction.Name);
                            restrictionMeta.AddMeta("ExpireDate", restriction.ExpireDate);
                            // Restrictions are gated by the features option, not a separate one,
                            // and are matched by restriction name against the factor's
                            // AccessRestrictions.
                            if (m_options.CollectFeaturesAccess)
                            {
                                CollectAccessInfo(restrictionMeta, restriction.Name, factor.AccessRestrictions);
                            }
                        }
                        finally
                        {
                            PostCollectListenersDump(restriction.Listeners);
                        }
                        // Added only after the listeners are restored; an exception while reading
                        // skips this add.
                        restrictionsMeta.Add(restrictionMeta);
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        enumerator.Dispose();
                    }
                }
                if (restrictionsMeta.Count != 0)
                {
                    licenseMeta.AddMeta("Restrictions", restrictionsMeta);
                }
            }

            ICollection<Feature> features = license.Features;
            if (features != null && features.Count != 0)
            {
                List<ReportMetadata> featuresMeta = new List<ReportMetadata>();
                IEnumerator<Feature> enumerator = features.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        Feature feature = enumerator.Current;
                        ReportMetadata featureMeta = new ReportMetadata();
                        // Same unregister, read, register-again pattern as for restrictions, so a
                        // throwing feature still leaves its listeners registered.
                        PreCollectListenersDump(feature.Listeners);
                        try
                        {
                            featureMeta.AddMeta("Id", feature.Id);
                            featureMeta.AddMeta("Name", feature.Name);
                            featureMeta.AddMeta("ExpireDate", feature.ExpireDate);
                            if (m_options.CollectFeaturesAccess)
                            {
                                CollectAccessInfo(featureMeta, feature.Name, factor.AccessFeatures);
                            }
                        }
                        finally
                        {
                            PostCollectListenersDump(feature.Listeners);
                        }
                        featuresMeta.Add(featureMeta);
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        enumerator.Dispose();
                    }
                }
                if (featuresMeta.Count != 0)
                {
                    licenseMeta.AddMeta("Features", featuresMeta);
                }
            }

            ICollection<Field> fields = license.Fields;
            if (fields != null && fields.Count != 0)
            {
                var fieldsMeta = new ReportMetadataList();
                IEnumerator<Field> enumerator = fields.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        Field field = enumerator.Current;
                        var fieldMeta = new ReportMetadata();
                        PreCollectListenersDump(field.Listeners);
                        try
                        {
                            fieldMeta.AddMeta("Id", field.Id);
                            fieldMeta.AddMeta("Name", field.Name);
                            // The value is not stored raw but passed through ReportValueFormatter
                            // with 12 as its second argument.
                            fieldMeta.AddMeta("Value", ReportValueFormatter.Format(field.Value, 12));
                            // Fields use their own option, CollectFieldsAccess, and are matched
                            // against the factor's AccessFields dictionary.
                            if (m_options.CollectFieldsAccess)
                            {
                                CollectAccessInfo(fieldMeta, field.Name, factor.AccessFields);
                            }
                        }
                        finally
                        {
                            PostCollectListenersDump(field.Listeners);
                        }
                        fieldsMeta.Add(fieldMeta);
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        enumerator.Dispose();
                    }
                }
                if (fieldsMeta.Count != 0)
                {
                    licenseMeta.AddMeta("Fields", fieldsMeta);
                }
            }
        }

        /// <summary>
        /// Attaches an Access list holding one entry per access record whose action source equals
        /// the given name, optionally limited to configured members. For example, with
        /// CollectMembers holding Run and records (Export, Run), (Export, Save) and (Import, Run),
        /// a name of Export keeps only the first record. No Access key is added when nothing
        /// matches.
        /// </summary>
        private void CollectAccessInfo(ReportMetadata licenseMeta, string featureName, IDictionary<ProtectionContextAction, ProtectionResult> accessDictionary)
        {
            if (accessDictionary.Count == 0)
            {
                return;
            }
            // Copying into a list lets a null setting and an empty one both fall through to the
            // Count check below, where neither applies a member filter.
            List<string> members = new List<string>();
            if (m_options.CollectMembers != null)
            {
                members.AddRange(m_options.CollectMembers);
            }
            List<ReportMetadata> reportMetadataList = new List<ReportMetadata>();
            IEnumerator<KeyValuePair<ProtectionContextAction, ProtectionResult>> enumerator = accessDictionary.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    KeyValuePair<ProtectionContextAction, ProtectionResult> item = enumerator.Current;
                    ProtectionContextAction action = item.Key;
                    // Records from other sources are skipped; string inequality in C# is ordinal,
                    // so the case of the name must match exactly.
                    if (!(action.Source != featureName))
                    {
                        if (members.Count != 0)
                        {
                            if (!members.Contains(action.Member))
                            {
                                continue;
                            }
                        }
                        ProtectionResult result = item.Value;
                        ReportMetadata reportMetadata = new ReportMetadata();
                        CollectAction(reportMetadata, result);
                        reportMetadataList.Add(reportMetadata);
                    }
                }
            }
            finally
            {
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }
            if (reportMetadataList.Count != 0)
            {
                licenseMeta.AddMeta("Access", reportMetadataList);
            }
        }

        /// <summary>
        /// Copies five fields of the result; the dictionary key is not written, so the entry
        /// carries no action source or member name.
        /// </summary>
        private void CollectAction(ReportMetadata actionMeta, ProtectionResult result)
        {
            actionMeta.AddMeta("User", result.User);
            actionMeta.AddMeta("ActionKind", result.Kind);
            actionMeta.AddMeta("SourceType", result.SourceType);
            actionMeta.AddMeta("MemberType", result.MemberType);
            actionMeta.AddMeta("Count", result.Count);
        }

        /// <summary>
        /// Unregisters each listener in the sequence that also implements IProtectionFactor and
        /// leaves the others alone. It must be paired with PostCollectListenersDump on the same
        /// sequence.
        /// </summary>
        private void PreCollectListenersDump(IEnumerable<IObjectListener> listeners)
        {
            using (IEnumerator<IObjectListener> enumerator = listeners.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    IObjectListener listener = enumerator.Current;
                    if (listener is IProtectionFactor)
                    {
                        ((IProtectionFactor)listener).UnregisterListener();
                    }
                }
            }
        }

        /// <summary>
        /// Undoes PreCollectListenersDump by enumerating the sequence again and registering the
        /// same kind of listeners. The pair only matches if the sequence does not change in
        /// between.
        /// </summary>
        private void PostCollectListenersDump(IEnumerable<IObjectListener> listeners)
        {
            using (IEnumerator<IObjectListener> enumerator = listeners.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    IObjectListener listener = enumerator.Current;
                    if (listener is IProtectionFactor)
                    {
                        ((IProtectionFactor)listener).RegisterListener();
                    }
                }
            }
        }
    }
}
