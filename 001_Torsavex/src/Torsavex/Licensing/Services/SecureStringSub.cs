/*
 * Builds a fixed tree of text values: each field takes its parent's text and appends a piece
 * fetched from StringTable by number, then wraps the result in a SecureText. Root is the common
 * prefix, the Group fields extend Root, and the Entry and Level fields extend a group or level.
 * All fields are static readonly, so they are built once, in the order they are written.
 */
namespace Torsavex.Licensing.Services
{
    /// <summary>
    /// Class <c>SecureStringSub</c> holds protected text values built from a common root.
    /// </summary>
    internal sealed class SecureStringSub
    {
        /// <summary>
        /// The private constructor stops instances from being created, so the fields are reached
        /// only through the class name.
        /// </summary>
        private SecureStringSub()
        {
        }

        /// <summary>
        /// Every other field starts from this one, so it must stay first. Static fields are
        /// initialized in the order they appear.
        /// </summary>
        public static readonly SecureText Root = new SecureText(StringTable.Get("", 59988));
        /// <summary>
        /// If a field were moved above its parent, the parent would still be null here. The ?.
        /// would then give null, string.Concat would treat it as empty, and the prefix would be
        /// dropped without any error.
        /// </summary>
        public static readonly SecureText RootEntry1 = new SecureText(string.Concat(Root?.ToString(), StringTable.Get("", 58850)));
        public static readonly SecureText RootEntry2 = new SecureText(string.Concat(Root?.ToString(), StringTable.Get("", 61092)));
        public static readonly SecureText RootEntry3 = new SecureText(string.Concat(Root?.ToString(), StringTable.Get("", 58234)));

        /// <summary>
        /// Each group appends its own piece to Root. The group's entries then extend the group
        /// rather than Root.
        /// </summary>
        public static readonly SecureText GroupA = new SecureText(string.Concat(Root?.ToString(), StringTable.Get("", 58120)));
        public static readonly SecureText GroupAEntry1 = new SecureText(string.Concat(GroupA?.ToString(), StringTable.Get("", 61176)));
        public static readonly SecureText GroupAEntry2 = new SecureText(string.Concat(GroupA?.ToString(), StringTable.Get("", 60573)));
        public static readonly SecureText GroupAEntry3 = new SecureText(string.Concat(GroupA?.ToString(), StringTable.Get("", 60188)));

        public static readonly SecureText GroupB = new SecureText(string.Concat(Root?.ToString(), StringTable.Get("", 63467)));
        public static readonly SecureText GroupBEntry1 = new SecureText(string.Concat(GroupB?.ToString(), StringTable.Get("", 61339)));
        /// <summary>
        /// The same table number can give the last piece in different groups, so entries are told
        /// apart by their prefix.
        /// </summary>
        public static readonly SecureText GroupBEntry2 = new SecureText(string.Concat(GroupB?.ToString(), StringTable.Get("", 61176)));

        public static readonly SecureText GroupC = new SecureText(string.Concat(Root?.ToString(), StringTable.Get("", 57615)));
        /// <summary>
        /// Each level appends the same piece again to the level before it, so the depth of the text
        /// grows by one repeat per level.
        /// </summary>
        public static readonly SecureText GroupCLevel2 = new SecureText(string.Concat(GroupC?.ToString(), StringTable.Get("", 61339)));
        public static readonly SecureText GroupCLevel3 = new SecureText(string.Concat(GroupCLevel2?.ToString(), StringTable.Get("", 61339)));
        public static readonly SecureText GroupCLevel4 = new SecureText(string.Concat(GroupCLevel3?.ToString(), StringTable.Get("", 61339)));
        /// <summary>
        /// GroupC entries take GroupCLevel3 as their prefix, not GroupCLevel4.
        /// </summary>
        public static readonly SecureText GroupCEntry1 = new SecureText(string.Concat(GroupCLevel3?.ToString(), StringTable.Get("", 61176)));
        public static readonly SecureText GroupCEntry2 = new SecureText(string.Concat(GroupCLevel3?.ToString(), StringTable.Get("", 60573)));
        public static readonly SecureText GroupCEntry3 = new SecureText(string.Concat(GroupCLevel3?.ToString(), StringTable.Get("", 60188)));
        public static readonly SecureText GroupCEntry4 = new SecureText(string.Concat(GroupCLevel3?.ToString(), StringTable.Get("", 63084)));
        public static readonly SecureText GroupCEntry5 = new SecureText(string.Concat(GroupCLevel3?.ToString(), StringTable.Get("", 57928)));
        public static readonly SecureText GroupCEntry6 = new SecureText(string.Concat(GroupCLevel3?.ToString(), StringTable.Get("", 59367)));
        public static readonly SecureText GroupCEntry7 = new SecureText(string.Concat(GroupCLevel3?.ToString(), StringTable.Get("", 60062)));
        public static readonly SecureText GroupCEntry8 = new SecureText(string.Concat(GroupCLevel3?.ToString(), StringTable.Get("", 59790)));
        public static readonly SecureText GroupCEntry9 = new SecureText(string.Concat(GroupCLevel3?.ToString(), StringTable.Get("", 60758)));
        public static readonly SecureText GroupCEntry10 = new SecureText(string.Concat(GroupCLevel3?.ToString(), StringTable.Get("", 59274)));
        public static readonly SecureText GroupCEntry11 = new SecureText(string.Concat(GroupCLevel3?.ToString(), StringTable.Get("", 62047)));
        public static readonly SecureText GroupCEntry12 = new SecureText(string.Concat(GroupCLevel3?.ToString(), StringTable.Get("", 58453)));
        /// <summary>
        /// Adding an entry means choosing a parent field declared above it and a table number.
        /// </summary>
        public static readonly SecureText GroupCEntry13 = new SecureText(string.Concat(GroupCLevel3?.ToString(), StringTable.Get("", 57790)));
    }
}
