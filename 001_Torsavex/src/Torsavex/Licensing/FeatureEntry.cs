/*
 * Sealed feature entry type that adds no members of its own.
 */
namespace Torsavex.Licensing
{
    internal sealed class FeatureEntry : FeatureEntryBase
    {
        /// <summary>
        /// Passes id and data unchanged to the FeatureEntryBase constructor.
        /// </summary>
        public FeatureEntry(int id, FeatureData data) : base(id, data)
        {
        }
    }
}
