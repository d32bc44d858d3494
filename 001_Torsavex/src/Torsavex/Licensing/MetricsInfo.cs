/*
 * Times one route and verb by counting calls to Mark. The first call records the start timestamp,
 * and each later call overwrites the completion time, so Elapsed runs from the first mark to the
 * latest one.
 */
using System;

namespace Torsavex.Licensing
{
	internal sealed class MetricsInfo
	{
		private DateTime timestamp;
		private DateTime? completed;
		private string route;
		private string verb;
		private int attempts;

		public string Route {
			set { route = value; }
		}

		public string Verb {
			get { return verb; }
			set { verb = value; }
		}

		/// <summary>
		/// Setting this to zero makes the next Mark restart the timestamp instead of completing.
		/// </summary>
		public int Attempts {
			get { return attempts; }
			set { attempts = value; }
		}

		public DateTime Timestamp {
			get { return timestamp; }
		}

		public DateTime? Completed {
			get { return completed; }
		}

		public TimeSpan? Elapsed {
			get {
				// This is null until Mark has run at least twice. For example, marks taken 2 s
				// apart give 00:00:02.
				return completed.HasValue ? (TimeSpan?)(completed.Value - timestamp) : null;
			}
		}

		public MetricsInfo(string route, string verb)
		{
			if (route == null) {
				throw new ArgumentNullException(nameof(route));
			}
			if (verb == null) {
				throw new ArgumentNullException(nameof(verb));
			}
			this.route = route;
			this.verb = verb;
		}

		public void Mark()
		{
			if (attempts == 0) {
				timestamp = DateTime.UtcNow;
			}
			else {
				completed = DateTime.UtcNow;
			}
			attempts++;
		}
	}
}
