/*
 * Stores a signed span as whole seconds plus nanoseconds and converts it to and from TimeSpan.
 * Equality, hashing and ordering look at seconds first and nanoseconds second. Conversion to
 * TimeSpan accepts only values that pass the range and sign check.
 */
using System;

internal sealed class Duration : IComparable<Duration>
{
	private long seconds;

	private int nanos;

	public long Seconds
	{
		get
		{
			return seconds;
		}
		set
		{
			seconds = value;
		}
	}

	public int Nanos
	{
		get
		{
			return nanos;
		}
		set
		{
			nanos = value;
		}
	}

	public override bool Equals(object other)
	{
		return Equals(other as Duration);
	}

	public bool Equals(Duration other)
	{
		if (other == null)
		{
			return false;
		}
		// Duration has no == overload, so this is a reference check.
		if (other == this)
		{
			return true;
		}
		if (Seconds != other.Seconds)
		{
			return false;
		}
		if (Nanos != other.Nanos)
		{
			return false;
		}
		return true;
	}

	public override int GetHashCode()
	{
		// XORs in only the nonzero parts, so a zero duration hashes to 1.
		int num = 1;
		if (Seconds != 0L)
		{
			num ^= Seconds.GetHashCode();
		}
		if (Nanos != 0)
		{
			num ^= Nanos.GetHashCode();
		}
		return num;
	}

	/// <summary>
	/// Seconds must lie within ±315576000000 and nanos within ±999999999, and the two may not have
	/// opposite signs; zero in either part passes, while 1 s with -5 ns fails because 1*-1 is -1.
	/// </summary>
	internal static bool IsNormalized(long seconds, int nanos)
	{
		if (seconds < -315576000000L || seconds > 315576000000L)
		{
			return false;
		}
		if (nanos < -999999999 || nanos > 999999999)
		{
			return false;
		}
		return Math.Sign(seconds) * Math.Sign(nanos) != -1;
	}

	public TimeSpan ToTimeSpan()
	{
		if (!IsNormalized(Seconds, Nanos))
		{
			throw new InvalidOperationException(xcjfowkc.mpsvpjxl("", 62566));
		}
		// Nanos are truncated toward zero into 100 ns ticks, so 1 s 250 ns gives 10000002 ticks;
		// checked arithmetic raises OverflowException instead of wrapping.
		return TimeSpan.FromTicks(checked(Seconds * 10000000 + Nanos / 100));
	}

	public static Duration FromTimeSpan(TimeSpan timeSpan)
	{
		long ticks = timeSpan.Ticks;
		// Integer division truncates toward zero, so -15000000 ticks becomes -1 s and -500000000
		// ns, both negative as IsNormalized requires.
		long num = ticks / 10000000;
		int num2 = checked((int)(ticks % 10000000) * 100);
		Duration obj = new Duration
		{
			Seconds = num,
			Nanos = num2
		};
		return obj;
	}

	public int CompareTo(Duration other)
	{
		// A null comparand orders before any instance.
		if (other == null)
		{
			return 1;
		}
		if (Seconds < other.Seconds)
		{
			return -1;
		}
		if (Seconds > other.Seconds)
		{
			return 1;
		}
		if (Nanos < other.Nanos)
		{
			return -1;
		}
		if (Nanos > other.Nanos)
		{
			return 1;
		}
		return 0;
	}
}
