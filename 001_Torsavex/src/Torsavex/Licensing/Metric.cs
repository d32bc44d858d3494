/*
 * Pairs a route with a verb as a dictionary key. Both must be non-null, equality compares both
 * strings ordinally, and the hash XORs the two hashes from Zap.
 */
using System;

namespace Torsavex.Licensing
{
	internal struct Metric : IEquatable<Metric>
	{
		public readonly string Route;
		public readonly string Verb;

		public Metric(string route, string verb)
		{
			if (route == null) {
				throw new ArgumentNullException(nameof(route));
			}
			if (verb == null) {
				throw new ArgumentNullException(nameof(verb));
			}
			Route = route;
			Verb = verb;
		}

		public bool Equals(Metric other)
		{
			return string.Equals(Route, other.Route) && string.Equals(Verb, other.Verb);
		}

		public override int GetHashCode()
		{
			// The XOR ignores order, so a route and verb that are swapped hash the same, but
			// Equals still tells them apart.
			return Zap.GetHash(Route) ^ Zap.GetHash(Verb);
		}
	}
}
