/*
 * Builds two sections of a diagnostic report tree, each collector writing into the root node it
 * was given. LicenseUsageCollector fetches the license usage service from the current license
 * services and adds one node per usage under "Licenses". Each node holds the license's identity,
 * licensee, product, restrictions, features and fields, plus recorded access entries when the
 * options ask for them. MemoryInfoCollector adds total physical memory and memory counters summed
 * over every running process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Torsavex.Licensing {
   internal sealed class LicenseUsageCollector : DataCollectorBase {
      private LicenseReportOptions options;
      /// <summary>
      /// Assigned only in Collect once the service is found, and read by CollectLicenses, so it
      /// stays null if Collect returned early.
      /// </summary>
      private LicenseUsageService usageService;

      public LicenseUsageCollector(ReportNode root,
         LicenseReportOptions options)
         : base(root)
      {
         this.options = options;
      }

      public override void Collect()
      {
         // The explicit cast passes a null result through but throws InvalidCastException if the
         // registered object is of another type.
         LicenseUsageService service = (LicenseUsageService)LicenseServices.Current.GetService(typeof(LicenseUsageService));

         if (service == null) {
            // Without the service no "Licenses" entry is added at all, which differs from an empty
            // list.
            return;
         }

         this.usageService = service;

         List<ReportNode> licenses = new List<ReportNode>();
         this.CollectLicenses(licenses);
         // The list is added even when no usage produced a node, so the report can show an empty
         // "Licenses" list.
         base.Root.Add("Licenses", licenses);
      }

      private void CollectLicenses(List<ReportNode> licenses)
      {
         // Enumerating by hand with try/finally does the same as foreach: the enumerator is
         // disposed even if MoveNext throws.
         IEnumerator<LicenseUsage> enumerator = this.usageService.Usages.GetEnumerator();

         try {
            while (enumerator.MoveNext()) {
               LicenseUsage usage = enumerator.Current;
               ReportNode licenseNode = new ReportNode();

               // Each usage is guarded on its own, so one failing license is recorded through
               // AddException and left out while the rest are still reported.
               try {
                  InitializeLicense(licenseNode, usage);
                  licenses.Add(licenseNode);
               } catch (Exception ex) {
                  this.AddException(ex);
               }
            }
         } finally {
            if (enumerator != null) {
               enumerator.Dispose();
            }
         }
      }

      private void InitializeLicense(ReportNode node,
         LicenseUsage usage)
      {
         // A usage without a license returns normally, so an empty node is still added to the list
         // by the caller.
         if (usage.License == null) {
            return;
         }

         ILicense license = usage.License;

         node.AddText("Id", license.Id);
         node.AddText("Type", license.Type);
         node.AddList("Sites", license.Sites);
         node.AddOptional("IssueDate", license.IssueDate);
         node.AddOptional("ExpireDate", license.ExpireDate);

         ICollection<string> assemblies = license.Assemblies;

         if (assemblies != null && assemblies.Count != 0) {
            ReportStringList assemblyList = new ReportStringList();
            foreach (string assembly in assemblies) {
               assemblyList.Add(assembly);
            }

            node.Add("Assemblies", assemblyList);
         }

         Licensee licensee = license.Licensee;

         if (licensee != null) {
            ReportNode licenseeNode = new ReportNode();
            licenseeNode.AddOptional("Id", licensee.Id);
            licenseeNode.AddOptional("Name", licensee.Name);
            licenseeNode.AddOptional("Company", licensee.Company);
            licenseeNode.AddOptional("ContactInfo", licensee.ContactInfo);
            node.Add("Licensee", licenseeNode);
         }

         Product product = license.Product;

         if (product != null) {
            ReportNode productNode = new ReportNode();
            productNode.AddOptional("Id", product.Id);
            productNode.AddOptional("Name", product.Name);
            productNode.AddOptional("Version", product.Version);
            node.Add("Product", productNode);
         }

         ICollection<Restriction> restrictions = license.Restrictions;

         if (restrictions.Count != 0) {
            List<ReportNode> restrictionNodes = new List<ReportNode>();
            foreach (Restriction restriction in restrictions) {
               ReportNode restrictionNode = new ReportNode();
               // Any AccessTrackingListener on the restriction is suspended while its properties
               // are read here; the finally block resumes them even if a read or AddAccessInfo
               // throws.
               SuspendTracking(restriction.Listeners);
               try {
                  restrictionNode.AddOptional("Id", restriction.Id);
                  restrictionNode.Add("Name", restriction.Name);
                  restrictionNode.AddOptional("ExpireDate", restriction.ExpireDate);

                  if (this.options.CollectFeaturesAccess) {
                     // Restrictions share the CollectFeaturesAccess switch with features; only
                     // fields have their own switch.
                     AddAccessInfo(restrictionNode, restriction.Name, usage.RestrictionAccess);
                  }
               } finally {
                  ResumeTracking(restriction.Listeners);
               }

               restrictionNodes.Add(restrictionNode);
            }

            if (restrictionNodes.Count != 0) {
               node.Add("Restrictions", restrictionNodes);
            }
         }

         ICollection<Feature> features = license.Features;

         if (features != null && features.Count != 0) {
            List<ReportNode> featureNodes = new List<ReportNode>();
            foreach (Feature feature in features) {
               ReportNode featureNode = new ReportNode();
               SuspendTracking(feature.Listeners);
               try {
                  featureNode.AddOptional("Id", feature.Id);
                  featureNode.Add("Name", feature.Name);
                  featureNode.AddOptional("ExpireDate", feature.ExpireDate);

                  if (this.options.CollectFeaturesAccess) {
                     AddAccessInfo(featureNode, feature.Name, usage.FeatureAccess);
                  }
               } finally {
                  ResumeTracking(feature.Listeners);
               }

               featureNodes.Add(featureNode);
            }

            if (featureNodes.Count != 0) {
               node.Add("Features", featureNodes);
            }
         }

         ICollection<Field> fields = license.Fields;

         if (fields != null && fields.Count != 0) {
            List<ReportItem> fieldNodes = new List<ReportItem>();
            foreach (Field field in fields) {
               ReportNode fieldNode = new ReportNode();
               SuspendTracking(field.Listeners);
               try {
                  fieldNode.AddOptional("Id", field.Id);
                  fieldNode.Add("Name", field.Name);
                  // The value is passed through TextUtils.Truncate with a limit of 12 rather than
                  // reported whole.
                  fieldNode.Add("Value", TextUtils.Truncate(field.Value, 12));

                  if (this.options.CollectFieldsAccess) {
                     // Field access entries are controlled by CollectFieldsAccess, separately from
                     // restrictions and features.
                     AddAccessInfo(fieldNode, field.Name, usage.FieldAccess);
                  }
               } finally {
                  ResumeTracking(field.Listeners);
               }

               fieldNodes.Add(fieldNode);
            }

            if (fieldNodes.Count != 0) {
               node.Add("Fields", fieldNodes);
            }
         }
      }

      /// <summary>
      /// Keeps only access entries whose key names this object and, if a member filter is set, one
      /// of the listed members. For example, with CollectMembers = {"Check"} and keys (A, Check),
      /// (A, Read), (B, Check), calling it for A reports only (A, Check). No "Access" entry is
      /// added when nothing matches.
      /// </summary>
      private void AddAccessInfo(ReportNode node,
         string objectName,
         IDictionary<AccessKey, AccessInfo> accessMap)
      {
         if (accessMap.Count == 0) {
            return;
         }

         List<string> members = new List<string>();

         // A null CollectMembers leaves the list empty, which the loop treats as "report every
         // member".
         if (this.options.CollectMembers != null) {
            members.AddRange(this.options.CollectMembers);
         }

         List<ReportNode> accessNodes = new List<ReportNode>();

         foreach (KeyValuePair<AccessKey, AccessInfo> pair in accessMap) {
            AccessKey key = pair.Key;

            // String inequality here is ordinal and case-sensitive, so names must match exactly.
            if (key.ObjectName != objectName) {
               continue;
            }

            if (members.Count != 0 && !members.Contains(key.MemberName)) {
               continue;
            }

            ReportNode accessNode = new ReportNode();
            SetAccessInfo(accessNode, pair.Value);
            accessNodes.Add(accessNode);
         }

         if (accessNodes.Count != 0) {
            node.Add("Access", accessNodes);
         }
      }

      private void SetAccessInfo(ReportNode node,
         AccessInfo info)
      {
         // Member, Count and Granted are always written; the first and last access times go
         // through AddOptional.
         node.Add("Member", info.Member);
         node.Add("Count", info.Count);
         node.AddOptional("FirstAccess", info.FirstAccess);
         node.AddOptional("LastAccess", info.LastAccess);
         node.Add("Granted", info.Granted);
      }

      /// <summary>
      /// Only listeners that are AccessTrackingListener instances are touched; ResumeTracking walks
      /// the same collection, so both calls reach the same trackers.
      /// </summary>
      private void SuspendTracking(IEnumerable<IObjectListener> listeners)
      {
         foreach (IObjectListener listener in listeners) {
            AccessTrackingListener tracker = listener as AccessTrackingListener;
            if (tracker != null) {
               tracker.Suspend();
            }
         }
      }

      private void ResumeTracking(IEnumerable<IObjectListener> listeners)
      {
         foreach (IObjectListener listener in listeners) {
            AccessTrackingListener tracker = listener as AccessTrackingListener;
            if (tracker != null) {
               tracker.Resume();
            }
         }
      }
   }

   internal sealed class MemoryInfoCollector : DataCollectorBase {
      public MemoryInfoCollector(ReportNode root)
         : base(root)
      {
      }

      public override void Collect()
      {
         long workingSet = 0;
         long privateMemorySize = 0;
         long pagedMemorySize = 0;
         long pagedSystemMemorySize = 0;

         ISystemInformation sysInfo = LicenseServices.Current.GetService(typeof(ISystemInformation)) as ISystemInformation;

         // Without system information the collector adds nothing, not even the per-process totals,
         // which do not depend on it.
         if (sysInfo == null) {
            return;
         }

         base.Root.Add("Memory", sysInfo.TotalPhysicalMemory);

         // Process.GetProcesses returns every process visible to the caller, and the *64 counters
         // read below are in bytes.
         var processes = Process.GetProcesses();
         var i = 0;

         while (i < processes.Length) {
            var p = processes[i];

            try {
               workingSet += p.WorkingSet64;
               privateMemorySize += p.PrivateMemorySize64;
               pagedMemorySize += p.PagedMemorySize64;
               pagedSystemMemorySize += p.PagedSystemMemorySize64;
            } catch { }

            i++;
         }

         // These four totals are added even when every process threw, in which case each is 0.
         base.Root.Add("WorksetSize", workingSet);
         base.Root.Add("PrivateMemorySize", privateMemorySize);
         base.Root.Add("PagedMemorySize", pagedMemorySize);
         base.Root.Add("PagedSystemMemorySize", pagedSystemMemorySize);
      }
   }
}
