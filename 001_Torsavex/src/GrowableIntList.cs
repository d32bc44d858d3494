/// <summary>
/// Stores ints in an append-only array that starts at 16 slots and doubles when full. Add reports
/// each value's position, and ToArray copies out just the filled part.
/// </summary>
internal sealed class GrowableIntList {
    private int[] items;
    private int count;
    public int Count {
        get {
            return count;
        }
    }
    [System.Runtime.CompilerServices.IndexerName("Item")]
    public int this[int index] {
        get {
            return items[index];
        }
    }
    public GrowableIntList() {
        items = new int[16];
    }
    public int Add(int value) {
        // At 16 items the 17th Add copies all into a new 32-slot array.
        if (count == items.Length) {
            int[] a = new int[count * 2];
            System.Array.Copy(items, 0, a, 0, count);
            items = a;
        }
        items[count] = value;
        // Returns the slot the value went into, then counts it.
        return count++;
    }
    public int[] ToArray() {
        int[] a = new int[count];
        System.Array.Copy(items, 0, a, 0, count);
        return a;
    }
}
