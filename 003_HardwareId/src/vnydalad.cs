/*
 * Exposes values read from a lazily created shared object, from static members of another type,
 * and from the process bitness, plus a string lookup that tolerates null.
 */
#nullable enable
using System;
using System.Threading;

internal sealed class vnydalad : vnydaksw {
    public bool vsiusbjt => kpgtqbyu.tvhxfwce;
    public string vsiusbju => kpgtqbyu.tvhxfwcf;
    public bool vsiusbjv => vnydakua.muehwxtu(default(DateTime?));
    public string vsiusbjx => vnydakua.obfytomj;
    public string vsiusbjz => vnydakua.obfytomj;
    public int vsiusbjw => vnydakua.obfytoml;
    public string vsiusbjy => vnydakua.obfytomk;
    public bool vsiusbka => Environment.Is64BitProcess;
    
    private vnydakui? instance;
    
    internal vnydakui kpgtqbyu {
        get {
            if (instance == null)
                Interlocked.CompareExchange(ref instance, new vnydakui(), null);
            return instance!;
        }
    }

    public string sgygqvrb(vnydakte aexpfkrf)
    {
        // A null argument yields an empty string instead of throwing.
        if (aexpfkrf is not null)
        {
            return aexpfkrf.uuatdpet;
        }

        return string.Empty;
    }
}
