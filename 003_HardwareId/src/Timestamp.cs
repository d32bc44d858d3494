/*
 * Stores a point in time as seconds since the Unix epoch plus nanoseconds and converts it to a UTC
 * DateTime. Equality, hashing and ordering compare seconds first and nanoseconds second. The ==
 * and != operators route through Equals, so null handling matches across all of them.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class Timestamp : IComparable<Timestamp>
{
	private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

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
		return Equals(other as Timestamp);
	}

	public bool Equals(Timestamp other)
	{
		// Casting to object keeps the overloaded == from being called here and recursing back into
		// Equals.
		if ((object)other == null)
		{
			return false;
		}
		if ((object)other == (object)this)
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
		// XORs in only the nonzero parts, so the epoch itself hashes to 1.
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
	/// Nanos must lie in 0..999999999, because negative offsets are carried by seconds, and seconds
	/// must fall between -62135596800 and 253402300799 inclusive.
	/// </summary>
	private static bool IsNormalized(long seconds, int nanos)
	{
		if (nanos < 0 || nanos > 999999999)
		{
			return false;
		}
		if (seconds < -62135596800L)
		{
			return false;
		}
		return seconds <= 253402300799L;
	}

	public DateTime ToDateTime()
	{
		if (!IsNormalized(Seconds, Nanos))
		{
			throw new InvalidOperationException(xcjfowkc.mpsvpjxl("", 62786));
		}
		// Adds whole seconds to the UTC epoch, then adds nanos truncated to 100 ns ticks, so
		// Seconds 60 with Nanos 1500 lands one minute after the epoch plus 15 ticks.
		return UnixEpoch.AddSeconds(Seconds).AddTicks(Nanos / 100);
	}

	public int CompareTo(Timestamp other)
	{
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

	/// <summary>
	/// Two nulls are equal, one null is unequal, and otherwise the comparison falls through to
	/// field-wise Equals.
	/// </summary>
	public static bool operator ==(Timestamp a, Timestamp b)
	{
		if ((object)a == (object)b)
		{
			return true;
		}
		if ((object)a == null)
		{
			return (object)b == null;
		}
		return a.Equals(b);
	}

	public static bool operator !=(Timestamp a, Timestamp b)
	{
		return !(a == b);
	}
}
