/*
 * Holds a static, read-only prefix string and integer offset array shared across the process.
 */
namespace Torsavex.Licensing
{
    internal static class HardwareIdManager
    {
        #region Fields (2)

        private static readonly string s_prefix;
        private static readonly int[] s_offsets;

        #endregion Fields
    }
}
