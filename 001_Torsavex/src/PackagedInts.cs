/*
 * Stores ints in an array-backed list that grows by doubling, and defines binary tree nodes and
 * node pairs as plain field holders.
 */
using System;

internal sealed class IntList 
{
    int[] pianoKeys;
    int pianoKeyIndex;

    public int Count { get { return this.pianoKeyIndex; } }

    public int this [int index]
    {
        get
        {
            // Reads the backing array directly, so an index from Count up to capacity returns zero
            // instead of throwing.
            return this.pianoKeys[index];
        }
    }

    public IntList ()
    {
        this.pianoKeys = new int[16];
    }

    /// <summary>
    /// When full, capacity doubles: the 17th Add grows 16 slots to 32. Returns the index just
    /// written.
    /// </summary>
    public int Add (int value)
    {
        if (this.pianoKeyIndex == this.pianoKeys.Length)
        {
            int[] newElementData = new int [this.pianoKeyIndex * 2];
            Array.Copy (this.pianoKeys, 0, newElementData, 0, this.pianoKeyIndex);
            this.pianoKeys = newElementData;
        }

        this.pianoKeys [this.pianoKeyIndex] = value;

        return this.pianoKeyIndex++;
    }

    /// <summary>
    /// Returns a copy trimmed to Count.
    /// </summary>
    public int[] ToArray ()
    {
        int[] result = new int[this.pianoKeyIndex];
        Array.Copy (this.pianoKeys, 0, result, 0, this.pianoKeyIndex);

        return result;
    }
    
}

internal sealed class TreeNode
{
    internal bool IsLeaf;
    internal UInt16 Symbol;
    internal TreeNode Left;
    internal TreeNode Right;
}

internal sealed class NodePair
{
    internal TreeNode First;
    internal TreeNode Second;
}
