/*
 * Builds one report entry for each license held by the kqvrbsxc service and hands the finished
 * list to lilkfkvm under a single key. xqawqfky looks the service up and stores it in
 * licenseTracker, and CollectLicenses then walks its htdjigvi entries, calling SerializeLicense
 * for each. SerializeLicense writes the license's plain values, then nested objects for
 * assemblies, licensee and product, and lists for restrictions, features and fields. Access
 * records are added through SerializeAccess only when the matching reportOptions flag is set,
 * filtered by CollectMembers. Each restriction, feature and field is wrapped in
 * NotifyListenersBegin and NotifyListenersEnd calls on its listeners.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Torsavex.Licensing;

internal sealed class kqvrbswv : kqvrbswq
{
    /// <summary>
    /// Set once in the constructor and read for every license, to decide whether access records are
    /// written and which members they keep.
    /// </summary>
    private LicenseReportOptions reportOptions;
    /// <summary>
    /// Stays null until xqawqfky finds the service, and CollectLicenses reads it, so
    /// CollectLicenses must only run after that assignment.
    /// </summary>
    private kqvrbsxc licenseTracker;

    public kqvrbswv(kqvrbsyj parentObject, LicenseReportOptions options) : base(parentObject)
    {
        reportOptions = options;
    }

    /// <summary>
    /// When no kqvrbsxc service is registered this returns before anything is written, so the
    /// report then has no licenses key at all rather than an empty list.
    /// </summary>
    public override void xqawqfky()
    {
        List<kqvrbsyj> licenses;

        kqvrbsxc tracker = (kqvrbsxc)LicenseServices.Current.GetService(typeof(kqvrbsxc));

        if (tracker == null)
            return;

        licenseTracker = tracker;

        {
            // Licenses whose serialization throws are left out of this list before it is passed
            // on.
            licenses = new List<kqvrbsyj>();
            CollectLicenses(licenses);
            lilkfkvm.eitduwdg(kqvrbtji.mlcgwrkg("\xE8C9\xE89E\xE8BE\xE8AE\xE88F", 60490), licenses);
        }
    }

    private void CollectLicenses(List<kqvrbsyj> licenses)
    {
        // Each entry gets a fresh object that is added only after SerializeLicense returns. A
        // failure partway through therefore drops that license instead of adding a half-filled
        // object, and the exception goes to wsfbdatt while the loop moves on to the next entry.
        foreach (kqvrbsxh entry in licenseTracker.htdjigvi)
        {
            kqvrbsyj licenseObject = new kqvrbsyj();

            try
            {
                SerializeLicense(licenseObject, entry);
                licenses.Add(licenseObject);
            }
            catch (Exception ex)
            {
                wsfbdatt(ex);
            }
        }
    }

    private void SerializeLicense(kqvrbsyj licenseObject, kqvrbsxh entry)
    {
        // Returning here leaves licenseObject with no values, yet CollectLicenses still adds it to
        // the list, so an entry without a license shows up as an empty object.
        if (entry.tmfoqlyp == null)
            return;

        ILicense license = entry.tmfoqlyp;

        licenseObject.eitduwdi(kqvrbtji.mlcgwrkg("\xE8C9\xE89E\xE8BA\xE8E8", 60149), license.Id);
        licenseObject.eitduwdi(kqvrbtji.mlcgwrkg("", 58248), license.Type);
        licenseObject.eitduwdj(kqvrbtji.mlcgwrkg("", 58773), license.Sites);
        licenseObject.eitduwde(kqvrbtji.mlcgwrkg("", 61900), license.IssueDate);
        licenseObject.eitduwde(kqvrbtji.mlcgwrkg("\xE8C7\xE89B\xE89E\xE89E\xE8C3\xE893\xE8BB\xE8BF", 60458), license.ExpireDate);

        ICollection<string> assemblies;

        // The key is written only when the collection is non-null and non-empty, so a license with
        // zero assemblies has no such key. Names are copied one by one into a kqvrbsyi.
        if ((assemblies = license.Assemblies) != null && assemblies.Count > 0)
        {
            kqvrbsyi assemblyList = new kqvrbsyi();

            foreach (string assembly in assemblies)
            {
                assemblyList.Add(assembly);
            }

            licenseObject.eitduwdg(kqvrbtji.mlcgwrkg("\xE8C9\xE8B5\xE8B1\xE89F\xE893\xE8B3", 60208), assemblyList);
        }

        Licensee licensee = license.Licensee;

        // Licensee and product each become a child object under their own key, and when either is
        // null its key is left out.
        if (licensee != null)
        {
            kqvrbsyj licenseeObject = new kqvrbsyj();

            licenseeObject.eitduwde(kqvrbtji.mlcgwrkg("\xE8C9\xE89E\xE8BA\xE8E8", 60149), licensee.Id);
            licenseeObject.eitduwde(kqvrbtji.mlcgwrkg("\xE8C7\xE89B\xE89E\xE89E", 63174), licensee.Name);
            licenseeObject.eitduwde(kqvrbtji.mlcgwrkg("\xE893\xE8B8\xE88C\xE898\xE8AF\xE8A5\xE893", 59179), licensee.Company);
            licenseeObject.eitduwde(kqvrbtji.mlcgwrkg("\xE8A9\xE8B5\xE893\xE8B8\xE8AF\xE8B2\xE8B8\xE8AD\xE8BA\xE8AF\xE8B8\xE893", 62081), licensee.ContactInfo);

            licenseObject.eitduwdg(kqvrbtji.mlcgwrkg("\xE8F3\xE8BC\xE8B0\xE894\xE8AC\xE8B0\xE8B3", 60931), licenseeObject);
        }

        Product product = license.Product;

        if (product != null)
        {
            kqvrbsyj productObject = new kqvrbsyj();
            productObject.eitduwde(kqvrbtji.mlcgwrkg("\xE8C9\xE89E\xE8BA\xE8E8", 60149), product.Id);
            productObject.eitduwde(kqvrbtji.mlcgwrkg("\xE8C7\xE89B\xE89E\xE89E", 63174), product.Name);
            productObject.eitduwde(kqvrbtji.mlcgwrkg("\xE8C8\xE89E\xE8AF\xE8B8\xE8C6\xE893\xE8BE\xE89A", 61271), product.Version);
            licenseObject.eitduwdg(kqvrbtji.mlcgwrkg("\xE8E5\xE8A4\xE893\xE8BC\xE8B8\xE893\xE8B2", 62746), productObject);
        }

        List<string> members = new List<string>();

        if (reportOptions.CollectMembers != null)
            members.AddRange(reportOptions.CollectMembers);

        {
            ICollection<Restriction> restrictions;

            // Restrictions become one object each, in iteration order, and the list key is
            // attached only when at least one object was produced.
            if ((restrictions = license.Restrictions).Count > 0)
            {
                List<kqvrbsyj> restrictionObjects = new List<kqvrbsyj>();

                foreach (Restriction restriction in restrictions)
                {
                    kqvrbsyj restrictionObject = new kqvrbsyj();

                    // Begin is called before any property is read and End runs in the finally
                    // block. Listeners therefore always see a matched pair, even when a read or
                    // SerializeAccess throws. In that case the exception reaches CollectLicenses
                    // and the whole license is dropped.
                    NotifyListenersBegin(restriction.Listeners);

                    try
                    {
                        restrictionObject.eitduwde(kqvrbtji.mlcgwrkg("\xE8C9\xE89E\xE8BA\xE8E8", 60149), restriction.Id);
                        restrictionObject.eitduwdg(kqvrbtji.mlcgwrkg("\xE8C7\xE89B\xE89E\xE89E", 63174), restriction.Name);
                        restrictionObject.eitduwde(kqvrbtji.mlcgwrkg("\xE8C7\xE89B\xE89E\xE89E\xE8C3\xE893\xE8BB\xE8BF", 60458), restriction.ExpireDate);

                        // Restriction access comes from entry.tmfoqlyt, matched by restriction
                        // name. The CollectFeaturesAccess flag governs restrictions as well as
                        // features.
                        if (reportOptions.CollectFeaturesAccess)
                        {
                            SerializeAccess(restrictionObject, restriction.Name, entry.tmfoqlyt);
                        }
                    }
                    finally
                    {
                        NotifyListenersEnd(restriction.Listeners);
                    }

                    restrictionObjects.Add(restrictionObject);
                }

                if (restrictionObjects.Count > 0)
                {
                    licenseObject.eitduwdg(kqvrbtji.mlcgwrkg("\xE8BC\xE886\xE8B8\xE88C\xE8BD\xE8B8\xE89B\xE893\xE8A2\xE8A5", 62512), restrictionObjects);
                }
            }

            ICollection<Feature> features;

            if ((features = license.Features) != null)
            {
                if (features.Count > 0)
                {
                    List<kqvrbsyj> featureObjects = new List<kqvrbsyj>();

                    foreach (Feature feature in features)
                    {
                        kqvrbsyj featureObject = new kqvrbsyj();

                        NotifyListenersBegin(feature.Listeners);

                        try
                        {
                            featureObject.eitduwde(kqvrbtji.mlcgwrkg("\xE8C9\xE89E\xE8BA\xE8E8", 60149), feature.Id);
                            featureObject.eitduwdg(kqvrbtji.mlcgwrkg("\xE8C7\xE89B\xE89E\xE89E", 63174), feature.Name);
                            featureObject.eitduwde(kqvrbtji.mlcgwrkg("\xE8C7\xE89B\xE89E\xE89E\xE8C3\xE893\xE8BB\xE8BF", 60458), feature.ExpireDate);

                            if (reportOptions.CollectFeaturesAccess)
                            {
                                // Features follow the restriction pattern, but their access
                                // records come from entry.tmfoqlyr.
                                SerializeAccess(featureObject, feature.Name, entry.tmfoqlyr);
                            }
                        }
                        finally
                        {
                            NotifyListenersEnd(feature.Listeners);
                        }

                        featureObjects.Add(featureObject);
                    }

                    if (featureObjects.Count > 0)
                    {
                        licenseObject.eitduwdg(kqvrbtji.mlcgwrkg("\xE8EB\xE893\xE8BA\xE8F9\xE897\xE8A8\xE8EB", 57566), featureObjects);
                    }
                }
            }

            ICollection<Field> fields;

            if ((fields = license.Fields) != null)
            {
                if (fields.Count > 0)
                {
                    // Fields are gathered into a kqvrbsyi rather than a List, so the emptiness
                    // test below uses its mhmquplh member instead of Count.
                    kqvrbsyi fieldObjects = new kqvrbsyi();

                    foreach (Field field in fields)
                    {
                        kqvrbsyj fieldObject = new kqvrbsyj();

                        NotifyListenersBegin(field.Listeners);

                        try
                        {
                            fieldObject.eitduwde(kqvrbtji.mlcgwrkg("\xE8C9\xE89E\xE8BA\xE8E8", 60149), field.Id);
                            fieldObject.eitduwdg(kqvrbtji.mlcgwrkg("\xE8C7\xE89B\xE89E\xE89E", 63174), field.Name);
                            // The raw value is not written directly; it first goes through
                            // kqvrbsyr.pklvcjsj with the argument 12.
                            fieldObject.eitduwdg(kqvrbtji.mlcgwrkg("\xE8C6\xE88A\xE8AE\xE8B9\xE8B8\xE893\xE8B8", 59754), kqvrbsyr.pklvcjsj(field.Value, 12));

                            // Fields use their own flag, CollectFieldsAccess, and their own
                            // dictionary, entry.tmfoqlys.
                            if (reportOptions.CollectFieldsAccess)
                            {
                                SerializeAccess(fieldObject, field.Name, entry.tmfoqlys);
                            }
                        }
                        finally
                        {
                            NotifyListenersEnd(field.Listeners);
                        }

                        fieldObjects.Add(fieldObject);
                    }

                    if (fieldObjects.mhmquplh > 0)
                    {
                        licenseObject.eitduwdg(kqvrbtji.mlcgwrkg("\xE8A6\xE8AF\xE88E\xE893\xE8C8\xE8B3\xE893\xE8B7\xE8B8", 59812), fieldObjects);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Keeps only the pairs whose key has hgfochbs equal to name. When CollectMembers lists any
    /// members, the key's hgfochbt must also be one of them. A null or empty CollectMembers keeps
    /// every pair for the name. For example, with CollectMembers holding "A", a pair whose hgfochbt
    /// is "B" is skipped. The key is written on parentObject only when at least one pair passes.
    /// </summary>
    private void SerializeAccess(kqvrbsyj parentObject, string name, IDictionary<kqvrbsxg, kqvrbsxf> accessItems)
    {
        // An empty dictionary returns before the member list is built, and nothing is written.
        if (accessItems.Count == 0)
            return;

        List<string> members = new List<string>();

        if (reportOptions.CollectMembers != null)
            members.AddRange(reportOptions.CollectMembers);

        List<kqvrbsyj> accessObjects = new List<kqvrbsyj>();

        foreach (KeyValuePair<kqvrbsxg, kqvrbsxf> pair in accessItems)
        {
            kqvrbsxg key = pair.Key;

            if (key.hgfochbs != name)
                continue;

            if (members.Count > 0 && !members.Contains(key.hgfochbt))
                continue;

            kqvrbsxf access = pair.Value;

            kqvrbsyj accessObject = new kqvrbsyj();
            SerializeAccessEntry(accessObject, access);
            accessObjects.Add(accessObject);
        }

        if (accessObjects.Count > 0)
        {
            parentObject.eitduwdg(kqvrbtji.mlcgwrkg("\xE8CB\xE88D\xE8CC\xE89E\xE8C3\xE893", 60671), accessObjects);
        }
    }

    /// <summary>
    /// Writes five values from access with keys from kqvrbtji.mlcgwrkg: three through eitduwdg and
    /// two through eitduwde.
    /// </summary>
    private void SerializeAccessEntry(kqvrbsyj accessObject, kqvrbsxf access)
    {
        accessObject.eitduwdg(kqvrbtji.mlcgwrkg("\xE8B2\xE88C\xE88C\xE893\xE898\xE893", 58819), access.xdmmfgua);
        accessObject.eitduwdg(kqvrbtji.mlcgwrkg("\xE8C3\xE897\xE893\xE898\xE89B\xE893\xE89F", 60719), access.xdmmfguc);
        accessObject.eitduwde(kqvrbtji.mlcgwrkg("\xE8B9\xE8AF\xE888\xE893\xE8AF\xE898", 61570), access.xdmmfgud);
        accessObject.eitduwde(kqvrbtji.mlcgwrkg("\xE8B9\xE8AF\xE888\xE893\xE8AF\xE898", 57544), access.xdmmfgue);
        accessObject.eitduwdg(kqvrbtji.mlcgwrkg("\xE88F\xE887\xE88F\xE893\xE893", 61351), access.xdmmfgub);
    }

    /// <summary>
    /// Only listeners that are kqvrbsxi receive geukmfvn. Other IObjectListener implementations in
    /// the sequence are passed over without any call.
    /// </summary>
    private void NotifyListenersBegin(IEnumerable<IObjectListener> listeners)
    {
        foreach (IObjectListener listener in listeners)
        {
            kqvrbsxi trackedListener = listener as kqvrbsxi;

            if (trackedListener != null)
                trackedListener.geukmfvn();
        }
    }

    /// <summary>
    /// Calls geukmfvo on the same kqvrbsxi listeners that NotifyListenersBegin reached, so the two
    /// calls must stay paired around each item's property reads.
    /// </summary>
    private void NotifyListenersEnd(IEnumerable<IObjectListener> listeners)
    {
        foreach (IObjectListener listener in listeners)
        {
            kqvrbsxi trackedListener = listener as kqvrbsxi;

            if (trackedListener != null)
                trackedListener.geukmfvo();
        }
    }
}
