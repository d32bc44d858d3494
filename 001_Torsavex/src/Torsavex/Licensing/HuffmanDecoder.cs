namespace Torsavex.Licensing
{
    /// <summary>
    /// Decoding trees for the literal/length and distance alphabets.
    /// </summary>
    internal sealed class HuffmanDecoder
    {
        /// <summary>
        /// Roots for decoding literal/length symbols and distance symbols.
        /// </summary>
        internal HuffmanNode LiteralTree;
        internal HuffmanNode DistanceTree;
    }
}
