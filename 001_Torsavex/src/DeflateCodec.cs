/*
 * Supplies the DEFLATE (RFC 1951) tables and Huffman machinery: base values and extra-bit counts
 * for length and distance codes, the fixed literal/length and distance codes, and bit trees built
 * from them. Throughout, an IndexPair's FirstIndex holds a symbol's code and SecondIndex its bit
 * length. BuildNodes or the static constructor fill the lengths, AssignCanonicalCodes derives the
 * codes, and BuildTree turns them into a tree that is walked one bit at a time. The encoding
 * helpers split lengths and distances into code plus extra bits, run-length encode code-length
 * arrays, and compute length-limited code lengths by package-merge.
 */
using System;

internal sealed class DeflateCodec
{
    /// <summary>
    /// One entry per literal/length symbol 0..287 under the fixed code, with code and bit length
    /// set explicitly in the static constructor.
    /// </summary>
    internal static IndexPair[] FixedLiteralNodes;
    internal static IndexPair[] FixedDistanceNodes;
    /// <summary>
    /// Built last in the static constructor, so it needs both fixed node tables to be filled first.
    /// </summary>
    internal static NodePair FixedTrees;
    /// <summary>
    /// Order in which the code-length alphabet's own lengths are listed in a dynamic block header.
    /// </summary>
    internal static readonly int[] CodeLengthOrder;
    /// <summary>
    /// Indexed by length symbol minus 257; 29 entries cover symbols 257..285, each giving the
    /// smallest match length for that symbol.
    /// </summary>
    internal static readonly int[] LengthBase;
    internal static readonly int[] LengthExtraBits;
    internal static readonly int[] DistanceBase;
    internal static readonly int[] DistanceExtraBits;

    static DeflateCodec()
    {
        FixedLiteralNodes = new IndexPair[288];
        FixedDistanceNodes = new IndexPair[32];

        CodeLengthOrder = new int[] { 16, 17, 18, 0, 8, 7, 9, 6, 10, 5, 11, 4, 12, 3, 13, 2, 14, 1, 15 };

        LengthBase = new int[]
        {
            3, 4, 5, 6, 7, 8, 9, 10, 11, 13, 15, 17, 19, 23, 27, 31,
            35, 43, 51, 59, 67, 83, 99, 115, 131, 163, 195, 227, 258
        };

        // Indices 0..7 stay 0, then every group of four adds a bit: 8..11 get 1, up to 24..27
        // getting 5; index 28 (length 258) is left at 0.
        LengthExtraBits = new int[29];
        int lengthExtra = 0;
        for (int i = 8; i < 28; i++)
        {
            if (i % 4 == 0)
            {
                lengthExtra++;
            }
            LengthExtraBits[i] = lengthExtra;
        }

        DistanceBase = new int[]
        {
            1, 2, 3, 4, 5, 7, 9, 13, 17, 25, 33, 49, 65, 97, 129, 193,
            257, 385, 513, 769, 1025, 1537, 2049, 3073, 4097, 6145,
            8193, 12289, 16385, 24577
        };

        // Indices 0..3 stay 0, then every pair adds a bit: 4..5 get 1, up to 28..29 getting 13.
        DistanceExtraBits = new int[30];
        int distanceExtra = 0;
        for (int i = 4; i < 30; i++)
        {
            if (i % 2 == 0)
            {
                distanceExtra++;
            }
            DistanceExtraBits[i] = distanceExtra;
        }

        // Fixed code from the standard: symbols 0..143 get 8-bit codes 48..191, 144..255 get 9-bit
        // codes 400..511, 256..279 get 7-bit codes 0..23, 280..287 get 8-bit codes 192..199, and
        // every distance symbol is its own 5-bit code.
        for (int i = 0; i <= 143; i++)
        {
            FixedLiteralNodes[i].FirstIndex = 48 + i;
            FixedLiteralNodes[i].SecondIndex = 8;
        }
        for (int i = 144; i <= 255; i++)
        {
            FixedLiteralNodes[i].FirstIndex = 400 + i - 144;
            FixedLiteralNodes[i].SecondIndex = 9;
        }
        for (int i = 256; i <= 279; i++)
        {
            FixedLiteralNodes[i].FirstIndex = i - 256;
            FixedLiteralNodes[i].SecondIndex = 7;
        }
        for (int i = 280; i <= 287; i++)
        {
            FixedLiteralNodes[i].FirstIndex = 192 + i - 280;
            FixedLiteralNodes[i].SecondIndex = 8;
        }
        for (int i = 0; i <= 31; i++)
        {
            FixedDistanceNodes[i].FirstIndex = i;
            FixedDistanceNodes[i].SecondIndex = 5;
        }

        FixedTrees = BuildTreePair(FixedLiteralNodes, FixedDistanceNodes);
    }

    /// <summary>
    /// Loops over a's length, so b must be at least as long as a.
    /// </summary>
    internal static int DotProduct(int[] a, int[] b)
    {
        int sum = 0;
        for (int i = 0; i < a.Length; i++)
        {
            sum += a[i] * b[i];
        }
        return sum;
    }

    /// <summary>
    /// Counts only Huffman code bits under the fixed code, not the extra bits; the arrays must be
    /// no longer than 288 and 32 entries.
    /// </summary>
    internal static int EncodedBitCount(int[] literalCounts, int[] distanceCounts)
    {
        int bits = 0;
        for (int i = 0; i < literalCounts.Length; i++)
        {
            bits += literalCounts[i] * FixedLiteralNodes[i].SecondIndex;
        }
        for (int i = 0; i < distanceCounts.Length; i++)
        {
            bits += distanceCounts[i] * FixedDistanceNodes[i].SecondIndex;
        }
        return bits;
    }

    internal static IndexPair[] BuildNodes(int[] lengths)
    {
        IndexPair[] nodes = new IndexPair[lengths.Length];
        for (int i = 0; i < lengths.Length; i++)
        {
            nodes[i].SecondIndex = lengths[i];
        }
        AssignCanonicalCodes(nodes);
        return nodes;
    }

    /// <summary>
    /// Standard canonical assignment; nodes must be non-empty since nodes[0] seeds the maximum.
    /// </summary>
    internal static void AssignCanonicalCodes(IndexPair[] nodes)
    {
        int maxLength = nodes[0].SecondIndex;
        for (int i = 1; i < nodes.Length; i++)
        {
            if (maxLength < nodes[i].SecondIndex)
            {
                maxLength = nodes[i].SecondIndex;
            }
        }

        int[] lengthCounts = new int[maxLength + 1];
        for (int i = 0; i < nodes.Length; i++)
        {
            lengthCounts[nodes[i].SecondIndex]++;
        }

        int[] nextCode = new int[maxLength + 1];
        int code = 0;
        // Clearing the count for length 0 keeps unused symbols from shifting the first codes.
        lengthCounts[0] = 0;
        for (int bits = 1; bits <= maxLength; bits++)
        {
            // Addition binds tighter than shift, so this is (code + count) << 1. For lengths
            // {2,1,3,3} the counts are 1,1,2, giving nextCode 0, 2 and 6 for lengths 1 to 3.
            code = code + lengthCounts[bits - 1] << 1;
            nextCode[bits] = code;
        }

        for (int i = 0; i < nodes.Length; i++)
        {
            int length = nodes[i].SecondIndex;
            if (length != 0)
            {
                // Within one length, codes rise with symbol index; in the example the symbols get
                // 10, 0, 110 and 111. Zero-length symbols keep their FirstIndex.
                nodes[i].FirstIndex = nextCode[length];
                nextCode[length]++;
            }
        }
    }

    internal static NodePair BuildTreePair(IndexPair[] literalNodes, IndexPair[] distanceNodes)
    {
        NodePair pair = new NodePair();
        pair.First = BuildTree(literalNodes);
        pair.Second = BuildTree(distanceNodes);
        return pair;
    }

    /// <summary>
    /// Only symbols with a nonzero length go into the tree, each tagged with its index as the
    /// symbol value.
    /// </summary>
    internal static TreeNode BuildTree(IndexPair[] nodes)
    {
        CodeEntry[] entries = new CodeEntry[nodes.Length];
        int count = 0;
        for (int i = 0; i < nodes.Length; i++)
        {
            if (nodes[i].SecondIndex > 0)
            {
                CodeEntry entry = default(CodeEntry);
                entry.Node = nodes[i];
                entry.Code = (ushort)i;
                entries[count++] = entry;
            }
        }
        return BuildSubtree(entries, count, 0, 0);
    }

    /// <summary>
    /// Recursively builds the node reached by the first depth bits equal to prefix. An entry whose
    /// length equals depth and whose code equals prefix ends here as a leaf; otherwise entries
    /// split on their next bit, 0 going left and 1 going right.
    /// </summary>
    private static TreeNode BuildSubtree(CodeEntry[] entries, int count, int prefix, int depth)
    {
        CodeEntry[] zeros = new CodeEntry[count];
        CodeEntry[] ones = new CodeEntry[count];
        TreeNode node = new TreeNode();
        node.IsLeaf = false;
        int onesCount = 0;
        int zerosCount = 0;

        for (int i = 0; i < count; i++)
        {
            CodeEntry entry = entries[i];
            if (entry.Node.SecondIndex == depth && entry.Node.FirstIndex == prefix)
            {
                node.IsLeaf = true;
                node.Symbol = entry.Code;
                continue;
            }

            // Subtraction binds tighter than shift, so bits are read most significant first. For
            // code 6 with length 3 at depth 1, the shift is 1, and 6 >> 1 = 3 has bit 1 set, so
            // the entry goes right.
            bool bitSet = ((entry.Node.FirstIndex >> entry.Node.SecondIndex - depth - 1) & 1) != 0;
            if (bitSet)
            {
                ones[onesCount++] = entry;
            }
            else
            {
                zeros[zerosCount++] = entry;
            }
        }

        if (node.IsLeaf)
        {
            return node;
        }
        if (zerosCount > 0)
        {
            node.Left = BuildSubtree(zeros, zerosCount, prefix << 1, depth + 1);
        }
        if (onesCount > 0)
        {
            node.Right = BuildSubtree(ones, onesCount, prefix << 1 | 1, depth + 1);
        }
        return node;
    }

    /// <summary>
    /// code must be a length symbol 257..285.
    /// </summary>
    internal static void GetLengthInfo(int code, out int baseLength, out int extraBits)
    {
        baseLength = LengthBase[code - 257];
        extraBits = LengthExtraBits[code - 257];
    }

    /// <summary>
    /// Finds the largest base not above length. For length 20, BinarySearch returns ~13 (where 23
    /// would sit), giving index 12 with base 19: code 269, extra 1, with 2 extra bits. Length must
    /// be 3..258.
    /// </summary>
    internal static void SplitLengthCode(int length, out int code, out int extra, out int extraBits)
    {
        int index = Array.BinarySearch<int>(LengthBase, length);
        if (index < 0)
        {
            index = ~index - 1;
        }
        code = index + 257;
        extra = length - LengthBase[index];
        extraBits = LengthExtraBits[index];
    }

    /// <summary>
    /// Same search over distances. For 100, index 13 has base 97: code 13, extra 3, with 5 extra
    /// bits. Distance must be 1..32768.
    /// </summary>
    internal static void SplitDistanceCode(int distance, out int code, out int extra, out int extraBits)
    {
        int index = Array.BinarySearch<int>(DistanceBase, distance);
        if (index < 0)
        {
            index = ~index - 1;
        }
        code = index;
        extra = distance - DistanceBase[index];
        extraBits = DistanceExtraBits[index];
    }

    internal static int[] LimitCodeLengths(int[] frequencies, int maxBits)
    {
        return TreeBuilder.BuildLimitedLengths(frequencies, maxBits);
    }

    internal static int[] LimitTo15Bits(int[] frequencies)
    {
        return TreeBuilder.BuildLimitedLengths(frequencies, 15);
    }

    /// <summary>
    /// Number of extra bits that follow the repeat symbols 16, 17 and 18 in a code-length sequence.
    /// </summary>
    internal static int RepeatCodeBitCount(int code)
    {
        switch (code)
        {
            case 16:
                return 2;
            case 17:
                return 3;
            case 18:
                return 7;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Output is flat: each repeat symbol 16, 17 or 18 is followed by its extra-bit value as a
    /// separate int. Zero runs are capped at 138: 1 or 2 zeros are written literally, 3..10 as 17,
    /// and 11..138 as 18. Twenty zeros give 18, 9.
    /// </summary>
    internal static int[] RunLengthEncode(int[] lengths, int offset, int count)
    {
        IntList result = new IntList();
        int i = 0;
        while (i < count)
        {
            if (lengths[offset + i] == 0)
            {
                int run = 0;
                do
                {
                    run++;
                }
                while (i + run < count && run < 138 && lengths[offset + i + run] == 0);

                if (run < 3)
                {
                    if (run >= 1)
                    {
                        result.Add(0);
                    }
                    if (run >= 2)
                    {
                        result.Add(0);
                    }
                }
                else if (run < 11)
                {
                    result.Add(17);
                    result.Add(run - 3);
                }
                else
                {
                    result.Add(18);
                    result.Add(run - 11);
                }
                i += run;
                continue;
            }

            // A nonzero length is written once, then 3 to 6 following copies collapse into 16 and
            // repeat-3. Five 5s give 5, 16, 1. Shorter runs are left for the next pass to write
            // literally.
            int value = lengths[offset + i++];
            result.Add(value);
            int repeat = 0;
            while (i + repeat < count && repeat < 6 && lengths[offset + i + repeat] == value)
            {
                repeat++;
            }
            if (repeat >= 3)
            {
                result.Add(16);
                result.Add(repeat - 3);
                i += repeat;
            }
        }
        return result.ToArray();
    }

    private sealed class TreeBuilder
    {
        /// <summary>
        /// Sorts frequencies ascending while carrying the original indices, and gives
        /// zero-frequency symbols length 0. A single used symbol gets length 1. Lengths computed in
        /// sorted order are then scattered back to the original positions.
        /// </summary>
        internal static int[] BuildLimitedLengths(int[] frequencies, int maxBits)
        {
            int[] indices = new int[frequencies.Length];
            for (int i = 0; i < indices.Length; i++)
            {
                indices[i] = i;
            }

            int[] sorted = new int[frequencies.Length];
            Array.Copy(frequencies, sorted, frequencies.Length);
            Array.Sort<int, int>(sorted, indices);

            int skipped = 0;
            while (skipped < sorted.Length && sorted[skipped] == 0)
            {
                skipped++;
            }

            int[] used = new int[sorted.Length - skipped];
            Array.Copy(sorted, skipped, used, 0, used.Length);

            int[] usedLengths;
            if (used.Length == 0)
            {
                usedLengths = new int[0];
            }
            else if (used.Length == 1)
            {
                usedLengths = new int[1];
                usedLengths[0] = 1;
            }
            else
            {
                usedLengths = PackageMerge(used, maxBits);
            }

            int[] result = new int[frequencies.Length];
            for (int i = 0; i < usedLengths.Length; i++)
            {
                result[indices[i + skipped]] = usedLengths[i];
            }
            return result;
        }

        /// <summary>
        /// Package-merge: each level merges sums of adjacent pairs from the level below with the
        /// original weights. The backward walk takes the first 2*(count-1) items at the top,
        /// counting a leaf hit for each item equal to the next weight. For weights {1,1,2} with
        /// maxBits 2, level 1 is [1,1,2,2] with one package, and level 0 adds a bit to the first
        /// two, giving lengths {2,2,1}. 2^maxBits must be at least count.
        /// </summary>
        private static int[] PackageMerge(int[] weights, int maxBits)
        {
            int count = weights.Length;
            int[][] levels = new int[maxBits][];
            levels[0] = weights;

            int[] packages = new int[weights.Length / 2];
            for (int i = 0; i < packages.Length; i++)
            {
                packages[i] = weights[i * 2] + weights[i * 2 + 1];
            }

            for (int level = 1; level < maxBits; level++)
            {
                int[] merged = MergeSorted(packages, weights);
                levels[level] = merged;
                packages = new int[merged.Length / 2];
                for (int i = 0; i < packages.Length; i++)
                {
                    packages[i] = merged[i * 2] + merged[i * 2 + 1];
                }
            }

            int[] lengths = new int[count];
            int active = count - 1;
            for (int level = maxBits - 1; level >= 0; level--)
            {
                int[] items = levels[level];
                int packageCount = 0;
                int leaf = 0;
                for (int k = 0; k < active * 2; k++)
                {
                    // Leaves are recognised by value, which relies on MergeSorted placing a weight
                    // before a package of equal value.
                    if (leaf < weights.Length && weights[leaf] == items[k])
                    {
                        lengths[leaf]++;
                        leaf++;
                    }
                    else
                    {
                        packageCount++;
                    }
                }
                active = packageCount;
            }
            return lengths;
        }

        /// <summary>
        /// Merges two ascending arrays. On ties it takes from second, so original weights precede
        /// equal-valued packages.
        /// </summary>
        private static int[] MergeSorted(int[] first, int[] second)
        {
            int[] result = new int[first.Length + second.Length];
            int i = 0;
            int j = 0;
            int k = 0;
            while (i < first.Length && j < second.Length)
            {
                if (first[i] < second[j])
                {
                    result[k++] = first[i++];
                }
                else
                {
                    result[k++] = second[j++];
                }
            }
            while (i < first.Length)
            {
                result[k++] = first[i++];
            }
            while (j < second.Length)
            {
                result[k++] = second[j++];
            }
            return result;
        }
    }

    /// <summary>
    /// Pairs a symbol's code and length with its symbol index for tree building.
    /// </summary>
    private struct CodeEntry
    {
        internal IndexPair Node;
        internal ushort Code;
    }
}
