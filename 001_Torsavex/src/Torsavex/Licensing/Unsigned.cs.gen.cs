#pragma warning disable 1591, 0219

using System;

namespace Torsavex.Licensing {
/// <summary>Предоставляет методы для представления произвольных чисел.</summary>
internal sealed class BigIntegers
{
    /// <summary>
    /// Предотвращает создание объектов этого класса извне.
    /// </summary>
    private BigIntegers() {
    }

    /// <summary>
    /// Возвращает представление заданного неотрицательного целого числа в виде
    /// байтового массива без знака.
    /// </summary>
    public static byte[] AsUnsignedByteArray(kqbemojh value) {
        return value.ummdrewh();
    }

    /// <summary>
    /// Возвращает случайное целое число, которое находится в указанном ограниченном
    /// диапазоне.
    /// </summary>
    public static kqbemojh CreateRandomInRange(kqbemojh min, kqbemojh max, kqbemokk random) {
        int comparison = min.ummdreuu(max);
        // min above max throws. Equal bounds return min without using random.
        if( comparison >= 0 ) {
            if( comparison > 0 ) throw new System.ArgumentException(kqbemory.uivysowt(5023));
            return min;
        } else if( min.yspintbl > max.yspintbl / 2 ) {
            return BigIntegers.CreateRandomInRange(kqbemojh.pphoebdz, max.ummdrewe(min), random).ummdreun(min);
        } else {
            // Up to 1000 candidates of max's bit length are drawn. The first within min..max, both
            // ends inclusive, is returned. Otherwise the fallback below is used.
            for( int attempt = 0; attempt < 1000; attempt++ ) {
                kqbemojh candidate = new kqbemojh(max.yspintbl, (System.Random)random);
                if( candidate.ummdreuu(min) >= 0 && !(candidate.ummdreuu(max) > 0) ) {
                    return candidate;
                }
            }
            return new kqbemojh(max.ummdrewe(min).yspintbl - 1, (System.Random)random).ummdreun(min);
        }
    }
}
}

#pragma warning restore 1591, 0219
