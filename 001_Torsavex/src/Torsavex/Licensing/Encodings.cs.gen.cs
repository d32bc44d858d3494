#pragma warning disable 1591, 0219

using System;
using System.Text;

namespace Torsavex.Licensing {
/// <summary>Предоставляет методы кодирования.</summary>
internal abstract class Strings
{
    /// <summary>
    /// Преобразует заданную строку в байтовый массив, при этом каждый символ должен
    /// быть в диапазоне, который может быть представлен одним байтом. Каждый символ
    /// преобразуется в соответствующее значение байта.
    /// </summary>
    public static byte[] ToByteArray(string text) {
        byte[] bytes = new byte[text.Length];
        for( int index = 0; index < bytes.Length; index++ ) {
            // Convert.ToByte throws OverflowException for any character above U+00FF. No
            // replacement is made, unlike ToAsciiByteArray.
            bytes[index] = System.Convert.ToByte(text[index]);
        }
        return bytes;
    }

    /// <summary>
    /// Преобразует значения каждого элемента заданного байтового массива в строку
    /// 16-разрядных символов. Каждое значение байта преобразуется в символ,
    /// который представляет одну и ту же Юникод-точку кода.
    /// </summary>
    public static string FromByteArray(byte[] bytes) {
        char[] chars = new char[bytes.Length];
        for( int index = 0; index < chars.Length; index++ ) {
            // Each byte 0–255 maps to U+0000–U+00FF, so this reverses ToByteArray for any byte
            // array.
            chars[index] = System.Convert.ToChar(bytes[index]);
        }
        return new string(chars);
    }

    /// <summary>
    /// Преобразует заданный байтовый массив в кодировке ASCII в строку.
    /// </summary>
    public static string FromAsciiByteArray(byte[] bytes) {
        // Bytes above 0x7F decode to '?', so FromAsciiByteArray and FromByteArray differ for those
        // values.
        return System.Text.Encoding.ASCII.GetString(bytes, 0, bytes.Length);
    }

    /// <summary>
    /// Возвращает байтовый массив, содержащий 7-разрядные значения ASCII в диапазоне
    /// от 0 до 127, которые соответствуют символам в заданной строке; символы, не
    /// входящие в этот диапазон, заменяются знаком вопроса.
    /// </summary>
    public static byte[] ToAsciiByteArray(string text) {
        // Characters above U+007F become '?' instead of throwing, unlike ToByteArray.
        return System.Text.Encoding.ASCII.GetBytes(text);
    }

    protected Strings() {
    }
}
}

#pragma warning restore 1591, 0219
