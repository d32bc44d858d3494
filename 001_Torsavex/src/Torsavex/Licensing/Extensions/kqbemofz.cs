/*
 * Keeps the ISystemInformation given at construction, refusing null, and answers a yes or no
 * question about a string by passing it, with this instance, to kqbemosj.uivysoxr.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Xml.Linq;
namespace Torsavex.Licensing.Extensions {
internal sealed class kqbemofz {
    private ISystemInformation systemInformation;
    public kqbemofz(ISystemInformation information) {
        if (information == null) throw new ArgumentNullException(kqbemory.uivysowt(1425));
        systemInformation = information;
    }
    public bool lprufrqi(string text) { object[] args = new object[] { text }; return (bool)kqbemosj.uivysoxr(3563440, null, this, args); }
}
}
