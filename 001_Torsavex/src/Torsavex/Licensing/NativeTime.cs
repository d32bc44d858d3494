using System;
using System.Runtime.InteropServices;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Structure for native time_t
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct NativeTime
    {
        #region Public fields
        /// <summary>
        /// The two 64-bit fields, in this order, match the native timespec layout on 64-bit Unix.
        /// Sequential layout keeps them in that order for marshaling.
        /// </summary>
        public long Seconds;
        public long Nanoseconds;
        #endregion

        #region Public implicit conversion from DateTimeOffset

        /// <summary>
        /// Implicit conversion operator from DateTimeOffset.
        /// </summary>
        /// <param name="dateTime">
        /// The time in DateTimeOffset.
        /// </param>
        public static implicit operator NativeTime(DateTimeOffset dateTime)
        {
            // The conversion is static, so no instance is passed, and the DateTimeOffset goes in
            // as the only argument.
            return (NativeTime)CodeVirtualizer.Execute(3315077, null, null, new object[] { dateTime });
        }

        #endregion
    }
}
