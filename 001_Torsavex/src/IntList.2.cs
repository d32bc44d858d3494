/// <summary>
/// Append-only growable int list whose values live in an array that starts at 16 slots and doubles
/// when full.
/// </summary>
internal sealed class IntList
{
    private int[] items;
    private int count;
    public int Count { get { return count; } }
    [System.Runtime.CompilerServices.IndexerName("Item")]
    public int this[int index] { get { return items[index]; } }

    public IntList()
    {
        this.items = new int[16];
    }

    public int Add(int value)
    {
        if (this.count == this.items.Length)
        {
            // Capacity goes 16, 32, 64 and so on; count equals capacity here, so it is never zero.
            var grown = new int[this.count * 2];
            System.Array.Copy(this.items, 0, grown, 0, this.count);
            this.items = grown;
        }
        this.items[this.count] = value;
        // Returns the index just written, so the first Add returns 0.
        return this.count++;
    }

    public int[] ToArray()
    {
        var result = new int[this.count];
        System.Array.Copy(this.items, 0, result, 0, this.count);
        return result;
    }
}
