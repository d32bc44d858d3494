/*
 * Converts a private key object into a kqbemoqi structure and picks the encoding by the key's
 * runtime type. A kqbemomd key is wrapped with a fixed algorithm identifier and an encoding built
 * from two of its values. A kqbemoly key whose kbiekwny matches a particular string gets its two
 * aukgepwy values written in reverse byte order into a 64-byte buffer. Other kqbemoly keys take
 * parameters from kbiekwoa or from explicit domain values. Any other key type is rejected.
 */
#pragma warning disable 1591, 0219

using System;

namespace Torsavex.Licensing {
/// <summary>
/// Предоставляет методы преобразования ключей в представление, совместимое с
/// OpenSSL.
/// </summary>
internal sealed class OpenSslKeyConverter
{
    /// <summary>
    /// Private, so the class is used only through its static methods.
    /// </summary>
    private OpenSslKeyConverter() {
    }

    // Преобразует закрытый ключ в представление, совместимое с OpenSSL
    public static kqbemoqi ToPrivateKeyInfo(kqbemokq key) {
        if (key == null) throw new ArgumentNullException(kqbemory.uivysowt(6845));
        // A key with gsqrecfo set is refused, and the exception names the same parameter as the
        // null check.
        if( key.gsqrecfo )throw new System.ArgumentException(kqbemory.uivysowt(6808), kqbemory.uivysowt(6845));
        if( key is kqbemomd ) {
            kqbemomd pairKey = (kqbemomd)key;
            return new kqbemoqi(new kqbemoqg(kqbemoqr.rmcoukfm, kqbemooo.qgjqwpcz), (kqbemomy)new kqbemoqk(pairKey.mpgkjtev, pairKey.mpgkjtew).yqjkdbsz());
        } else if( key is kqbemoly ) {
            kqbemoly curveKey = (kqbemoly)key;
            if( curveKey.kbiekwny == kqbemory.uivysowt(6186) ) {
                // This branch requires kbiekwoa. Without it a NotImplementedException is thrown,
                // where the other branch would build explicit parameters.
                if( curveKey.kbiekwoa == null )throw Platform.CreateNotImplementedException(kqbemory.uivysowt(7889));
                kqbemojq point = curveKey.aukgepwy;
                kqbemojh x = point.kbevhqre.xonubjyy();
                kqbemojh y = point.kbevhqrf.xonubjyy();
                // Two fixed 32-byte halves: the first value is written at offset 0 and the second
                // at offset 32.
                byte[] encoded = new byte[64];
                CopyReversed(encoded, 0, x);
                CopyReversed(encoded, 32, y);
                kqbemorb parameterSet = new kqbemorb(curveKey.kbiekwoa, kqbemoqw.hsxvauro);
                kqbemoqg algorithm = new kqbemoqg(kqbemoqw.hsxvaurl, (kqbemomy)parameterSet.yqjkdbsz());
                return new kqbemoqi(algorithm, (kqbemomy)new kqbemoor(encoded));
            } else {
                kqbemopx parameters;
                // With no kbiekwoa, the domain's four values and the result of aomfvwwr are copied
                // into explicit parameters.
                if( curveKey.kbiekwoa == null ) {
                    kqbemolu domain = curveKey.kbiekwnz;
                    kqbemopz domainParameters = new kqbemopz(domain.ogqihxwh, domain.ogqihxwi, domain.ogqihxwj, domain.ogqihxwk, domain.aomfvwwr());
                    parameters = new kqbemopx(domainParameters);
                } else
                    parameters = new kqbemopx(curveKey.kbiekwoa);
                kqbemone privateKey = (kqbemone)new kqbemoqb(curveKey.aukgepwy).yqjkdbsz();
                kqbemoqg algorithm = new kqbemoqg(kqbemoqf.dtuvspeo, (kqbemomy)parameters.yqjkdbsz());
                return new kqbemoqi(algorithm, privateKey.leqevlkn());
            }
        } else
            throw new System.ArgumentException(kqbemory.uivysowt(7815) + key.GetType().FullName);
    }

    // Записывает байты числа в заданный массив с заданного смещения в обратном порядке
    private static void CopyReversed(byte[] buffer, int offset, kqbemojh value) {
        byte[] bytes = value.ummdrewg();
        // The byte count is yspintbl rounded up by (n + 7) / 8; for example, 250 gives 257 / 8 =
        // 32. The last array byte lands at offset, the one before it at offset + 1, and so on.
        for( int length = (value.yspintbl + 7) / 8, index = 0; index < length; index++ ) {
            buffer[offset + index] = bytes[bytes.Length - 1 - index];
        }
    }
}
}

#pragma warning restore 1591, 0219
