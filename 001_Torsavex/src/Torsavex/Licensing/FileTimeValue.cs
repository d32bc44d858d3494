/*
 * Converts a DateTimeOffset into a 64-bit FILETIME count held in Value.
 */
#pragma warning disable
using System;
using System.Runtime.InteropServices.ComTypes;
using Torsavex.Licensing.WindowsNative;
using static Torsavex.Licensing.WindowsNative.Kernel32;

namespace Torsavex.Licensing
{
    internal struct FileTimeValue
    {
        public Int64 Value;
        public Int64 Extra;

        public static implicit operator FileTimeValue(DateTimeOffset dateTime)
        {
            var fileTime = DateTimeOffsetToFileTime(dateTime);

            // Both halves are cast through uint, so a low word with its top bit set is not
            // sign-extended into the high half; Extra stays zero.
            return new FileTimeValue
            {
                Value = ((long)(uint)fileTime.dwHighDateTime << 32) | (uint)fileTime.dwLowDateTime
            };
        }
    }
}
