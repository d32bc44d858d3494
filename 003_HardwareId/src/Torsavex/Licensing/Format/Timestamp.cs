/*
 * Holds a point in time as seconds since the Unix epoch plus a non-negative nanosecond part, and
 * converts it to a UTC DateTime. ToDateTime validates the pair first and throws
 * InvalidOperationException when it is out of range. Equality, the == and != operators, hashing
 * and ordering all work on Seconds and then Nanos.
 */
using System;

namespace Torsavex.Licensing.Format {
    internal sealed class Timestamp : IComparable<Timestamp> {
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public long Seconds { get; set; }
        public int  Nanos   { get; set; }

        public override bool Equals(object obj) => Equals(obj as Timestamp);

        /// <summary>
        /// ReferenceEquals is used rather than ==, because the overloaded == calls Equals and would
        /// recurse on a null argument.
        /// </summary>
        public bool Equals(Timestamp other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }

            if (ReferenceEquals(other, this)) {
                return true;
            }

            if (Seconds != other.Seconds) {
                return false;
            }

            if (Nanos != other.Nanos) {
                return false;
            }

            return true;
        }

        public override int GetHashCode() {
            var hash = 1;
            if (Seconds != 0L) {
                hash ^= Seconds.GetHashCode();
            }

            if (Nanos != 0) {
                hash ^= Nanos.GetHashCode();
            }

            return hash;
        }

        /// <summary>
        /// Nanos may not be negative, so a time half a second before the epoch is Seconds -1 with
        /// Nanos 500000000.
        /// </summary>
        private static bool IsNormalized(long seconds, int nanos) {
            if (nanos < 0 || nanos > 999999999) {
                return false;
            }

            if (seconds < -62135596800L) {
                return false;
            }

            return seconds <= 253402300799L;
        }

        public DateTime ToDateTime() {
            if (!IsNormalized(Seconds, Nanos)) {
                throw new InvalidOperationException("");
            }

            // Nanos/100 drops any remainder below one tick; Seconds 86400 with Nanos 250 gives one
            // day past the epoch plus 2 ticks.
            return UnixEpoch.AddSeconds(Seconds).AddTicks(Nanos / 100);
        }

        public int CompareTo(Timestamp other) {
            if (other == null) {
                return 1;
            }

            if (Seconds < other.Seconds) {
                return -1;
            }

            if (Seconds > other.Seconds) {
                return 1;
            }

            if (Nanos < other.Nanos) {
                return -1;
            }

            if (Nanos > other.Nanos) {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Two nulls are equal and a single null side is unequal; otherwise Equals compares the
        /// fields.
        /// </summary>
        public static bool operator ==(Timestamp a, Timestamp b) {
            if (ReferenceEquals(a, b)) {
                return true;
            }

            if (ReferenceEquals(a, null)) {
                return ReferenceEquals(b, null);
            }

            return a.Equals(b);
        }

        public static bool operator !=(Timestamp a, Timestamp b) => !(a == b);
    }
}
