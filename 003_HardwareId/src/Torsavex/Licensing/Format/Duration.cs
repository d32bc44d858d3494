/*
 * Holds a span of time as whole seconds plus nanoseconds and converts it to and from TimeSpan.
 * ToTimeSpan first checks the pair with IsNormalized and throws InvalidOperationException when the
 * range or sign rule fails. Equality and ordering compare Seconds first and Nanos second, and
 * CompareTo puts any instance after null.
 */
using System;

namespace Torsavex.Licensing.Format {
    internal sealed class Duration : IComparable<Duration> {
        public long Seconds { get; set; }
        public int  Nanos   { get; set; }

        public override bool Equals(object obj) => Equals(obj as Duration);

        public bool Equals(Duration other) {
            if (other == null) {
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
        /// Both parts must lie within their bounds and must not have opposite signs; a zero on
        /// either side passes, so (1, -5) fails because 1 * -1 is -1.
        /// </summary>
        internal static bool IsNormalized(long seconds, int nanos) {
            if (seconds < -315576000000L || seconds > 315576000000L) {
                return false;
            }

            if (nanos < -999999999 || nanos > 999999999) {
                return false;
            }

            return Math.Sign(seconds) * Math.Sign(nanos) != -1;
        }

        public TimeSpan ToTimeSpan() {
            if (!IsNormalized(Seconds, Nanos)) {
                throw new InvalidOperationException("");
            }

            // Nanos/100 truncates toward zero, and checked makes an overflowing tick count throw;
            // Seconds 2 with Nanos 550 gives 20000005 ticks.
            return TimeSpan.FromTicks(checked(Seconds * 10000000L + Nanos / 100));
        }

        public static Duration FromTimeSpan(TimeSpan timeSpan) {
            var ticks   = timeSpan.Ticks;
            // Division and remainder both truncate toward zero, so -15000001 ticks give Seconds -1
            // and Nanos -500000100, keeping both signs alike as IsNormalized requires.
            var seconds = ticks / 10000000L;
            var nanos   = checked((int)(ticks % 10000000L) * 100);
            return new Duration { Seconds = seconds, Nanos = nanos };
        }

        public int CompareTo(Duration other) {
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
    }
}
