/*
 * Holds a static read-only encoding string and integer array.
 */
namespace Torsavex.Licensing.Internal
{
    static class Encoding64
    {
        #region Public

        static readonly string encodingString;
        static readonly int[] encodingArray;
        
        #endregion
    }
}
