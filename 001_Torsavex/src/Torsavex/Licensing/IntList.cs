/*
 * Collects integers in a growable array and returns them as an exact-length copy.
 */
namespace Torsavex.Licensing
{
    /// <summary>
    /// Auto-growing list of integers.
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
            // Starting at capacity 16 means the capacity is never zero, so doubling in Add always
            // makes room.
            items = new int[16];
        }

        public int Add(int value)
        {
            if (count == items.Length)
            {
                // When full, the capacity doubles and the existing items are copied across. Add
                // returns the index where the value was stored.
                int[] grown = new int[count * 2];
                System.Array.Copy(items, 0, grown, 0, count);
                items = grown;
            }
            items[count] = value;
            return count++;
        }

        public int[] ToArray()
        {
            int[] array = new int[count];
            System.Array.Copy(items, 0, array, 0, count);
            return array;
        }
    }
}
