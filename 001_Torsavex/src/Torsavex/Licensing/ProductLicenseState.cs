using System;
using System.Reflection;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Provides a means to validate the license status of the Licensing product.
    /// </summary>
    internal sealed class ProductLicenseState
    {

        /// <summary>
        /// The field is static readonly with no initializer, so only the static constructor can
        /// assign it, outside of reflection.
        /// </summary>
        private static readonly kqbemoij<UsageCounter> counters;

        private static string version;
        private static string buildDate;

        /// <summary>
        /// This runs once per AppDomain, before the first use of any static member. An exception
        /// thrown here surfaces as TypeInitializationException on every later access.
        /// </summary>
        static ProductLicenseState()
        {
            kqbemosj.uivysoxr(4090730, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(ProductLicenseState).TypeHandle), null, null);
        }

        /// <summary>
        ///     Gets the build date for the Licensing assembly.
        /// </summary>
        public static string BuildDate
        {
            get
            {
                return (string)kqbemosj.uivysoxr(3375888, null, null, null);
            }
        }

        /// <summary>
        ///     Gets the version for the Licensing assembly.
        /// </summary>
        public static string Version
        {
            get
            {
                return (string)kqbemosj.uivysoxr(3170233, null, null, null);
            }
        }

        /// <summary>
        ///     Gets an integer that represents the number of licenses currently active in the process.
        /// </summary>
        public static int ActiveLicenseCount
        {
            get
            {
                // Unboxing to int requires the callee to return a boxed int exactly; a boxed long
                // would throw InvalidCastException.
                return (int)kqbemosj.uivysoxr(3376548, null, null, null);
            }
        }

        /// <summary>
        ///     Gets the date that the license will expire.
        /// </summary>
        public static DateTime ExpirationDate
        {
            get
            {
                return (DateTime)kqbemosj.uivysoxr(3149361, null, null, null);
            }
        }

        /// <summary>
        ///     Determines if the time-based license has expired.
        /// </summary>
        /// <param name="messageTime">
        ///     A <see cref="Nullable{DateTime}" /> that contains the time retrieved from
        ///     the server.
        /// </param>
        public static bool IsExpired(DateTime? messageTime = null)
        {
            // When messageTime has no value, boxing it stores null in args[0], not a DateTime.
            var args = new object[] { messageTime };
            // The MethodBase passed is IsExpired's own, resolved against ProductLicenseState.
            return (bool)kqbemosj.uivysoxr(4088124, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(ProductLicenseState).TypeHandle), null, args);
        }

        private static string ReadInfo()
        {
            return (string)kqbemosj.uivysoxr(4088615, null, null, null);
        }

        private static string GetErrorDetails()
        {
            return (string)kqbemosj.uivysoxr(4089074, null, null, null);
        }

        /// <summary>
        /// A mutable struct. A copy read out of a collection can be changed without affecting the
        /// stored value, so write it back after changing Timestamp or Count. The readonly getters
        /// avoid defensive copies on readonly references.
        /// </summary>
        internal struct UsageCounter
        {
            private long timestamp;
            private int count;
            public long Timestamp { readonly get => timestamp; set => timestamp = value; }
            public int Count { readonly get => count; set => count = value; }
        }
    }
}
