using System.Text;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Represents a serialization node.
    /// </summary>
    internal sealed class SerializeInformation
    {
        private string _text;
        private int _level;
        private StringBuilder _builder;
        private bool _requiresNode;
        private int _levelSize;

        /// <summary>
        /// Gets or sets the text string.
        /// </summary>
        public string NewLine
        {
            get { return this._text; }
            set { this._text = value; }
        }

        /// <summary>
        /// Gets or sets whether a node is required to proceed with serialization.
        /// </summary>
        public bool RequiresNode
        {
            get { return this._requiresNode; }
            set { this._requiresNode = value; }
        }

        /// <summary>
        /// Gets or sets the level size.
        /// </summary>
        public int LevelSize
        {
            get { return this._levelSize; }
            set { this._levelSize = value; }
        }

        #region public SerializeInformation()

        /// <summary>
        /// Initializes a new instance of the <see cref="SerializeInformation"/> class.
        /// </summary>
        public SerializeInformation()
        {
            // The line ending defaults to the platform's value and can be replaced through
            // NewLine.
            this._text = System.Environment.NewLine;
            // By default each nesting level indents by four spaces.
            this._levelSize = 4;
            this._builder = new StringBuilder();
        }

        #endregion

        #region private void LevelSpace()

        /// <summary>
        /// Writes a string to the string builder.
        /// </summary>
        private void LevelSpace()
        {
            // Indent width is LevelSize times the current level. With the default size of 4, level
            // 2 gives 8 spaces and level 0 gives none. A negative product makes the string
            // constructor throw.
            this._builder.Append(new string(' ', this._levelSize * this._level));
        }

        #endregion

        #region private void NewLineSpace()

        /// <summary>
        /// Writes a newline character to the string builder.
        /// </summary>
        private void NewLineSpace()
        {
            // This appends the current NewLine text as given, with no indentation after it.
            this._builder.Append(this._text);
        }

        #endregion
    }
}
