/*
 * Wraps a byte array as a value with byte-wise equality, so instances built from equal bytes
 * compare equal and hash alike. Instances come from CopyFrom, which clones a passed array, or from
 * encoding a string. They turn back into bytes through ToByteArray or into text through ToString.
 * Equality and hashing both walk the whole array.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Torsavex.Licensing.Format {
    internal sealed class ByteString : IEnumerable<byte>, System.IEquatable<ByteString> {
        /// <summary>
        /// Returned by Empty, so every caller of Empty gets this same zero-length instance.
        /// </summary>
        private static readonly ByteString EmptyByteString = new ByteString(new byte[0]);

        private readonly byte[] _bytes;

        private ByteString(byte[] bytes) {
            _bytes = bytes;
        }

        public static ByteString Empty => EmptyByteString;

        public byte[] ToByteArray() => _bytes;

        public static ByteString CopyFrom(params byte[] bytes) => new ByteString((byte[])bytes.Clone());

        public static ByteString CopyFrom(string text, Encoding encoding) => new ByteString(encoding.GetBytes(text));

        public static ByteString CopyFromUtf8(string text) => CopyFrom(text, Encoding.UTF8);

        public string ToString(Encoding encoding) => encoding.GetString(_bytes, 0, _bytes.Length);

        public string ToStringUtf8() => ToString(Encoding.UTF8);

        public IEnumerator<byte> GetEnumerator() => ((IEnumerable<byte>)_bytes).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// The reference check covers two nulls and the same instance, and a single null side is
        /// unequal; otherwise the lengths and then each byte in turn must match.
        /// </summary>
        public static bool operator ==(ByteString lhs, ByteString rhs) {
            if (ReferenceEquals(lhs, rhs)) {
                return true;
            }

            if (ReferenceEquals(lhs, null) || ReferenceEquals(rhs, null)) {
                return false;
            }

            if (lhs._bytes.Length != rhs._bytes.Length) {
                return false;
            }

            for (var i = 0; i < lhs._bytes.Length; i++) {
                if (lhs._bytes[i] != rhs._bytes[i]) {
                    return false;
                }
            }

            return true;
        }

        public static bool operator !=(ByteString lhs, ByteString rhs) => !(lhs == rhs);

        public override bool Equals(object obj) => this == (obj as ByteString);

        /// <summary>
        /// Mixes in each byte in order, so {1, 2} gives 23*31+1 = 714, then 714*31+2 = 22136, and
        /// an empty array gives 23.
        /// </summary>
        public override int GetHashCode() {
            var hash = 23;
            for (var i = 0; i < _bytes.Length; i++) {
                hash = hash * 31 + _bytes[i];
            }

            return hash;
        }

        public bool Equals(ByteString other) => this == other;
    }
}
