/*
 * Builds indented text in a StringBuilder. AppendTabs writes depth times tab_depth spaces, and
 * AppendBreak writes the tabs string, which defaults to a newline.
 */
using System.Text;

namespace Torsavex.Licensing
{
    internal sealed class RejectionDetails
    {
        #region Fields (5) 

        private int m_depth;

        private StringBuilder m_output;
        private string m_tabs;
        private bool m_enabled;
        private int m_tab_depth;

		#endregion Fields
		#region Constructors (1)

		public RejectionDetails()
        {
            m_output = new StringBuilder();
            // Despite its name, this field holds the line break that AppendBreak appends.
            m_tabs = System.Environment.NewLine;
            m_tab_depth = 4;
        }

		#endregion Constructors
		#region Properties (3)

		public string tabs { get { return m_tabs; } set { m_tabs = value; } }
        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
        public int tab_depth { get { return m_tab_depth; } set { m_tab_depth = value; } }

		#endregion Properties 

		#region Methods (2) 

		// Private Methods (2) 

        private void AppendTabs()
        {
            // Example: depth 2 with the default tab_depth of 4 gives 8 spaces. Depth starts at 0,
            // so nothing is written until it changes. A negative product makes the string
            // constructor throw.
            m_output.Append(new string(' ', m_depth * m_tab_depth));
        }

        private void AppendBreak()
        {
            m_output.Append(m_tabs);
        }

		#endregion Methods 

	}
}
