using System;

internal static class NativeInterop {
    // Convert an array of bytes to string of hex digits.
    internal static string ToHexString(byte[] barray) {
        return ToHexString(barray, 0, (uint)barray.Length);
    } // ToHexString

    // Convert an array of bytes to string of hex digits.
    internal static string ToHexString(byte[] barray, uint offset, uint length) {
        string result = null;
        if (barray != null) {
            char[] c = new char[(length - offset) * 2];
            byte b;
            for(uint bx = offset, cx = 0U; bx < length; ++bx, ++cx) {
                b = (byte)((barray[bx] & 0xf0) >> 4);
                c[cx++] = _hexValues[b];
                b = (byte)(barray[bx] & 0x0f);
                c[cx] = _hexValues[b];
            }
            result = new String(c);
        }
        return result;
    } // ToHexString

    private static readonly char[] _hexValues = new char[] {   '0', '1', '2', '3', '4', '5', '6', '7', '8', '9',
                                                               'A', 'B', 'C', 'D', 'E', 'F' };
} // class NativeInterop
