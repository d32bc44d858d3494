/*
 * Builds a report section that lists, for each session in the kubsflpd service's gniynyfx, the
 * session's license: its identity, dates, assemblies, licensee, product, and nested reports for
 * its restrictions, features and fields. ugpalnma fetches the service, CollectSessions walks the
 * sessions into one list, and CollectSession fills one kubsflpv per session. Before each
 * restriction, feature or field is read, BeginListeners calls fwlmrsoh on its kubsflpj listeners,
 * and a finally block calls EndListeners, which calls fwlmrsoi. The options given to the
 * constructor decide whether access records are gathered and which members they are filtered to.
 */
using System;
using System.Collections.Generic;

namespace Torsavex.Licensing
{
	internal sealed class LicenseSessionsSection : kubsflor
	{
		/// <summary>
		/// Read while each session is collected: its flags decide whether access records are
		/// gathered, and CollectMembers filters them by member.
		/// </summary>
		private LicenseReportOptions options;
		/// <summary>
		/// Set only by ugpalnma once the service is found; CollectSessions reads sessions from it,
		/// so it must be assigned before that call.
		/// </summary>
		private kubsflpd reporter;

		public LicenseSessionsSection(kubsflpv report, LicenseReportOptions options)
			: base(report)
		{
			this.options = options;
		}

		public override void ugpalnma()
		{
			kubsflpd service = (kubsflpd)LicenseServices.Current.GetService(typeof(kubsflpd));
			// Without a registered kubsflpd service the section adds nothing and reporter stays
			// unset.
			if (service == null)
			{
				return;
			}
			reporter = service;
			// The list is added under its key even when there are no sessions, so the report then
			// holds an empty list.
			List<kubsflpv> sessions = new List<kubsflpv>();
			CollectSessions(sessions);
			yqwkarwp.xnquphlg(kubsflzz.faodgjsb("", 60782), sessions);
		}

		private void CollectSessions(List<kubsflpv> sessions)
		{
			using IEnumerator<kubsflph> enumerator = reporter.gniynyfx.GetEnumerator();
			while (enumerator.MoveNext())
			{
				kubsflph current = enumerator.Current;
				kubsflpv sessionReport = new kubsflpv();
				// A failure in one session goes to dupgpkju and drops only that session's partly
				// filled report, so the remaining sessions are still collected.
				try
				{
					CollectSession(sessionReport, current);
					// A session without a license still adds its empty report here, because
					// CollectSession simply returns early for it.
					sessions.Add(sessionReport);
				}
				catch (Exception ex)
				{
					dupgpkju(ex);
				}
			}
		}

		/// <summary>
		/// Each optional part (assemblies, licensee, product, restrictions, features, fields) is
		/// added only when present and non-empty, so a missing part leaves no key rather than an
		/// empty one.
		/// </summary>
		private void CollectSession(kubsflpv report, kubsflph session)
		{
			Torsavex.Licensing.ILicense license = session.hotdlkui;
			if (license == null)
			{
				return;
			}
			report.xnquphli(kubsflzz.faodgjsb("", 63003), license.Id);
			report.xnquphli(kubsflzz.faodgjsb("", 61683), license.Type);
			report.xnquphlj(kubsflzz.faodgjsb("", 61408), license.Sites);
			report.xnquphlf(kubsflzz.faodgjsb("", 60483), (object)license.IssueDate);
			report.xnquphlf(kubsflzz.faodgjsb("", 57373), (object)license.ExpireDate);
			ICollection<string> assemblies = license.Assemblies;
			if (assemblies != null && assemblies.Count > 0)
			{
				// Assembly names are copied one by one into a kubsflpu, which is stored under a
				// single key.
				kubsflpu assemblyList = new kubsflpu();
				foreach (string assembly in assemblies)
				{
					assemblyList.Add(assembly);
				}
				report.xnquphlg(kubsflzz.faodgjsb("", 58588), assemblyList);
			}
			Licensee licensee = license.Licensee;
			if (licensee != null)
			{
				kubsflpv licenseeReport = new kubsflpv();
				// The licensee, product, restriction, feature and field reports all store Id under
				// the same key, and likewise share one key for Name.
				licenseeReport.xnquphlf(kubsflzz.faodgjsb("", 63003), licensee.Id);
				licenseeReport.xnquphlf(kubsflzz.faodgjsb("", 58908), licensee.Name);
				licenseeReport.xnquphlf(kubsflzz.faodgjsb("", 59502), licensee.Company);
				licenseeReport.xnquphlf(kubsflzz.faodgjsb("", 59658), licensee.ContactInfo);
				report.xnquphlg(kubsflzz.faodgjsb("", 60172), licenseeReport);
			}
			Torsavex.Licensing.Product product = license.Product;
			if (product != null)
			{
				kubsflpv productReport = new kubsflpv();
				productReport.xnquphlf(kubsflzz.faodgjsb("", 63003), product.Id);
				productReport.xnquphlf(kubsflzz.faodgjsb("", 58908), product.Name);
				productReport.xnquphlf(kubsflzz.faodgjsb("", 61847), product.Version);
				report.xnquphlg(kubsflzz.faodgjsb("", 63612), productReport);
			}
			ICollection<Restriction> restrictions = license.Restrictions;
			if (restrictions.Count > 0)
			{
				List<kubsflpv> restrictionList = new List<kubsflpv>();
				foreach (Torsavex.Licensing.Restriction item in restrictions)
				{
					kubsflpv restrictionReport = new kubsflpv();
					// The finally below makes fwlmrsoi run even when reading Id, Name, ExpireDate
					// or the accesses throws, before that exception reaches the catch in
					// CollectSessions.
					BeginListeners(item.Listeners);
					try
					{
						restrictionReport.xnquphlf(kubsflzz.faodgjsb("", 63003), item.Id);
						restrictionReport.xnquphlg(kubsflzz.faodgjsb("", 58908), item.Name);
						restrictionReport.xnquphlf(kubsflzz.faodgjsb("", 57373), (object)item.ExpireDate);
						if (options.CollectFeaturesAccess)
						{
							// Restrictions read the session's hotdlkum map, features hotdlkuk and
							// fields hotdlkul; each is filtered by the item's Name.
							CollectAccesses(restrictionReport, item.Name, session.hotdlkum);
						}
					}
					finally
					{
						EndListeners(item.Listeners);
					}
					restrictionList.Add(restrictionReport);
				}
				if (restrictionList.Count > 0)
				{
					report.xnquphlg(kubsflzz.faodgjsb("", 61268), restrictionList);
				}
			}
			ICollection<Torsavex.Licensing.Feature> features = license.Features;
			if (features != null && features.Count > 0)
			{
				List<kubsflpv> featureList = new List<kubsflpv>();
				foreach (Torsavex.Licensing.Feature item2 in features)
				{
					kubsflpv featureReport = new kubsflpv();
					BeginListeners(item2.Listeners);
					try
					{
						featureReport.xnquphlf(kubsflzz.faodgjsb("", 63003), item2.Id);
						featureReport.xnquphlg(kubsflzz.faodgjsb("", 58908), item2.Name);
						featureReport.xnquphlf(kubsflzz.faodgjsb("", 57373), (object)item2.ExpireDate);
						if (options.CollectFeaturesAccess)
						{
							CollectAccesses(featureReport, item2.Name, session.hotdlkuk);
						}
					}
					finally
					{
						EndListeners(item2.Listeners);
					}
					featureList.Add(featureReport);
				}
				if (featureList.Count > 0)
				{
					report.xnquphlg(kubsflzz.faodgjsb("", 59573), featureList);
				}
			}
			ICollection<Torsavex.Licensing.Field> fields = license.Fields;
			if (fields == null || fields.Count <= 0)
			{
				return;
			}
			List<kubsflps> fieldList = new List<kubsflps>();
			foreach (Torsavex.Licensing.Field item3 in fields)
			{
				kubsflpv fieldReport = new kubsflpv();
				BeginListeners(item3.Listeners);
				try
				{
					fieldReport.xnquphlf(kubsflzz.faodgjsb("", 63003), item3.Id);
					fieldReport.xnquphlg(kubsflzz.faodgjsb("", 58908), item3.Name);
					fieldReport.xnquphlg(kubsflzz.faodgjsb("", 63649), kubsflqn.ueopxmlj(item3.Value, 12));
					// Field accesses follow CollectFieldsAccess, not the CollectFeaturesAccess
					// flag used for restrictions and features.
					if (options.CollectFieldsAccess)
					{
						CollectAccesses(fieldReport, item3.Name, session.hotdlkul);
					}
				}
				finally
				{
					EndListeners(item3.Listeners);
				}
				fieldList.Add((kubsflps)fieldReport);
			}
			if (fieldList.Count > 0)
			{
				report.xnquphlg(kubsflzz.faodgjsb("", 57776), fieldList);
			}
		}

		/// <summary>
		/// Adds an entry for each access whose key's kntielwr equals name and, when CollectMembers
		/// lists anything, whose kntielws is in that list. For example, with CollectMembers {"A"},
		/// only keys matching name with kntielws "A" are written. When no key matches, nothing is
		/// added.
		/// </summary>
		private void CollectAccesses(kubsflpv report, string name, IDictionary<kubsflpg, kubsflpf> accesses)
		{
			kubsflpv entry = null;
			int count = accesses.Count;
			if (count == 0)
			{
				return;
			}
			List<string> members = new List<string>();
			// A null CollectMembers leaves the list empty, and the filter below then lets every
			// member through.
			if (options.CollectMembers != null)
			{
				members.AddRange(options.CollectMembers);
			}
			List<kubsflpv> entries = new List<kubsflpv>();
			foreach (KeyValuePair<kubsflpg, kubsflpf> item in accesses)
			{
				kubsflpg key = item.Key;
				if (!(key.kntielwr != name) && (members.Count == 0 || members.Contains(key.kntielws)))
				{
					kubsflpf value = item.Value;
					entry = new kubsflpv();
					WriteAccess(entry, value);
					entries.Add(entry);
				}
			}
			if (entries.Count > 0)
			{
				report.xnquphlg(kubsflzz.faodgjsb("", 57562), entries);
			}
		}

		/// <summary>
		/// Writes the five access properties into report, each under its own key.
		/// </summary>
		private void WriteAccess(kubsflpv report, kubsflpf access)
		{
			report.xnquphlg(kubsflzz.faodgjsb("", 60296), access.rshqopse);
			report.xnquphlg(kubsflzz.faodgjsb("", 57856), (object)access.rshqopsg);
			report.xnquphlf(kubsflzz.faodgjsb("", 59830), (object)access.rshqopsh);
			report.xnquphlf(kubsflzz.faodgjsb("", 61710), (object)access.rshqopsi);
			report.xnquphlg(kubsflzz.faodgjsb("", 59920), (object)access.rshqopsf);
		}

		/// <summary>
		/// Only listeners that are kubsflpj get fwlmrsoh; others are skipped. The enumerator is
		/// disposed even if a call throws.
		/// </summary>
		private void BeginListeners(IEnumerable<IObjectListener> listeners)
		{
			IEnumerator<IObjectListener> enumerator = listeners.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					IObjectListener current = enumerator.Current;
					IObjectListener objectListener = current;
					if (objectListener is kubsflpj)
					{
						((kubsflpj)objectListener).fwlmrsoh();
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

		/// <summary>
		/// Calls fwlmrsoi on each kubsflpj listener, walking the same sequence that BeginListeners
		/// walked.
		/// </summary>
		private void EndListeners(IEnumerable<IObjectListener> listeners)
		{
			IEnumerator<IObjectListener> enumerator = listeners.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					IObjectListener current = enumerator.Current;
					IObjectListener objectListener = current;
					if (objectListener is kubsflpj)
					{
						((kubsflpj)objectListener).fwlmrsoi();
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
	}
}
