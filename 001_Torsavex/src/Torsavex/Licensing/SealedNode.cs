/*
 * Defines a sealed subclass whose constructor only forwards index and parent to its base.
 */
#nullable enable

namespace Torsavex.Licensing
{
    internal sealed class SealedNode : kubsflwz
    {
        public SealedNode(int index, kubsflvv parent) : base(index, parent)
        {
        }
    }
}
