namespace Torsavex.Licensing
{
    /// <summary>
    /// A Huffman code: its bits and its length.
    /// </summary>
    internal struct HuffmanCode
    {
        /// <summary>
        /// Bits are stored MSB-first in the low Length bits.
        /// </summary>
        internal int Code;     // code bits
        internal int Length;   // code length in bits
    }
}
