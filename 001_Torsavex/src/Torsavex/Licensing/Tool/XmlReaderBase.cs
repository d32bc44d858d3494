/*
 * CheckInstance rejects null, passes the instance through Check and casts the result back to T.
 */
using System;

namespace Torsavex.Licensing.Tool {
    static partial class XmlReaderBase {
        public static T CheckInstance<T>(T instance) {
            // T is unconstrained, so for a non-nullable value type this comparison is always
            // false.
            if (instance == null) {
                throw new ArgumentNullException("instance");
            }

            return (T)Check(instance);
        }
    }
}
