/// <summary>
/// Pairs a text value with an AddressEntry and a name, offering a write-only Text, a read-write
/// Entry and a static Parse. Each accessor boxes its value, passes it with the instance to
/// vyxtnhgc.jomalnti and casts the result back.
/// </summary>
internal sealed class AddressRecord
{
	private string text;
	private AddressEntry entry;
	private string name;
	public string Text
	{
		set
		{
			object[] array = new object[]
			{
				value
			};
			vyxtnhgc.jomalnti(5679253, null, this, array);
		}
	}
	public AddressEntry Entry
	{
		get
		{
			return (AddressEntry)vyxtnhgc.jomalnti(5680760, null, this, null);
		}
		set
		{
			object[] array = new object[]
			{
				value
			};
			vyxtnhgc.jomalnti(5766954, null, this, array);
		}
	}
	public static AddressRecord Parse(string text)
	{
		object[] array = new object[]
		{
			text
		};
		return (AddressRecord)vyxtnhgc.jomalnti(5766494, null, null, array);
	}
	internal AddressRecord()
	{
	}
}
