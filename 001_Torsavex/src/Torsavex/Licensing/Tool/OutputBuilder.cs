/*
 * Accumulates text in a StringBuilder, ending lines with a configurable terminator
 * (Environment.NewLine by default) and indenting by level times TabSpaces spaces (4 by default).
 */
using System;
using System.Text;

namespace Torsavex.Licensing.Tool {
	/// <summary>
	/// An output builder which writes indented text.
	/// </summary>
	internal sealed class OutputBuilder {
		/// <summary>
		/// Indentation depth; at zero no spaces are written.
		/// </summary>
		private int _level = 0;
		private StringBuilder _builder;
		private string _newLine;
		private bool _atStart;
		private int _tabSpaces;

		/// <include file='Include.xml' path='doc/member[@name="NewLine"]/*'/>
		public string NewLine {
			get { return _newLine; }
			set { _newLine = value; }
		}

		/// <include file='Include.xml' path='doc/member[@name="AtStart"]/*'/>
		public bool AtStart {
			get { return _atStart; }
			set { _atStart = value; }
		}

		/// <include file='Include.xml' path='doc/member[@name="TabSpaces"]/*'/>
		public int TabSpaces {
			get { return _tabSpaces; }
			set { _tabSpaces = value; }
		}

		/// <include file='Include.xml' path='doc/member[@name=".ctor:()"]/*'/>
		public OutputBuilder() {
			_builder = new StringBuilder();
			_newLine = Environment.NewLine;
			_tabSpaces = 4;
		}

		/// <summary>
		/// Reads the NewLine property, so a terminator assigned after construction applies to every
		/// later line break.
		/// </summary>
		private void ContinueBuilder() {
			_builder.Append(NewLine);
		}

		/// <summary>
		/// For example, level 2 with the default TabSpaces of 4 appends 8 spaces, while a TabSpaces
		/// of 0 adds nothing at any level.
		/// </summary>
		private void Tabs() {
			_builder.Append(new String(' ', _level * TabSpaces));
		}
	}
}
