/*
 * Holds reporting state: a settable license, a write-only exception, and three separate
 * MetricsInfo dictionaries keyed by Metric. The dictionaries are created once in the constructor
 * and are exposed directly for callers to change.
 */
using System;
using System.Collections.Generic;

namespace Torsavex.Licensing
{
	internal sealed class TorsavexReportingImpl
	{
		private ILicense license;
		private Exception exception;
		/// <summary>
		/// Metric keys compare route and verb, so each pair has at most one entry in each
		/// dictionary.
		/// </summary>
		private readonly Dictionary<Metric, MetricsInfo> metrics;
		private readonly Dictionary<Metric, MetricsInfo> loose;
		private readonly Dictionary<Metric, MetricsInfo> goaders;

		public ILicense License {
			get { return license; }
			set { license = value; }
		}

		public Exception Exception {
			set { exception = value; }
		}

		public Dictionary<Metric, MetricsInfo> GetM { get { return metrics; } }
		public Dictionary<Metric, MetricsInfo> GetL { get { return loose; } }
		public Dictionary<Metric, MetricsInfo> GetG { get { return goaders; } }

		public TorsavexReportingImpl()
		{
			metrics = new Dictionary<Metric, MetricsInfo>();
			loose = new Dictionary<Metric, MetricsInfo>();
			goaders = new Dictionary<Metric, MetricsInfo>();
		}
	}
}
