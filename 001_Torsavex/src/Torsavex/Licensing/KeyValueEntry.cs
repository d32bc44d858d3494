/*
 * Groups a text string, a KeyValuePair and a source string. The internal parameterless constructor
 * leaves all three null.
 */
namespace Torsavex.Licensing
{
    internal sealed class KeyValueEntry
    {
        #region Fields (3)

        private string m_text;
        private KeyValuePair m_pair;
        private string m_source;

        #endregion Fields

        #region Constructors (1)

        internal KeyValueEntry()
        {
        }

        #endregion Constructors
    }
}
