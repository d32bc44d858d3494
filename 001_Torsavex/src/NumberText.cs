/// <summary>
/// Converts int and ulong values to and from text in an alphabet the caller supplies, with each
/// overload forwarding to tpiafpag.dxjhsevk without an instance.
/// </summary>
internal static class NumberText
{
    public static string Format(int value, string alphabet)
    {
        object[] args = new object[]
        {
            value,
            alphabet
        };
        return (string)tpiafpag.dxjhsevk(6544843, null, null, args);
    }

    public static string Format(ulong value, string alphabet)
    {
        object[] args = new object[]
        {
            value,
            alphabet
        };
        return (string)tpiafpag.dxjhsevk(6544388, null, null, args);
    }

    public static bool TryParse(string text, string alphabet, out int value)
    {
        // An out parameter must be assigned before it is read into the array, so it starts at
        // zero; the parsed value comes back through the third array slot.
        value = 0;
        object[] array = new object[]
        {
            text,
            alphabet,
            value
        };
        bool result = (bool)tpiafpag.dxjhsevk(6545149, null, null, array);
        // If that slot is null this throws NullReferenceException, and if it holds another type it
        // throws InvalidCastException.
        value = (int)array[2];
        return result;
    }

    public static bool TryParse(string text, string alphabet, out ulong value)
    {
        value = 0UL;
        object[] array = new object[]
        {
            text,
            alphabet,
            value
        };
        bool result = (bool)tpiafpag.dxjhsevk(6543504, null, null, array);
        value = (ulong)array[2];
        return result;
    }
}
