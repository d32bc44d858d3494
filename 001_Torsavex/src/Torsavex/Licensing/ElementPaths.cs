/*
 * Builds a fixed tree of element paths once, when the class is first used, and exposes them as
 * read-only static fields. Each child path is made by appending a text fragment, fetched from
 * StringTable by number, to its parent's ToString text. The static constructor assigns parents
 * before their children, so every child can build on a parent that is already set.
 */
namespace Torsavex.Licensing
{
	internal sealed class ElementPaths
	{
		/// <summary>
		/// Set only in the static constructor; names give position in the tree, not the fragment
		/// text.
		/// </summary>
		public static readonly ElementPath Root;
		public static readonly ElementPath RootEntry1;
		public static readonly ElementPath RootEntry2;
		public static readonly ElementPath RootEntry3;
		public static readonly ElementPath Section1;
		public static readonly ElementPath Section1Entry1;
		public static readonly ElementPath Section1Entry2;
		public static readonly ElementPath Section1Entry3;
		public static readonly ElementPath Section2;
		public static readonly ElementPath Section2Child;
		public static readonly ElementPath Section2Entry1;
		public static readonly ElementPath Section3;
		public static readonly ElementPath Section3Child;
		public static readonly ElementPath Section3Leaf;
		public static readonly ElementPath Section3LeafChild;
		public static readonly ElementPath Section3LeafEntry1;
		public static readonly ElementPath Section3LeafEntry2;
		public static readonly ElementPath Section3LeafEntry3;
		public static readonly ElementPath Section3LeafEntry4;
		public static readonly ElementPath Section3LeafEntry5;
		public static readonly ElementPath Section3LeafEntry6;
		public static readonly ElementPath Section3LeafEntry7;
		public static readonly ElementPath Section3LeafEntry8;
		public static readonly ElementPath Section3LeafEntry9;
		public static readonly ElementPath Section3LeafEntry10;
		public static readonly ElementPath Section3LeafEntry11;
		public static readonly ElementPath Section3LeafEntry12;
		public static readonly ElementPath Section3LeafEntry13;

		/// <summary>
		/// Private so the class is used only through its static fields.
		/// </summary>
		private ElementPaths()
		{
		}

		/// <summary>
		/// Assignment order matters here: a child read before its parent is assigned would see
		/// null, and the ?. with string concatenation would then yield only the fragment, with no
		/// parent prefix.
		/// </summary>
		static ElementPaths()
		{
			// Root is the only path not built on a parent.
			Root = new ElementPath(StringTable.Get("", 59770));

			RootEntry1 = new ElementPath(Root?.ToString() + StringTable.Get("", 62656));
			RootEntry2 = new ElementPath(Root?.ToString() + StringTable.Get("", 59687));
			RootEntry3 = new ElementPath(Root?.ToString() + StringTable.Get("", 62442));

			Section1 = new ElementPath(Root?.ToString() + StringTable.Get("", 61752));
			// Fragments 59436, 58590 and 63727 are reused under Section3Leaf, so the same entry
			// suffixes appear under two different parents.
			Section1Entry1 = new ElementPath(Section1?.ToString() + StringTable.Get("", 59436));
			Section1Entry2 = new ElementPath(Section1?.ToString() + StringTable.Get("", 58590));
			Section1Entry3 = new ElementPath(Section1?.ToString() + StringTable.Get("", 63727));

			Section2 = new ElementPath(Root?.ToString() + StringTable.Get("", 57520));
			Section2Child = new ElementPath(Section2?.ToString() + StringTable.Get("", 62830));
			// Fragment 59436 here matches Section1Entry1, so Section2Entry1 differs from it only
			// by the parent prefix.
			Section2Entry1 = new ElementPath(Section2?.ToString() + StringTable.Get("", 59436));

			Section3 = new ElementPath(Root?.ToString() + StringTable.Get("", 62407));
			Section3Child = new ElementPath(Section3?.ToString() + StringTable.Get("", 62830));
			// Fragment 62830 is appended at each level. Section3Child is Section3 plus 62830,
			// Section3Leaf adds 62830 again, and Section3LeafChild adds it a third time.
			Section3Leaf = new ElementPath(Section3Child?.ToString() + StringTable.Get("", 62830));
			Section3LeafChild = new ElementPath(Section3Leaf?.ToString() + StringTable.Get("", 62830));
			// All thirteen entries below share Section3Leaf as their prefix.
			Section3LeafEntry1 = new ElementPath(Section3Leaf?.ToString() + StringTable.Get("", 59436));
			Section3LeafEntry2 = new ElementPath(Section3Leaf?.ToString() + StringTable.Get("", 58590));
			Section3LeafEntry3 = new ElementPath(Section3Leaf?.ToString() + StringTable.Get("", 63727));
			Section3LeafEntry4 = new ElementPath(Section3Leaf?.ToString() + StringTable.Get("", 58306));
			Section3LeafEntry5 = new ElementPath(Section3Leaf?.ToString() + StringTable.Get("", 61814));
			Section3LeafEntry6 = new ElementPath(Section3Leaf?.ToString() + StringTable.Get("", 57863));
			Section3LeafEntry7 = new ElementPath(Section3Leaf?.ToString() + StringTable.Get("", 57601));
			Section3LeafEntry8 = new ElementPath(Section3Leaf?.ToString() + StringTable.Get("", 62501));
			Section3LeafEntry9 = new ElementPath(Section3Leaf?.ToString() + StringTable.Get("", 62924));
			Section3LeafEntry10 = new ElementPath(Section3Leaf?.ToString() + StringTable.Get("", 61611));
			Section3LeafEntry11 = new ElementPath(Section3Leaf?.ToString() + StringTable.Get("", 58389));
			Section3LeafEntry12 = new ElementPath(Section3Leaf?.ToString() + StringTable.Get("", 62911));
			Section3LeafEntry13 = new ElementPath(Section3Leaf?.ToString() + StringTable.Get("", 60162));
		}
	}
}
