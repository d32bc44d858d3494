/// <summary>
/// A tpiafosi subclass holding a byte array and a read index; both NextBytes overloads forward to
/// tpiafpag.dxjhsevk with this instance. The private constructor leaves Create as the only way to
/// obtain one.
/// </summary>
internal sealed class FixedRandom : tpiafosi
{
    private byte[] data;
    private int index;

    private FixedRandom(byte[] values)
    {
        data = values;
    }

    public static FixedRandom Create(params byte[][] values)
    {
        // Placed in an initializer, the jagged array becomes one element instead of being spread
        // across the array.
        object[] args = new object[]
        {
            values
        };
        return (FixedRandom)tpiafpag.dxjhsevk(6457744, null, null, args);
    }

    public override void NextBytes(byte[] bytes)
    {
        object[] args = new object[]
        {
            bytes
        };
        tpiafpag.dxjhsevk(6457511, null, this, args);
    }

    public override void NextBytes(byte[] bytes, int offset, int count)
    {
        object[] args = new object[]
        {
            bytes,
            offset,
            count
        };
        tpiafpag.dxjhsevk(6458188, null, this, args);
    }
}
