/*
 * Builds the tables that Deflate-style compression needs, plus helpers that turn symbol
 * frequencies into canonical Huffman codes and decoding trees. The static constructor fills the
 * length and distance base and extra-bit tables and the fixed literal and distance codes. It then
 * builds FixedDecoder from those fixed codes, so every static member is set before first use. A
 * dynamic table goes from frequencies to ComputeCodeLengths (package-merge, capped at a maximum
 * bit length), then to CreateCodes for canonical codes, then to BuildDecoder for bit trees.
 * ComputeBitCount and ComputeFixedBitCount give body sizes under either coding, and
 * EncodeCodeLengths run-length packs code lengths with symbols 16, 17 and 18.
 */
namespace Torsavex.Licensing
{
    /// <summary>
    /// Huffman tables and helpers for Deflate-style compression.
    /// </summary>
    internal sealed class HuffmanCoding
    {
        // ---- fixed code tables (literal/length and distance) ----
        internal static HuffmanCode[] FixedLiteralCodes;      // 288 entries
        /// <summary>
        /// Each distance symbol 0–31 gets a 5-bit code equal to its own number.
        /// </summary>
        internal static HuffmanCode[] FixedDistanceCodes;     // 32 entries
        /// <summary>
        /// Built at the very end of the static constructor, after both fixed tables are filled;
        /// BuildTree skips zero-length entries, so building it earlier would give empty trees.
        /// </summary>
        internal static HuffmanDecoder FixedDecoder;          // decoding trees for both fixed tables

        // ---- Deflate tables ----
        internal static readonly int[] CodeLengthOrder;       // order of the code length alphabet
        /// <summary>
        /// Length symbols 257–285 index this table at symbol − 257, and a match length is the base
        /// plus the value read from the extra bits.
        /// </summary>
        internal static readonly int[] LengthBase;            // 29 entries – base length per length code
        internal static readonly int[] LengthExtraBits;       // 29 entries – extra bits per length code
        /// <summary>
        /// Distance symbol n covers DistanceBase[n] up to DistanceBase[n+1] − 1, for example symbol
        /// 4 covers distances 5 and 6 with one extra bit.
        /// </summary>
        internal static readonly int[] DistanceBase;          // 30 entries – base distance per distance code
        internal static readonly int[] DistanceExtraBits;     // 30 entries – extra bits per distance code

        static HuffmanCoding()
        {
            FixedLiteralCodes = new HuffmanCode[288];
            FixedDistanceCodes = new HuffmanCode[32];

            // Deflate's fixed order for writing the code-length alphabet's own lengths in a
            // dynamic block header.
            CodeLengthOrder = new int[] { 16, 17, 18, 0, 8, 7, 9, 6, 10, 5, 11, 4, 12, 3, 13, 2, 14, 1, 15 };

            LengthBase = new int[]
            {
                3, 4, 5, 6, 7, 8, 9, 10, 11, 13, 15, 17, 19, 23, 27, 31,
                35, 43, 51, 59, 67, 83, 99, 115, 131, 163, 195, 227, 258
            };

            // Indices 0–7 and 28 keep 0, and the count rises at every fourth index from 8: 1 for
            // 8–11, 2 for 12–15, up to 5 for 24–27. Index 28 (length 258) therefore needs no extra
            // bits.
            LengthExtraBits = new int[29];
            int extraBits = 0;
            for (int i = 8; i < 28; i++)
            {
                if (i % 4 == 0)
                    extraBits++;
                LengthExtraBits[i] = extraBits;
            }

            DistanceBase = new int[]
            {
                1, 2, 3, 4, 5, 7, 9, 13, 17, 25, 33, 49, 65, 97, 129, 193,
                257, 385, 513, 769, 1025, 1537, 2049, 3073, 4097, 6145, 8193, 12289, 16385, 24577
            };

            // Same pattern stepping at every second index from 4: symbols 0–3 get 0 bits, 4–5 get
            // 1, and so on up to 13 for 28–29.
            DistanceExtraBits = new int[30];
            extraBits = 0;
            for (int i = 4; i < 30; i++)
            {
                if (i % 2 == 0)
                    extraBits++;
                DistanceExtraBits[i] = extraBits;
            }

            // Deflate's fixed literal table: symbols 0–143 get the 8-bit codes 48–191
            // (00110000–10111111).
            for (int i = 0; i <= 143; i++)
            {
                FixedLiteralCodes[i].Code = 48 + i;
                FixedLiteralCodes[i].Length = 8;
            }
            // Symbols 144–255 get the 9-bit codes 400–511.
            for (int i = 144; i <= 255; i++)
            {
                FixedLiteralCodes[i].Code = 400 + i - 144;
                FixedLiteralCodes[i].Length = 9;
            }
            // Symbols 256–279 (end of block and the shortest lengths) get the 7-bit codes 0–23.
            for (int i = 256; i <= 279; i++)
            {
                FixedLiteralCodes[i].Code = i - 256;
                FixedLiteralCodes[i].Length = 7;
            }
            // Symbols 280–287 get the 8-bit codes 192–199.
            for (int i = 280; i <= 287; i++)
            {
                FixedLiteralCodes[i].Code = 192 + i - 280;
                FixedLiteralCodes[i].Length = 8;
            }
            for (int i = 0; i <= 31; i++)
            {
                FixedDistanceCodes[i].Code = i;
                FixedDistanceCodes[i].Length = 5;
            }

            FixedDecoder = BuildDecoder(FixedLiteralCodes, FixedDistanceCodes);
        }

        /// <summary>
        /// Sums frequency × code length over the symbols, leaving out extra bits and header. For
        /// example, frequencies {3,1} with lengths {1,2} give 5. lengths must be at least as long
        /// as frequencies.
        /// </summary>
        internal static int ComputeBitCount(int[] frequencies, int[] lengths)
        {
            int total = 0;
            for (int i = 0; i < frequencies.Length; i++)
                total += frequencies[i] * lengths[i];
            return total;
        }

        /// <summary>
        /// Same sum against the fixed tables, so the literal frequencies may have at most 288
        /// entries and the distance frequencies at most 32.
        /// </summary>
        internal static int ComputeFixedBitCount(int[] literalFrequencies, int[] distanceFrequencies)
        {
            int total = 0;
            for (int i = 0; i < literalFrequencies.Length; i++)
                total += literalFrequencies[i] * FixedLiteralCodes[i].Length;
            for (int i = 0; i < distanceFrequencies.Length; i++)
                total += distanceFrequencies[i] * FixedDistanceCodes[i].Length;
            return total;
        }

        /// <summary>
        /// A length of 0 marks an unused symbol, and AssignCanonicalCodes leaves its code at 0.
        /// </summary>
        internal static HuffmanCode[] CreateCodes(int[] lengths)
        {
            HuffmanCode[] codes = new HuffmanCode[lengths.Length];
            for (int i = 0; i < lengths.Length; i++)
                codes[i].Length = lengths[i];
            AssignCanonicalCodes(codes);
            return codes;
        }

        internal static void AssignCanonicalCodes(HuffmanCode[] codes)
        {
            // codes[0] is read, so at least one entry is required; the largest length sizes the
            // count arrays below.
            int maxLength = codes[0].Length;
            for (int i = 1; i < codes.Length; i++)
            {
                if (maxLength < codes[i].Length)
                    maxLength = codes[i].Length;
            }

            int[] lengthCounts = new int[maxLength + 1];
            for (int i = 0; i < codes.Length; i++)
                lengthCounts[codes[i].Length]++;

            int[] nextCode = new int[maxLength + 1];
            int code = 0;
            // Zero-length symbols are counted in slot 0 but must not push the codes up; clearing
            // the slot keeps the first 1-bit code at 0.
            lengthCounts[0] = 0;
            for (int bits = 1; bits <= maxLength; bits++)
            {
                // The first code of each length is the previous length's first code plus that
                // length's count, shifted left one bit. For example, lengths {2,1,3,3} give counts
                // 1, 1, 2 and first codes 0, 2, 6 for lengths 1, 2, 3.
                code = (code + lengthCounts[bits - 1]) << 1;
                nextCode[bits] = code;
            }

            // Within one length, codes follow symbol order. The example gives symbol 1 → 0, symbol
            // 0 → 10, and symbols 2 and 3 → 110 and 111.
            for (int i = 0; i < codes.Length; i++)
            {
                int length = codes[i].Length;
                if (length != 0)
                {
                    codes[i].Code = nextCode[length];
                    nextCode[length]++;
                }
            }
        }

        internal static HuffmanDecoder BuildDecoder(HuffmanCode[] literalCodes, HuffmanCode[] distanceCodes)
        {
            return new HuffmanDecoder
            {
                LiteralTree = BuildTree(literalCodes),
                DistanceTree = BuildTree(distanceCodes)
            };
        }

        /// <summary>
        /// Keeps only symbols with a nonzero length, recording each symbol's number, and splits
        /// them from the root at depth 0 with an empty prefix.
        /// </summary>
        internal static HuffmanNode BuildTree(HuffmanCode[] codes)
        {
            TreeEntry[] entries = new TreeEntry[codes.Length];
            int count = 0;
            for (int i = 0; i < codes.Length; i++)
            {
                if (codes[i].Length > 0)
                {
                    TreeEntry entry = default(TreeEntry);
                    entry.Code = codes[i];
                    entry.Symbol = (ushort)i;
                    entries[count++] = entry;
                }
            }
            return BuildNode(entries, count, 0, 0);
        }

        /// <summary>
        /// Each call gets the entries whose first depth bits equal prefix. An entry whose length
        /// equals depth makes this node a leaf. The others are split by their bit at position
        /// depth, counted from the most significant end, into the Zero and One subtrees. For
        /// prefix-free codes, no other entry shares a leaf's prefix.
        /// </summary>
        private static HuffmanNode BuildNode(TreeEntry[] entries, int count, int prefix, int depth)
        {
            TreeEntry[] zeros = new TreeEntry[count];
            TreeEntry[] ones = new TreeEntry[count];
            HuffmanNode node = new HuffmanNode();
            node.IsLeaf = false;
            int oneCount = 0, zeroCount = 0;

            for (int i = 0; i < count; i++)
            {
                TreeEntry entry = entries[i];
                if (entry.Code.Length == depth && entry.Code.Code == prefix)
                {
                    node.IsLeaf = true;
                    node.Symbol = entry.Symbol;
                    continue;
                }

                // Shifting by Length − depth − 1 moves the bit at the current depth to bit 0; for
                // example, code 110 of length 3 at depth 1 shifts by 1 and tests a 1.
                if ((entry.Code.Code >> entry.Code.Length - depth - 1 & 1) != 0)
                    ones[oneCount++] = entry;
                else
                    zeros[zeroCount++] = entry;
            }

            // A child exists only when some entry takes that branch, so a missing branch stays
            // null.
            if (!node.IsLeaf)
            {
                if (zeroCount > 0)
                    node.Zero = BuildNode(zeros, zeroCount, prefix << 1, depth + 1);
                if (oneCount > 0)
                    node.One = BuildNode(ones, oneCount, prefix << 1 | 1, depth + 1);
            }
            return node;
        }

        /// <summary>
        /// code is a length symbol 257–285; the extra bits that follow it are added to baseLength.
        /// </summary>
        internal static void GetLengthInfo(int code, out int baseLength, out int extraBits)
        {
            baseLength = LengthBase[code - 257];
            extraBits = LengthExtraBits[code - 257];
        }

        internal static void GetLengthCode(int length, out int code, out int extraValue, out int extraBits)
        {
            // An exact hit returns its index. Otherwise BinarySearch returns the complement of the
            // insertion point, and subtracting one picks the largest base not above length. Length
            // 20: insertion point 13 (base 23) → index 12, base 19, code 269, extra value 1 in 2
            // bits. Length 258 hits index 28, giving code 285 with no extra bits.
            int index = System.Array.BinarySearch<int>(LengthBase, length);
            if (index < 0)
                index = ~index - 1;
            code = index + 257;
            extraValue = length - LengthBase[index];
            extraBits = LengthExtraBits[index];
        }

        internal static void GetDistanceCode(int distance, out int code, out int extraValue, out int extraBits)
        {
            // Same search over distances: distance 6 falls between bases 5 and 7, so it gets index
            // 4, code 4 and extra value 1 in 1 bit.
            int index = System.Array.BinarySearch<int>(DistanceBase, distance);
            if (index < 0)
                index = ~index - 1;
            code = index;
            extraValue = distance - DistanceBase[index];
            extraBits = DistanceExtraBits[index];
        }

        internal static int[] ComputeCodeLengths(int[] frequencies, int maxBits)
        {
            return LengthLimitedCodeLengths.Compute(frequencies, maxBits);
        }

        /// <summary>
        /// Uses Deflate's 15-bit limit on code length.
        /// </summary>
        internal static int[] ComputeCodeLengths(int[] frequencies)
        {
            return LengthLimitedCodeLengths.Compute(frequencies, 15);
        }

        /// <summary>
        /// Extra bits after the repeat symbols: 16 repeats the previous length 3–6 times, 17 writes
        /// 3–10 zeros and 18 writes 11–138 zeros.
        /// </summary>
        internal static int GetCodeLengthExtraBits(int symbol)
        {
            switch (symbol)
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
        /// Reads only lengths[offset] to lengths[offset + count − 1]. The result is flat: each 16,
        /// 17 or 18 is followed by its extra value as the next element, and all other elements are
        /// plain lengths.
        /// </summary>
        internal static int[] EncodeCodeLengths(int[] lengths, int offset, int count)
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

                    // Runs of one or two zeros are written as literal zeros, because no repeat
                    // symbol covers fewer than three.
                    if (run < 3)
                    {
                        if (run >= 1)
                            result.Add(0);
                        if (run >= 2)
                            result.Add(0);
                    }
                    else if (run < 11)
                    {
                        // For example, a run of 5 zeros becomes 17, 2.
                        result.Add(17);
                        result.Add(run - 3);
                    }
                    else
                    {
                        // For example, a run of 20 zeros becomes 18, 9.
                        result.Add(18);
                        result.Add(run - 11);
                    }
                    i += run;
                }
                else
                {
                    // A nonzero length is written once, then up to six following copies are
                    // counted, since 16 repeats the previous length 3–6 times.
                    int value = lengths[offset + i++];
                    result.Add(value);
                    int repeat = 0;
                    while (i + repeat < count && repeat < 6 && lengths[offset + i + repeat] == value)
                        repeat++;

                    // With fewer than three copies nothing is consumed, and the copies are written
                    // one by one in later passes. For example, {5,5,5,5,5} becomes 5, 16, 1.
                    if (repeat >= 3)
                    {
                        result.Add(16);
                        result.Add(repeat - 3);
                        i += repeat;
                    }
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Computes length-limited code lengths with the package-merge method.
        /// </summary>
        private sealed class LengthLimitedCodeLengths
        {
            /// <summary>
            /// Sorts the frequencies ascending, carrying symbol numbers in order, drops the zeros,
            /// computes lengths for the rest and maps them back. Zero-frequency symbols get length
            /// 0, and a single used symbol gets length 1.
            /// </summary>
            internal static int[] Compute(int[] frequencies, int maxBits)
            {
                int[] order = new int[frequencies.Length];
                int[] sorted = new int[frequencies.Length];
                for (int i = 0; i < order.Length; i++)
                    order[i] = i;

                System.Array.Copy(frequencies, sorted, frequencies.Length);
                // Sorting with keys and items moves order along with sorted, so order[j] is the
                // symbol with the j-th smallest frequency.
                System.Array.Sort<int, int>(sorted, order);

                int firstNonZero = 0;
                while (firstNonZero < sorted.Length && sorted[firstNonZero] == 0)
                    firstNonZero++;

                int[] weights = new int[sorted.Length - firstNonZero];
                System.Array.Copy(sorted, firstNonZero, weights, 0, weights.Length);

                int[] lengths;
                if (weights.Length == 0)
                    lengths = new int[0];
                else if (weights.Length == 1)
                    lengths = new int[] { 1 };
                else
                    lengths = PackageMerge(weights, maxBits);

                int[] result = new int[frequencies.Length];
                // lengths[j] belongs to the j-th nonzero weight, found at sorted position j +
                // firstNonZero.
                for (int j = 0; j < lengths.Length; j++)
                    result[order[j + firstNonZero]] = lengths[j];
                return result;
            }

            /// <summary>
            /// Level 0 holds the ascending weights, and each higher level merges the pairs packaged
            /// from the level below with the original weights. Walking back from the top, the first
            /// 2(n − 1) items are taken. Each weight seen adds one bit to its symbol, and each
            /// package taken sends two items to the next level down.
            /// </summary>
            private static int[] PackageMerge(int[] weights, int maxBits)
            {
                int symbolCount = weights.Length;
                int[][] levels = new int[maxBits][];
                levels[0] = weights;

                // Pairs adjacent items in ascending order; an odd last item goes into no package.
                int[] packages = new int[weights.Length / 2];
                for (int i = 0; i < packages.Length; i++)
                    packages[i] = weights[i * 2] + weights[i * 2 + 1];

                for (int level = 1; level < maxBits; level++)
                {
                    int[] merged = Merge(packages, weights);
                    levels[level] = merged;
                    packages = new int[merged.Length / 2];
                    for (int i = 0; i < packages.Length; i++)
                        packages[i] = merged[i * 2] + merged[i * 2 + 1];
                }

                int[] lengths = new int[symbolCount];
                int active = symbolCount - 1;
                for (int level = maxBits - 1; level >= 0; level--)
                {
                    int[] items = levels[level];
                    int packageCount = 0;
                    int symbol = 0;
                    // Weights appear in ascending order within each level, so matching the next
                    // weight by value picks them out; every other item counts as a package.
                    for (int j = 0; j < active * 2; j++)
                    {
                        if (symbol < weights.Length && weights[symbol] == items[j])
                        {
                            lengths[symbol]++;
                            symbol++;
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
            /// Merges two ascending arrays; on a tie the weight comes first because the test is
            /// strict.
            /// </summary>
            private static int[] Merge(int[] packages, int[] weights)
            {
                int[] result = new int[packages.Length + weights.Length];
                int p = 0, w = 0, k = 0;
                while (p < packages.Length && w < weights.Length)
                {
                    if (packages[p] < weights[w])
                        result[k++] = packages[p++];
                    else
                        result[k++] = weights[w++];
                }
                while (p < packages.Length)
                    result[k++] = packages[p++];
                while (w < weights.Length)
                    result[k++] = weights[w++];
                return result;
            }
        }

        private struct TreeEntry
        {
            internal HuffmanCode Code;
            internal ushort Symbol;
        }
    }
}
