/*
 * Stores a key, an optional value, format strings for each, a text string and flags for quoting
 * each side. The public constructors require a non-null key.
 */
namespace Torsavex.Licensing
{
	/// <summary>
	/// A key and value pair.
	/// </summary>
    internal sealed class KeyValuePair
    {
        #region Fields (7)

        private string m_key;
        private string m_key_format;
        private string m_value;
        private string m_value_format;
        private string m_text;
        private bool m_quote_key;
        private bool m_quote_value;

        #endregion Fields

        #region Constructors (3)

        /// <summary>
        /// Leaves every field at its default, so code in the same assembly can create an instance
        /// whose key is null.
        /// </summary>
        internal KeyValuePair()
        {
        }

        public KeyValuePair(string key)
        {
            if (key == null) throw new System.ArgumentNullException(nameof(key));
            m_key = key;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="value">Value</param>
        public KeyValuePair(string key, string value)
        {
            if (key == null) throw new System.ArgumentNullException(nameof(key));
            m_key = key;
            // Only the key is checked, so the value may be null.
            m_value = value;
        }

        #endregion Constructors
    }
}
