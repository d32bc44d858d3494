/*
 * Holds an address-like value as four strings and two flags, with a read-only Text view and a
 * static Parse factory. Every property accessor, Parse and ToString box their arguments into an
 * object array and pass them, with an integer and the instance (null for the static Parse), to
 * vyxtnhgc.jomalnti, then cast the result. Only the public constructors touch the fields directly,
 * and both require a non-null first value.
 */
using System;
internal sealed class AddressEntry
{
	private string first;
	private string second;
	private string third;
	private string fourth;
	private string fifth;
	private bool firstFlag;
	private bool secondFlag;
	public string First
	{
		get
		{
			return (string)vyxtnhgc.jomalnti(5610509, null, this, null);
		}
		set
		{
			object[] array = new object[]
			{
				value
			};
			vyxtnhgc.jomalnti(5665873, null, this, array);
		}
	}
	public string Second
	{
		get
		{
			return (string)vyxtnhgc.jomalnti(5668689, null, this, null);
		}
		set
		{
			object[] array = new object[]
			{
				value
			};
			vyxtnhgc.jomalnti(5668406, null, this, array);
		}
	}
	public string Third
	{
		get
		{
			return (string)vyxtnhgc.jomalnti(5668101, null, this, null);
		}
		set
		{
			object[] array = new object[]
			{
				value
			};
			vyxtnhgc.jomalnti(5668065, null, this, array);
		}
	}
	public string Fourth
	{
		get
		{
			return (string)vyxtnhgc.jomalnti(5661647, null, this, null);
		}
		set
		{
			object[] array = new object[]
			{
				value
			};
			vyxtnhgc.jomalnti(5661357, null, this, array);
		}
	}
	/// <summary>
	/// FirstFlag and SecondFlag have setters only; each bool is boxed into the argument array
	/// before the call.
	/// </summary>
	public bool FirstFlag
	{
		set
		{
			object[] array = new object[]
			{
				value
			};
			vyxtnhgc.jomalnti(5661058, null, this, array);
		}
	}
	public bool SecondFlag
	{
		set
		{
			object[] array = new object[]
			{
				value
			};
			vyxtnhgc.jomalnti(5661031, null, this, array);
		}
	}
	public string Text
	{
		get
		{
			return (string)vyxtnhgc.jomalnti(5662108, null, this, null);
		}
	}
	/// <summary>
	/// Parse is static, so no instance goes to the call; casting the returned object to
	/// AddressEntry throws InvalidCastException if it is of another type.
	/// </summary>
	public static AddressEntry Parse(string text)
	{
		object[] array = new object[]
		{
			text
		};
		return (AddressEntry)vyxtnhgc.jomalnti(5663049, null, null, array);
	}
	/// <summary>
	/// Leaves every field at its default (null strings, false flags), unlike the public
	/// constructors, which guarantee first is set.
	/// </summary>
	internal AddressEntry()
	{
	}
	public AddressEntry(string first)
	{
		if (first == null)
		{
			throw new ArgumentNullException(vyxtnhfr.jomalnsk(41113));
		}
		this.first = first;
	}
	/// <summary>
	/// Only first is checked: third may be null, and second, fourth, fifth and both flags keep
	/// their defaults.
	/// </summary>
	public AddressEntry(string first, string third)
	{
		if (first == null)
		{
			throw new ArgumentNullException(vyxtnhfr.jomalnsk(41127));
		}
		this.first = first;
		this.third = third;
	}
	public override string ToString()
	{
		return (string)vyxtnhgc.jomalnti(5629462, null, this, null);
	}
}
