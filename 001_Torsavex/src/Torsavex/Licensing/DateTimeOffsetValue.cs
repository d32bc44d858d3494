/*
 * Stores a DateTimeOffset as two raw tick counts, the UTC instant and the offset from UTC, filled
 * in by an implicit conversion.
 */
using System;

namespace Torsavex.Licensing
{
    internal struct DateTimeOffsetValue
    {
        public long Ticks;
        public long Offset;

        public static implicit operator DateTimeOffsetValue(DateTimeOffset dateTime)
        {
            return new DateTimeOffsetValue
            {
                Ticks = dateTime.UtcTicks,
                Offset = dateTime.Offset.Ticks
            };
        }
    }
}
