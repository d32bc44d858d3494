/*
 * Abstract base for output items; subclasses supply Add, and each item carries a settable IsHidden
 * flag.
 */
namespace Torsavex.Licensing.Tool {
    internal abstract class OutputElement {
        private bool _isHidden;

        public abstract void Add(object value);

        public bool IsHidden {
            get { return _isHidden; }
            set { _isHidden = value; }
        }

        protected OutputElement() {
        }
    }
}
