/*
 * Rejects a null value with ArgumentNullException, otherwise hands it boxed to kqbemosj.uivysoxr
 * and casts the returned object back to T.
 */
using System;
using System.Xml.Linq;
namespace Torsavex.Licensing.Extensions {
internal static class kqbemofx {
    public static T lvsxqitz<T>(T value) { if ((object)value == null) { throw new ArgumentNullException(kqbemory.uivysowt(1574)); } return (T)lvsxqiua((object)value); }
    private static object lvsxqiua(object value) { object[] args = new object[] { value }; return (object)kqbemosj.uivysoxr(3576356, null, null, args); }
}
}
