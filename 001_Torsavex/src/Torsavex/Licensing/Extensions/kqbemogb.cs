/*
 * Abstract base whose subclasses must implement Add(object). The static bylvqutt builds an
 * instance from a string, and its three virtual boolean properties ask kqbemosj.uivysoxr unless a
 * subclass overrides them. mxfthetl is a plain stored flag that stays false until set.
 */
using Newtonsoft.Json.Linq;
using System.Xml.Linq;
namespace Torsavex.Licensing.Extensions {
internal abstract class kqbemogb {
    private bool flag;
    public abstract void Add(object item);
    public static kqbemogb bylvqutt(string text) { object[] args = new object[] { text }; return (kqbemogb)kqbemosj.uivysoxr(3586157, null, null, args); }
    public virtual bool ywpmpioq { get { return (bool)kqbemosj.uivysoxr(3555832, null, this, null); } }
    public virtual bool mxfthetn { get { return (bool)kqbemosj.uivysoxr(3577472, null, this, null); } }
    public virtual bool mxftheto { get { return (bool)kqbemosj.uivysoxr(3598796, null, this, null); } }
    public bool mxfthetl { get => flag; set => flag = value; }
    protected kqbemogb() { }
}
}
