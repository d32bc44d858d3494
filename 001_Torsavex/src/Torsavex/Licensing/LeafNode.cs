/*
 * A sealed NodeBase subclass that only forwards its position and owner to the base constructor.
 */
using System.Runtime.CompilerServices;

namespace Torsavex.Licensing
{
    sealed class LeafNode : NodeBase
    {
        public LeafNode(int position, NodeOwner owner)
            : base(position, owner)
        {
        }
    }
}
