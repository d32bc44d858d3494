/*
 * Rejects a null argument, then passes the boxed value through Normalize and casts the result back
 * to T.
 */
using System;

namespace Torsavex.Licensing.Internal
{
    static partial class ExtensionMethods
    {
        #region Public

        public static T ThrowIfArgumentIsNull<T>(T values)
        {
            if (values == null)
                throw new ArgumentNullException("Argument null");

            return (T)Normalize((object)values);
        }

        #endregion
    }
}
