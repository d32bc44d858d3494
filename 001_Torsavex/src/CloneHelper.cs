/*
 * Copies a value of any type by boxing it into CloneObject, which hands it to vyxtnhgc.jomalnti,
 * then casting the result back to T.
 */
using System;
internal static class CloneHelper
{
	public static T Clone<T>(T value)
	{
		// For a non-nullable value type this test is always false, so only null references and
		// empty Nullable values are rejected.
		if (value == null)
		{
			throw new ArgumentNullException(vyxtnhfr.jomalnsk(41197));
		}
		return (T)CloneHelper.CloneObject(value);
	}
	private static object CloneObject(object value)
	{
		object[] array = new object[]
		{
			value
		};
		return vyxtnhgc.jomalnti(5762306, null, null, array);
	}
}
