/// <summary>
/// Seconds-plus-nanoseconds value whose implicit conversion from DateTimeOffset hands the boxed
/// input to vyxtnhgc.jomalnti and unboxes the result.
/// </summary>
internal struct PosixTimespec
{
	public long Seconds;
	public long Nanoseconds;

	public static implicit operator PosixTimespec(System.DateTimeOffset dateTime)
	{
		object[] array = new object[1] { dateTime };
		object[] ua = array;
		object source = vyxtnhgc.jomalnti(5486654, null, null, ua);
		return (PosixTimespec)source;
	}
}
