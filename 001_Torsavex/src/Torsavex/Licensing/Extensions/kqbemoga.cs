/*
 * Collects output in a StringBuilder with a configurable line break, indent width and a boolean
 * option, taking objects of the kqbemoge, kqbemogd and kqbemogc types, name and value pairs,
 * dictionaries and sequences, with ToString returning the result. Most members forward to
 * kqbemosj.uivysoxr along with this instance. Only indenting and line breaks are written inline,
 * so both depend on level, kholohya and kholohxy as they stand at the moment of the call.
 */
using System;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
namespace Torsavex.Licensing.Extensions {
internal sealed class kqbemoga {
    /// <summary>
    /// Current nesting depth; cmipwykb writes level times kholohya tab characters.
    /// </summary>
    private int level;
    private System.Text.StringBuilder builder;
    private string newLine;
    private bool flag;
    private int indentSize;
    /// <summary>
    /// Line break that cmipwykc appends; the constructor sets it to Environment.NewLine, and it can
    /// be replaced afterwards.
    /// </summary>
    public string kholohxy { get => newLine; set => newLine = value; }
    public bool kholohxz { get => flag; set => flag = value; }
    /// <summary>
    /// Width counts tabs, not spaces: with level 2 and a value of 4, cmipwykb writes 8 tab
    /// characters.
    /// </summary>
    public int kholohya { get => indentSize; set => indentSize = value; }
    public kqbemoga() {
        builder = new System.Text.StringBuilder();
        kholohxy = Environment.NewLine;
        kholohya = kqbemorz.uivysowx(14);
    }
    public override string ToString() { return (string)kqbemosj.uivysoxr(3563159, null, this, null); }
    public void cmipwyjq(kqbemoge attribute) { object[] args = new object[] { attribute }; kqbemosj.uivysoxr(3559518, System.Reflection.MethodInfo.GetCurrentMethod(), this, args); }
    public void cmipwyjr(kqbemogd element) { object[] args = new object[] { element }; kqbemosj.uivysoxr(3560259, System.Reflection.MethodInfo.GetCurrentMethod(), this, args); }
    public void cmipwyjs(kqbemogc text) { object[] args = new object[] { text }; kqbemosj.uivysoxr(3559994, null, this, args); }
    public void cmipwyjt(string name, object value) { object[] args = new object[] { name, value }; kqbemosj.uivysoxr(3560662, null, this, args); }
    private void cmipwyju(object value) { object[] args = new object[] { value }; kqbemosj.uivysoxr(3582187, null, this, args); }
    private void cmipwyjv(System.Collections.IDictionary dictionary) { object[] args = new object[] { dictionary }; kqbemosj.uivysoxr(3583296, null, this, args); }
    private void cmipwyjw(System.Collections.IEnumerable items) { object[] args = new object[] { items }; kqbemosj.uivysoxr(3583545, null, this, args); }
    private void cmipwyjx(string text) { object[] args = new object[] { text }; kqbemosj.uivysoxr(3580264, null, this, args); }
    private void cmipwyjy(string text) { object[] args = new object[] { text }; kqbemosj.uivysoxr(3580841, null, this, args); }
    private void cmipwyjz(string text) { object[] args = new object[] { text }; kqbemosj.uivysoxr(3581011, null, this, args); }
    private void cmipwyka() { kqbemosj.uivysoxr(3581787, null, this, null); }
    /// <summary>
    /// With level or kholohya at 0 the product is 0 and nothing is written; a negative product
    /// makes the string constructor throw ArgumentOutOfRangeException.
    /// </summary>
    private void cmipwykb() { builder.Append(new string((char)9, level * kholohya)); }
    /// <summary>
    /// A null kholohxy appends nothing, since StringBuilder.Append ignores a null string.
    /// </summary>
    private void cmipwykc() { builder.Append(kholohxy); }
    /// <summary>
    /// Static, so it works without an instance: it turns a DateTime into a string through
    /// kqbemosj.uivysoxr.
    /// </summary>
    public static string cmipwykd(System.DateTime value) { object[] args = new object[] { value }; return (string)kqbemosj.uivysoxr(3581540, null, null, args); }
    /// <summary>
    /// The TimeSpan counterpart of cmipwykd, and internal rather than public.
    /// </summary>
    internal static string cmipwyke(System.TimeSpan value) { object[] args = new object[] { value }; return (string)kqbemosj.uivysoxr(3586375, null, null, args); }
}
}
