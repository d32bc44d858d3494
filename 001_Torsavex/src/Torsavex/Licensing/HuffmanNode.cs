namespace Torsavex.Licensing
{
    /// <summary>
    /// Node in a Huffman decoding tree: leaf flag, symbol, two children.
    /// </summary>
    internal sealed class HuffmanNode
    {
        /// <summary>
        /// A leaf carries Symbol; an inner node uses Zero and One, either of which may be null.
        /// </summary>
        internal bool IsLeaf;
        internal ushort Symbol;
        internal HuffmanNode Zero;
        internal HuffmanNode One;
    }
}
