/*
 * Holds a date as two tick counts, and converts implicitly from DateTimeOffset by passing the
 * value to VirtualMachine.Invoke and unboxing the result.
 */
using System;

namespace Torsavex.Licensing
{
	internal struct DateTimeValue
	{
		public static implicit operator DateTimeValue(DateTimeOffset dateTime)
		{
			object[] array = new object[] { dateTime };
			return (DateTimeValue)VirtualMachine.Invoke(4667672, null, null, array);
		}

		public long Ticks;

		public long OffsetTicks;
	}
}
