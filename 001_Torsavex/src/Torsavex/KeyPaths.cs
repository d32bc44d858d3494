/*
 * Builds a fixed tree of path names once, as static read-only fields, each made by appending a
 * string-table entry to its parent's text. Fields initialize in the order written, so every parent
 * exists before any child reads it. Several suffix entries are reused under different parents,
 * giving equal final segments in separate branches.
 */
namespace Torsavex
{
	internal sealed class KeyPaths
	{
		/// <summary>
		/// The private constructor means the class is never instantiated; callers only read the
		/// static fields.
		/// </summary>
		private KeyPaths()
		{
		}

		/// <summary>
		/// Every other path here descends from this one, so changing it shifts all of them.
		/// </summary>
		public static readonly PathName Root = new PathName(StringTable.Get(38570));

		/// <summary>
		/// The parent's ToString() text is the prefix. If a child were moved above its parent, the
		/// parent would still be null here, and Concat would drop the prefix without raising an
		/// error.
		/// </summary>
		public static readonly PathName RootItem1 = new PathName(string.Concat(Root?.ToString(), StringTable.Get(38474)));

		public static readonly PathName RootItem2 = new PathName(string.Concat(Root?.ToString(), StringTable.Get(38479)));

		public static readonly PathName RootItem3 = new PathName(string.Concat(Root?.ToString(), StringTable.Get(38401)));

		public static readonly PathName SectionA = new PathName(string.Concat(Root?.ToString(), StringTable.Get(38410)));

		/// <summary>
		/// Entry 38810 also ends SectionBItem2 and LeafItem2, so these three share a suffix under
		/// different parents.
		/// </summary>
		public static readonly PathName SectionAItem1 = new PathName(string.Concat(SectionA?.ToString(), StringTable.Get(38810)));

		public static readonly PathName SectionAItem2 = new PathName(string.Concat(SectionA?.ToString(), StringTable.Get(38785)));

		public static readonly PathName SectionAItem3 = new PathName(string.Concat(SectionA?.ToString(), StringTable.Get(38788)));

		public static readonly PathName SectionB = new PathName(string.Concat(Root?.ToString(), StringTable.Get(38795)));

		public static readonly PathName SectionBItem1 = new PathName(string.Concat(SectionB?.ToString(), StringTable.Get(38728)));

		public static readonly PathName SectionBItem2 = new PathName(string.Concat(SectionB?.ToString(), StringTable.Get(38810)));

		public static readonly PathName SectionC = new PathName(string.Concat(Root?.ToString(), StringTable.Get(38735)));

		/// <summary>
		/// Entry 38728 is appended at three nesting levels: here, in SectionCLeaf and in LeafItem1.
		/// SectionBItem1 also ends with it.
		/// </summary>
		public static readonly PathName SectionCNode = new PathName(string.Concat(SectionC?.ToString(), StringTable.Get(38728)));

		public static readonly PathName SectionCLeaf = new PathName(string.Concat(SectionCNode?.ToString(), StringTable.Get(38728)));

		/// <summary>
		/// Every leaf item below depends on SectionCLeaf, so that field must stay above them.
		/// </summary>
		public static readonly PathName LeafItem1 = new PathName(string.Concat(SectionCLeaf?.ToString(), StringTable.Get(38728)));

		public static readonly PathName LeafItem2 = new PathName(string.Concat(SectionCLeaf?.ToString(), StringTable.Get(38810)));

		public static readonly PathName LeafItem3 = new PathName(string.Concat(SectionCLeaf?.ToString(), StringTable.Get(38785)));

		public static readonly PathName LeafItem4 = new PathName(string.Concat(SectionCLeaf?.ToString(), StringTable.Get(38788)));

		public static readonly PathName LeafItem5 = new PathName(string.Concat(SectionCLeaf?.ToString(), StringTable.Get(38671)));

		public static readonly PathName LeafItem6 = new PathName(string.Concat(SectionCLeaf?.ToString(), StringTable.Get(38138)));

		public static readonly PathName LeafItem7 = new PathName(string.Concat(SectionCLeaf?.ToString(), StringTable.Get(38137)));

		public static readonly PathName LeafItem8 = new PathName(string.Concat(SectionCLeaf?.ToString(), StringTable.Get(38140)));

		public static readonly PathName LeafItem9 = new PathName(string.Concat(SectionCLeaf?.ToString(), StringTable.Get(38048)));

		public static readonly PathName LeafItem10 = new PathName(string.Concat(SectionCLeaf?.ToString(), StringTable.Get(38055)));

		public static readonly PathName LeafItem11 = new PathName(string.Concat(SectionCLeaf?.ToString(), StringTable.Get(38327)));

		public static readonly PathName LeafItem12 = new PathName(string.Concat(SectionCLeaf?.ToString(), StringTable.Get(38331)));

		public static readonly PathName LeafItem13 = new PathName(string.Concat(SectionCLeaf?.ToString(), StringTable.Get(37563)));

		public static readonly PathName LeafItem14 = new PathName(string.Concat(SectionCLeaf?.ToString(), StringTable.Get(37426)));
	}
}
