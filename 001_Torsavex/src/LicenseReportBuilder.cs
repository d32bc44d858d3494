/*
 * Builds a report section about the licenses held by the ILicenseStore service. WriteReport
 * resolves the store and keeps it in _context, then AddContextData turns each registry into one
 * PropertyCollection through AddLicenseData. AddLicenseData writes the license, licensee, product,
 * restrictions, features and fields. AddMembers attaches access records matched by container name
 * and an optional member filter. While each restriction, feature or field is read, its
 * DelegatingLicenseFactory listeners are switched on, and a finally block switches them off again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Text;
using Torsavex.Licensing;

internal sealed class LicenseReportBuilder : ReporterBase
{
	/// <summary>
	/// Options decide whether access records are gathered for restrictions and features
	/// (CollectFeaturesAccess) or fields (CollectFieldsAccess), and which member names pass the
	/// filter.
	/// </summary>
	private LicenseReportOptions _options;
	/// <summary>
	/// Set only by WriteReport, before AddContextData runs; AddContextData reads it directly, so it
	/// must not be called before WriteReport.
	/// </summary>
	private ILicenseStore _context;

	/// <summary>
	/// Options are stored without checks; a null value fails only when AddLicenseData reads it.
	/// </summary>
	public LicenseReportBuilder(PropertyCollection builder, LicenseReportOptions options) : base(builder)
	{
		_options = options;
	}

	public override void WriteReport()
	{
		List<PropertyCollection> validationParams = null;
		// The store is looked up again on each call, and when none is registered the report gets
		// no licensing entry at all.
		ILicenseStore context = (ILicenseStore)LicenseServices.Current.GetService(typeof(ILicenseStore));

		if (context == null)
		{
			return;
		}

		_context = context;

		// The list is added under its key even when it is empty, for example when the store has no
		// registries.
		validationParams = new List<PropertyCollection>();
		AddContextData(validationParams);

		Report.AddProperty(StringTable3.GetString(13367), validationParams);
	}

	private void AddContextData(List<PropertyCollection> sb)
	{
		foreach (LicenseRegistry ldata in _context.Data)
		{
			PropertyCollection section = new PropertyCollection();
			// A throw while building one registry is passed to AddException and that partly filled
			// section is dropped, while the remaining registries are still reported.
			try
			{
				AddLicenseData(section, ldata);
				sb.Add(section);
			}
			catch (Exception ex)
			{
				AddException(ex);
			}
		}
	}

	private void AddLicenseData(PropertyCollection section, LicenseRegistry rdata)
	{
		ICollection<string> items2 = null;

		// Returning here adds nothing, yet AddContextData still appends this empty section,
		// because no exception occurred.
		if (rdata.License == null)
		{
			return;
		}

		ILicense license = rdata.License;

		// license data
		section.AddString(StringTable3.GetString(13337), license.Id);
		section.AddString(StringTable3.GetString(13332), license.Type);
		section.AddIfNotNull(StringTable3.GetString(13315), license.IssueDate);
		section.AddIfNotNull(StringTable3.GetString(13324), license.ExpireDate);

		items2 = license.Assemblies;

		// The assemblies key is left out when the collection is null or empty.
		if (items2 != null)
		{
			if (items2.Count > 0)
			{
				JsonArray assemblies = new JsonArray();

				foreach (var item in items2)
				{
					assemblies.Add(item);
				}

				section.AddProperty(StringTable3.GetString(13329), assemblies);
			}
		}

		Licensee licensee2 = license.Licensee;

		if (licensee2 != null)
		{
			PropertyCollection slicensee = new PropertyCollection();
			slicensee.AddIfNotNull(StringTable3.GetString(13337), licensee2.Id);
			slicensee.AddIfNotNull(StringTable3.GetString(13424), licensee2.Name);
			slicensee.AddIfNotNull(StringTable3.GetString(13432), licensee2.Company);
			slicensee.AddIfNotNull(StringTable3.GetString(13412), licensee2.ContactInfo);
			section.AddProperty(StringTable3.GetString(13389), slicensee);
		}

		Product product = license.Product;

		if (product != null)
		{
			PropertyCollection sproduct = new PropertyCollection();
			sproduct.AddIfNotNull(StringTable3.GetString(13337), product.Id);
			sproduct.AddIfNotNull(StringTable3.GetString(13424), product.Name);
			sproduct.AddIfNotNull(StringTable3.GetString(13378), product.Version);
			section.AddProperty(StringTable3.GetString(13402), sproduct);
		}

		List<string> members = new List<string>();

		if (_options.CollectMembers != null)
		{
			members.AddRange(_options.CollectMembers);
		}

		// Restrictions is read without a null check, so it must not be null at this point.
		if (license.Restrictions.Count > 0)
		{
			List<PropertyCollection> restrictionsList = new List<PropertyCollection>();

			foreach (Restriction restriction in license.Restrictions)
			{
				PropertyCollection restrictionSection = new PropertyCollection();

				// Listeners are enabled before this item's properties are read. The finally block
				// disables them even if a read throws, and that exception then reaches
				// AddContextData.
				RemoveReportListeners(restriction.Listeners);

				try
				{
					restrictionSection.AddIfNotNull(StringTable3.GetString(13337), restriction.Id);
					restrictionSection.AddProperty(StringTable3.GetString(13424), restriction.Name);
					restrictionSection.AddIfNotNull(StringTable3.GetString(13324), restriction.ExpireDate);

					if (_options.CollectFeaturesAccess)
					{
						// Each kind of item is matched against its own table: restrictions against
						// TertiaryEntries, features against PrimaryEntries and fields against
						// SecondaryEntries, all keyed by the item's name.
						AddMembers(restrictionSection, restriction.Name, rdata.TertiaryEntries);
					}
				}
				finally
				{
					RestoreReportListeners(restriction.Listeners);
				}

				restrictionsList.Add(restrictionSection);
			}

			if (restrictionsList.Count > 0)
			{
				section.AddProperty(StringTable3.GetString(13394), restrictionsList);
			}
		}

		if (license.Features != null)
		{
			if (license.Features.Count > 0)
			{
				List<PropertyCollection> featuresList = new List<PropertyCollection>();

				foreach (Feature feature in license.Features)
				{
					PropertyCollection featureSection = new PropertyCollection();

					RemoveReportListeners(feature.Listeners);

					try
					{
						featureSection.AddIfNotNull(StringTable3.GetString(13337), feature.Id);
						featureSection.AddProperty(StringTable3.GetString(13424), feature.Name);
						featureSection.AddIfNotNull(StringTable3.GetString(13324), feature.ExpireDate);

						if (_options.CollectFeaturesAccess)
						{
							AddMembers(featureSection, feature.Name, rdata.PrimaryEntries);
						}
					}
					finally
					{
						RestoreReportListeners(feature.Listeners);
					}

					featuresList.Add(featureSection);
				}

				if (featuresList.Count > 0)
				{
					section.AddProperty(StringTable3.GetString(13735), featuresList);
				}
			}
		}

		if (license.Fields != null)
		{
			if (license.Fields.Count > 0)
			{
				var fieldsList = new List<JsonNode>();

				foreach (Field field in license.Fields)
				{
					var fieldSection = new PropertyCollection();

					RemoveReportListeners(field.Listeners);

					try
					{
						fieldSection.AddIfNotNull(StringTable3.GetString(13337), field.Id);
						fieldSection.AddProperty(StringTable3.GetString(13424), field.Name);
						// The field value is passed to TruncateWithEllipsis with a limit of 12, so
						// it may not appear in full.
						fieldSection.AddProperty(StringTable3.GetString(13756), DataHelpers.TruncateWithEllipsis(field.Value, 12));

						if (_options.CollectFieldsAccess)
						{
							AddMembers(
								fieldSection,
								field.Name,
								rdata.SecondaryEntries
								);
						}
					}
					finally
					{
						RestoreReportListeners(field.Listeners);
					}

					fieldsList.Add(fieldSection);
				}

				if (fieldsList.Count > 0)
				{
					section.AddProperty(StringTable3.GetString(13750), fieldsList);
				}
			}
		}
	}

	private void AddMembers(
		PropertyCollection sb,
		string containerName,
		IDictionary<KeyPair, AccessValue> list
		)
	{
		// An empty table returns before any key is added.
		if (list.Count == 0)
		{
			return;
		}

		List<string> members = new List<string>();

		// A null or empty CollectMembers list means no filtering by member name.
		if (_options.CollectMembers != null)
		{
			members.AddRange(_options.CollectMembers);
		}

		List<PropertyCollection> memberList = new List<PropertyCollection>();

		foreach (KeyValuePair<KeyPair, AccessValue> pair in list)
		{
			KeyPair key = pair.Key;

			// For example, with containerName "Export", entries (Export, Save), (Export, Load) and
			// (Import, Save), and CollectMembers ["Save"], only (Export, Save) is kept. Both
			// comparisons are case-sensitive string equality.
			if (key.FirstKey != containerName)
			{
				continue;
			}

			if (members.Count > 0)
			{
				if (!members.Contains(key.SecondKey))
				{
					continue;
				}
			}

			AccessValue value = pair.Value;

			PropertyCollection item = new PropertyCollection();

			AddMemberRecord(item, value);

			memberList.Add(item);
		}

		// When nothing matches, the key is omitted instead of being written as an empty list.
		if (memberList.Count > 0)
		{
			sb.AddProperty(StringTable3.GetString(13745), memberList);
		}
	}

	private void AddMemberRecord(PropertyCollection item, AccessValue value)
	{
		// Member, Demand and ReturnValue are always written, while CreateTime and AccessTime are
		// written only when they are not null.
		item.AddProperty(StringTable3.GetString(13702), value.Member);
		item.AddProperty(StringTable3.GetString(13800), value.Demand);
		item.AddIfNotNull(StringTable3.GetString(13697), value.CreateTime);
		item.AddIfNotNull(StringTable3.GetString(13820), value.AccessTime);
		item.AddProperty(StringTable3.GetString(13716), value.ReturnValue);
	}

	private void RemoveReportListeners(IEnumerable<IObjectListener> list)
	{
		foreach (var item in list)
		{
			// Listeners of any other type are skipped, and this also holds in
			// RestoreReportListeners.
			DelegatingLicenseFactory listener = item as DelegatingLicenseFactory;

			if (listener == null)
			{
				continue;
			}

			listener.EnableListening();
		}
	}

	private void RestoreReportListeners(IEnumerable<IObjectListener> list)
	{
		foreach (var item in list)
		{
			DelegatingLicenseFactory listener = item as DelegatingLicenseFactory;

			if (listener == null)
			{
				continue;
			}

			listener.DisableListening();
		}
	}
}
