/*
 * Growable int list: an array starting at 16 slots doubles when full, and ToArray copies out only
 * the first count elements.
 */
using System;

internal sealed class IntList
{
    private int[] data;
    private int count;

    public int Count
    {
        get {
            return count;
        }
    }

    [System.Runtime.CompilerServices.IndexerName("IntParameter32Value")]
    public int this[int index]
    {
        get {
            return data[index];
        }
    }

    public IntList() {
        data = new int[16];
    }

    public int Add(int val) {
        if (count == data.Length)
        {
             int[] tmp = new int[count * 2];
             Array.Copy(data, 0, tmp, 0, count);
             data = tmp;
        }

        data[count] = val;
        // Returns the slot just written, then increments; the first Add yields 0.
        return count++;
    }

    public int[] ToArray() {
        int[] tmp = new int[count];
        Array.Copy(data, 0, tmp, 0, count);
        return tmp;
    }
}
