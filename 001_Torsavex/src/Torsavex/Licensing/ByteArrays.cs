#pragma warning disable 1591, 0219


namespace Torsavex.Licensing {
/// <summary>
/// Содержит группу небольших методов для работы с байтовыми массивами.
/// </summary>
internal sealed class ByteArrays
{
    /// <summary>
    /// Предотвращает создание объектов этого класса извне.
    /// </summary>
    private ByteArrays() {
    }

    /// <summary>
    /// Сравнивает два байтовых массива на совпадение.
    /// </summary>
    public static bool AreEqual(byte[] first, byte[] second) {
        // The same reference, including two nulls, counts as equal without reading any contents.
        if( first == second ) return true;
        if (first == null || second == null) return false;
        return ByteArrays.HaveSameContents(first, second);
    }

    /// <summary>
    /// Сравнивает два байтовых массива на совпадение без проверки ссылок на
    /// нулевые значения.
    /// </summary>
    private static bool HaveSameContents(byte[] first, byte[] second) {
        int index = first.Length;
        if( index != second.Length ) return false;
        while( index != 0 ) {
            index--;
            if( first[index] != second[index] ) return false;
        }
        return true;
    }

    /// <summary>Создает значение хэша для заданного байтового массива.</summary>
    public static int ComputeHashCode(byte[] data) {
        if( data == null )
            return 0;
        int index = data.Length;
        // The seed is length + 1, so null hashes to 0 and an empty array to 1. Bytes are folded
        // from last to first with unchecked wraparound. For {5}: 2 × 257 = 514, and 514 ^ 5 = 519.
        int hash = index + 1;
        while( (index = index - 1) >= 0 ) {
            hash *= 257;
            hash ^= data[index];
        }
        return hash;
    }

    /// <summary>
    /// Возвращает новый байтовый массив, который содержит копию заданного байтового
    /// массива.
    /// </summary>
    public static byte[] Clone(byte[] data) {
        // Returns a new array with the same bytes. Null stays null.
        return data == null ? null : (byte[])data.Clone();
    }
}
}

#pragma warning restore 1591, 0219
