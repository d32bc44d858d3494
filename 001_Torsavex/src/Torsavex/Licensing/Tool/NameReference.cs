/*
 * Pairs text and a qualifier with a NameEntry; all three start null.
 */
namespace Torsavex.Licensing.Tool {
    internal sealed class NameReference {
        private string _text;
        private NameEntry _entry;
        private string _qualifier;

        internal NameReference() {
        }
    }
}
