namespace Torsavex.Licensing
{
    /// <summary>
    /// Copies object instances.
    /// </summary>
    internal static partial class ObjectCopier
    {
        /// <summary>
        /// Copies the specified value.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="value">The value.</param>
        /// <exception cref="System.ArgumentNullException">The value must not be null.</exception>
        public static T Copy<T>(T value)
        {
            // For non-nullable value types this test is always false. Only null references and
            // empty nullables throw.
            if (value == null)
            {
                throw new System.ArgumentNullException(nameof(value));
            }

            // The result of CopyObject is cast back to T.
            return (T)CopyObject(value);
        }
    }
}
