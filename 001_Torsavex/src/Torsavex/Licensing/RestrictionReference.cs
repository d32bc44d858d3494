/*
 * Pairs a name and a value with a RestrictionInfo; only code within this assembly can construct
 * it.
 */
namespace Torsavex.Licensing
{
    /// <summary>
    /// Holds a restriction descriptor.
    /// </summary>
    internal sealed class RestrictionReference
    {
        private string _name;
        private RestrictionInfo _restriction;
        private string _value;

        internal RestrictionReference()
        {
        }
    }
}
