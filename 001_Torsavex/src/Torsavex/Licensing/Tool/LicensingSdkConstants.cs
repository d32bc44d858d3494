/*
 * Holds two private static readonly fields; with no initializer or static constructor, both stay
 * null.
 */
namespace Torsavex.Licensing.Tool {
    internal static class LicensingSdkConstants {
        #region Constants
        private static readonly string TorsavexActivationCodeAlphabet;
        private static readonly int[] LocatingNumber;
        #endregion
    }
}
