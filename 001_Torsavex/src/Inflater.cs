/*
 * Decompresses a bit stream of blocks, each either stored raw or Huffman-coded with literals and
 * back-references, and copies the result into an output stream. InflateTo pulls 4096-byte chunks
 * from InflateStream.Read. Read parses a block header whenever no block is active, then fills the
 * caller's buffer from that block until the block ends. BitReader supplies the bits least
 * significant first, and OutputWindow keeps recent output so back-references can be resolved; one
 * InflateStream owns both. A match that does not fit into the caller's buffer is kept in
 * pendingLength and pendingDistance and finished on the next Read.
 */
using System;
using System.IO;

internal sealed class Inflater {
    /// <summary>
    /// Copies until Read returns 0, which happens once the final block is done; neither stream is
    /// flushed or closed here.
    /// </summary>
    public static void InflateTo(Stream input, Stream output)
    {
        byte[] buffer = new byte[4096];
        InflateStream stream = new InflateStream(input);
        int bytesRead;
        while ((bytesRead = stream.Read(buffer, 0, buffer.Length)) > 0) {
            output.Write(buffer, 0, bytesRead);
        }
    }

    public sealed class InflateStream {
        /// <summary>
        /// Only these three block type values select a decoding path in ReadBlockHeader.
        /// </summary>
        const int StoredBlock = 3;
        const int FixedBlock = 4;
        const int DynamicBlock = 6;
        const int EndOfBlockSymbol = 256;

        BitReader reader;
        NodePair trees;
        bool isFinalBlock;
        int storedRemaining;
        long blockStartBits;
        long blockEndBits;
        bool endOfStream;
        /// <summary>
        /// Bytes of a back-reference still owed to the caller, used with pendingDistance and
        /// carried over between Read calls.
        /// </summary>
        int pendingLength;
        /// <summary>
        /// True once a coded block has reached its end symbol; stored blocks set it at once so the
        /// coded branch is skipped for them.
        /// </summary>
        bool endOfBlock;
        OutputWindow window = new OutputWindow(32769);
        /// <summary>
        /// -1 means no block is active, so the next Read must parse a header first.
        /// </summary>
        int blockType = -1;
        int pendingDistance = -1;

        public InflateStream(Stream stream)
        {
            reader = new BitReader(stream);
        }

        /// <summary>
        /// Fills up to count bytes across block boundaries. A block whose data call yields 0 bytes
        /// is finished, so blockType goes back to -1 and the next header is read. Fewer than count
        /// bytes come back only when the final block is done, and every call after that returns 0.
        /// </summary>
        public int Read(byte[] buffer, int offset, int count)
        {
            if (count == 0 || endOfStream) {
                return 0;
            }

            int total = 0;
            while (total < count) {
                while (blockType < 0 && !endOfStream) {
                    endOfStream = !ReadBlockHeader();
                }
                if (endOfStream) {
                    break;
                }

                int read = ReadBlockData(buffer, offset + total, count - total);
                if (read <= 0) {
                    blockType = -1;
                } else {
                    total += read;
                }
            }
            return total;
        }

        bool ReadBlockHeader()
        {
            // The previous header carried the final flag, so no further block exists and Read
            // treats this as end of stream.
            if (isFinalBlock) {
                return false;
            }

            blockStartBits = reader.totalBitsRead;
            isFinalBlock = reader.ReadBits(1) > 0;
            blockType = reader.ReadBits(3);

            if (blockType == StoredBlock) {
                // After alignment the bit buffer is empty, and reading exactly 16 bits leaves it
                // empty again, so ReadInto can take the stored bytes straight from the stream.
                reader.AlignToByte();
                // The 16-bit field is XORed with a fixed constant to give the byte count of the
                // stored block.
                storedRemaining = reader.ReadBits(16) ^ 55212;
                trees = null;
                endOfBlock = true;
            } else if (blockType == FixedBlock) {
                storedRemaining = 0;
                trees = DeflateCodec.FixedTrees;
                endOfBlock = false;
            } else if (blockType == DynamicBlock) {
                IndexPair[] literalCodes;
                IndexPair[] distanceCodes;
                ReadDynamicTables(reader, out literalCodes, out distanceCodes);
                storedRemaining = 0;
                trees = DeflateCodec.BuildTreePair(literalCodes, distanceCodes);
                endOfBlock = false;
            }

            blockEndBits = reader.totalBitsRead;
            return true;
        }

        /// <summary>
        /// Returns how many bytes it put into buffer. A result of 0 tells Read the block is
        /// finished: either a stored block has nothing left, or a coded block's end symbol was
        /// already seen.
        /// </summary>
        int ReadBlockData(byte[] buffer, int offset, int count)
        {
            int start = offset;

            if (blockType == StoredBlock) {
                if (storedRemaining > 0) {
                    int length = Math.Min(count, storedRemaining);
                    reader.ReadInto(buffer, offset, length);
                    window.Write(buffer, offset, length);
                    count -= length;
                    storedRemaining -= length;
                    offset += length;
                }
            } else if (!endOfBlock) {
                // A match cut short by a full buffer in the previous call is finished before any
                // new symbol is decoded.
                if (pendingLength > 0) {
                    CopyPendingMatch(buffer, ref offset, ref count);
                }

                // Decoding stops when the buffer is full, which may leave part of a match in
                // pendingLength.
                while (count > 0) {
                    int symbol = DecodeSymbol(reader, trees.First);
                    endOfBlock = symbol == EndOfBlockSymbol;
                    if (endOfBlock) {
                        break;
                    }

                    if (symbol < 256) {
                        buffer[offset++] = (byte)symbol;
                        window.WriteByte((byte)symbol);
                        count--;
                    } else if (symbol <= 285) {
                        int length = ReadLength(reader, symbol);
                        int distance = DecodeDistance(reader, trees.Second);
                        // A distance may not reach past the window or before the first byte ever
                        // written, so a reference within the very first output bytes is rejected.
                        if (distance <= 0 || distance > window.windowSize || distance > window.totalWritten) {
                            throw new InvalidDataException("Invalid back reference distance.");
                        }
                        pendingLength = length;
                        pendingDistance = distance;
                        CopyPendingMatch(buffer, ref offset, ref count);
                    }
                }
            }

            blockEndBits = reader.totalBitsRead;
            return offset - start;
        }

        /// <summary>
        /// Copies min(pendingLength, count) bytes of the current match, taking at most distance
        /// bytes from the window at once. When distance is shorter than the length, the chunk
        /// repeats, because such a match is periodic with that distance. For example, with distance
        /// 1, length 4 and last byte 'a', recent is one 'a'; the loop writes it three times and the
        /// final copy once more, giving 'aaaa'. Every copy also goes into the window, so a resumed
        /// match reads the right bytes.
        /// </summary>
        void CopyPendingMatch(byte[] buffer, ref int offset, ref int count)
        {
            int length = Math.Min(pendingLength, count);
            byte[] recent = window.CopyRecent(pendingDistance, Math.Min(length, pendingDistance));
            count -= length;
            pendingLength -= length;

            while (length > recent.Length) {
                Array.Copy(recent, 0, buffer, offset, recent.Length);
                offset += recent.Length;
                length -= recent.Length;
                window.Write(recent, 0, recent.Length);
            }

            Array.Copy(recent, 0, buffer, offset, length);
            offset += length;
            window.Write(recent, 0, length);
        }

        /// <summary>
        /// Returns false if the stream ended before numBytes bytes were decoded and discarded.
        /// </summary>
        public bool Skip(int numBytes)
        {
            byte[] buffer = new byte[1024];
            int numRead;
            while (numBytes > 0 && (numRead = Read(buffer, 0, Math.Min(1024, numBytes))) > 0) {
                numBytes -= numRead;
            }
            return numBytes <= 0;
        }

        /// <summary>
        /// Decodes and discards the rest of the stream until Read yields 0.
        /// </summary>
        public void Drain()
        {
            byte[] buffer = new byte[1024];
            do {
            } while (Read(buffer, 0, 1024) > 0);
        }

        /// <summary>
        /// Walks down from the root one bit per level, taking Right on 1 and Left on 0, until a
        /// leaf gives the symbol.
        /// </summary>
        static int DecodeSymbol(BitReader reader, TreeNode node)
        {
            while (node != null && !node.IsLeaf) {
                int bit = reader.ReadBits(1);
                node = bit > 0 ? node.Right : node.Left;
            }
            return node.Symbol;
        }

        /// <summary>
        /// The base length and extra-bit count come from DeflateCodec.GetLengthInfo, and the extra
        /// bits are added as an unsigned number.
        /// </summary>
        static int ReadLength(BitReader reader, int symbol)
        {
            int baseLength;
            int extraBits;
            DeflateCodec.GetLengthInfo(symbol, out baseLength, out extraBits);
            if (extraBits > 0) {
                return baseLength + reader.ReadBits(extraBits);
            }
            return baseLength;
        }

        static int DecodeDistance(BitReader reader, TreeNode tree)
        {
            int code = DecodeSymbol(reader, tree);
            // The code indexes both tables, so it is checked against the length of each.
            if (code < 0 || code >= DeflateCodec.DistanceBase.Length || code >= DeflateCodec.DistanceExtraBits.Length) {
                throw new InvalidDataException("Invalid distance code.");
            }
            int baseDistance = DeflateCodec.DistanceBase[code];
            int extraBits = DeflateCodec.DistanceExtraBits[code];
            if (extraBits <= 0) {
                return baseDistance;
            }
            int extra = reader.ReadBits(extraBits);
            return baseDistance + extra;
        }

        /// <summary>
        /// The header fields give 257 to 288 literal codes, 1 to 32 distance codes and 4 to 19
        /// code-length codes. The code-length codes arrive 3 bits each in CodeLengthOrder order,
        /// and any not sent stay 0. One run of lengths then covers both alphabets and is split at
        /// literalCount, so a repeat may cross from literal into distance lengths.
        /// </summary>
        void ReadDynamicTables(BitReader reader, out IndexPair[] literalCodes, out IndexPair[] distanceCodes)
        {
            int literalCount = reader.ReadBits(5) + 257;
            int distanceCount = reader.ReadBits(5) + 1;
            int codeLengthCount = reader.ReadBits(4) + 4;

            int[] order = DeflateCodec.CodeLengthOrder;
            int[] codeLengths = new int[19];
            for (int i = 0; i < codeLengthCount; i++) {
                codeLengths[order[i]] = reader.ReadBits(3);
            }

            IndexPair[] codeLengthNodes = DeflateCodec.BuildNodes(codeLengths);
            TreeNode codeLengthTree = DeflateCodec.BuildTree(codeLengthNodes);
            int[] lengths = ReadCodeLengths(reader, codeLengthTree, literalCount + distanceCount);

            literalCodes = new IndexPair[literalCount];
            for (int i = 0; i < literalCount; i++) {
                // SecondIndex carries the code length into DeflateCodec.AssignCanonicalCodes.
                literalCodes[i].SecondIndex = lengths[i];
            }
            DeflateCodec.AssignCanonicalCodes(literalCodes);

            distanceCodes = new IndexPair[distanceCount];
            for (int i = 0; i < distanceCount; i++) {
                distanceCodes[i].SecondIndex = lengths[i + literalCount];
            }
            DeflateCodec.AssignCanonicalCodes(distanceCodes);
        }

        /// <summary>
        /// Symbols 0 to 15 are lengths. Symbol 16 repeats the previous length 3 to 6 times, while
        /// 17 and 18 skip 3 to 10 and 11 to 138 entries, which stay 0 from array creation. Each
        /// repeat sets i to the last entry it covers before the shared i++: at i 5, symbol 16 with
        /// extra bits 1 fills entries 5 to 8, and the next symbol goes to 9.
        /// </summary>
        static int[] ReadCodeLengths(BitReader reader, TreeNode tree, int count)
        {
            int[] lengths = new int[count];
            int i = 0;
            while (i < count) {
                int symbol = DecodeSymbol(reader, tree);
                if (symbol < 16) {
                    lengths[i] = symbol;
                } else if (symbol == 16) {
                    int repeat = reader.ReadBits(2) + 3;
                    // Repeating needs a previous entry, and no run may pass the end of the array.
                    if (i == 0 || i + repeat > count) {
                        throw new InvalidDataException("Invalid code length repeat.");
                    }
                    for (int j = 0; j < repeat; j++) {
                        lengths[i + j] = lengths[i - 1];
                    }
                    i += repeat - 1;
                } else if (symbol == 17) {
                    int repeat = reader.ReadBits(3) + 3;
                    if (i + repeat > count) {
                        throw new InvalidDataException("Invalid code length repeat.");
                    }
                    i += repeat - 1;
                } else if (symbol == 18) {
                    int repeat = reader.ReadBits(7) + 11;
                    if (i + repeat > count) {
                        throw new InvalidDataException("Invalid code length repeat.");
                    }
                    i += repeat - 1;
                }
                i++;
            }
            return lengths;
        }
    }

    /// <summary>
    /// Takes bits least significant first from each byte. After every ReadBits fewer than 8 unread
    /// bits stay buffered, so AlignToByte drops only the rest of the partly used byte.
    /// </summary>
    private sealed class BitReader {
        uint bitBuffer;
        int bitOffset;
        int bitCount;
        Stream stream;
        /// <summary>
        /// Counts bits consumed, including those dropped by alignment and whole bytes read by
        /// ReadInto.
        /// </summary>
        internal long totalBitsRead;

        internal BitReader(Stream stream)
        {
            this.stream = stream;
        }

        internal int ReadBits(int numBits)
        {
            totalBitsRead += numBits;

            int needed = numBits - (bitCount - bitOffset);
            while (needed > 0) {
                // At end of stream ReadByte returns -1, and the checked cast then throws
                // OverflowException.
                bitBuffer |= checked((uint)stream.ReadByte()) << bitCount;
                bitCount += 8;
                needed -= 8;
            }

            // Example: with bitOffset 3 and numBits 5, bits 3 to 7 of the buffer are taken and
            // masked with 31.
            int result = (int)(bitBuffer >> bitOffset) & ((1 << numBits) - 1);
            bitOffset += numBits;
            if (bitCount == bitOffset) {
                bitOffset = bitCount = 0;
                bitBuffer = 0;
            } else if (bitOffset >= 8) {
                bitBuffer >>= bitOffset;
                bitCount -= bitOffset;
                bitOffset = 0;
            }
            return result;
        }

        internal void AlignToByte()
        {
            if (bitCount != bitOffset) {
                totalBitsRead += bitCount - bitOffset;
            }
            bitCount = bitOffset = 0;
            bitBuffer = 0;
        }

        internal void ReadInto(byte[] buffer, int offset, int count)
        {
            // Reads repeat until count bytes have arrived, and each byte read is counted.
            while (count > 0) {
                int read = stream.Read(buffer, offset, count);
                if (read <= 0) {
                    throw new EndOfStreamException();
                }
                totalBitsRead += read << 3;
                offset += read;
                count -= read;
            }
        }
    }

    /// <summary>
    /// Ring buffer of the latest windowSize output bytes. position is where the next byte goes, and
    /// totalWritten counts every byte ever written for the distance check.
    /// </summary>
    private sealed class OutputWindow {
        byte[] buffer;
        int position;
        internal int windowSize;
        internal long totalWritten;

        internal OutputWindow(int size)
        {
            windowSize = size;
            buffer = new byte[size];
        }

        internal void WriteByte(byte value)
        {
            buffer[position++] = value;
            if (position >= windowSize) {
                position = 0;
            }
            totalWritten++;
        }

        internal void Write(byte[] data, int offset, int count)
        {
            totalWritten += count;

            // Only the last windowSize bytes matter; they are stored in order from index 0, so the
            // next write starts there.
            if (count >= windowSize) {
                Array.Copy(data, offset + count - windowSize, buffer, 0, windowSize);
                position = 0;
                return;
            }

            // Example: with windowSize 10, position 8 and count 5, 2 bytes go to indexes 8 and 9,
            // 3 go to 0 to 2, and position becomes 3.
            if (position + count > windowSize) {
                int first = windowSize - position;
                int rest = position + count - windowSize;
                Array.Copy(data, offset, buffer, position, first);
                Array.Copy(data, offset + first, buffer, 0, rest);
                position = rest;
                return;
            }

            Array.Copy(data, offset, buffer, position, count);
            position += count;
            if (position == windowSize) {
                position = 0;
            }
        }

        /// <summary>
        /// Returns length bytes starting distance bytes before position. Callers keep length at
        /// most distance, so the copy ends at or before position.
        /// </summary>
        internal byte[] CopyRecent(int distance, int length)
        {
            byte[] result = new byte[length];
            if (position >= distance) {
                Array.Copy(buffer, position - distance, result, 0, length);
                return result;
            }

            // The first wrapped bytes of the span lie at the end of the array: with windowSize 10,
            // position 2, distance 5 and length 4, bytes 7 to 9 are taken and then byte 0.
            int wrapped = distance - position;
            if (wrapped >= length) {
                Array.Copy(buffer, windowSize - wrapped, result, 0, length);
            } else {
                Array.Copy(buffer, windowSize - wrapped, result, 0, wrapped);
                Array.Copy(buffer, 0, result, wrapped, length - wrapped);
            }
            return result;
        }
    }
}
