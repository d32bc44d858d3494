/*
 * Carries validation progress: a retry count, a result and a last exception, each read or written
 * through Dispatcher2.Invoke. LastException is write-only. DecodeState is a pure lookup that maps
 * fixed input numbers to fixed outputs.
 */
using System;
using Torsavex.Licensing;

sealed class ValidationState
{
    private int _retries;
    private LicenseValidationResult _result;
    private Exception _exception;
    internal int Retries { get { return (int)Dispatcher2.Invoke("\uE227", new object[] { this }); } set { Dispatcher2.Invoke("\uE228", new object[] { this, value }); } }
    internal LicenseValidationResult Result { get { return (LicenseValidationResult)Dispatcher2.Invoke("\uE229", new object[] { this }); } set { Dispatcher2.Invoke("\uE22A", new object[] { this, value }); } }
    internal Exception LastException { set { Dispatcher2.Invoke("\uE22B", new object[] { this, value }); } }
    public ValidationState()
    {
    }
    /// <summary>
    /// Offsets the input by 90 before matching, so 93 gives case 3 and returns 55, and 100 gives
    /// case 10 and returns 58.
    /// </summary>
    internal static int DecodeState(int encodedNumber)
    {
        switch (encodedNumber - 90)
        {
            case 0:
                return 10;
            case 3:
                return 55;
            case 4:
                return 54;
            case 13:
                return -52;
            case 9:
                return -59;
            case 7:
                return -64;
            case 5:
                return 57;
            case 10:
                return 58;
            case 11:
                return -62;
            case 12:
                return -58;
            // Any input outside the listed offsets, including every value below 90, yields -1,
            // which no listed case returns.
            default:
                return -1;
        }
    }
}
