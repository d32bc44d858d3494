/*
 * Exposes flags and strings that are read through to a lazily created platform object and to
 * static members of xcjfowdc. Both nwekbqov and nwekbqox return the same value.
 */
using System;
using System.Threading;

// ReSharper disable once CheckNamespace
internal sealed class xcjfowiw : xcjfowby
{
#region Public interface members

    public bool nwekbqor => khxjghgx.bnsdcbov;

    public string nwekbqos => khxjghgx.bnsdcbow;

    public bool nwekbqot => xcjfowdc.ikdmmdsl(default(DateTime?));

    public string nwekbqov => xcjfowdc.mmxshobg;

    public string nwekbqox => xcjfowdc.mmxshobg;

    public int nwekbqou => xcjfowdc.mmxshobi;

    public string nwekbqow => xcjfowdc.mmxshobh;

    /// <summary>
    ///     Detects that application runs as 64Bit process.
    /// </summary>
    public bool nwekbqoy => Environment.Is64BitProcess;

#endregion

#region Inner implementation

    private xcjfowdk platformInfo;

    internal xcjfowdk khxjghgx
    {
        get
        {
            // CompareExchange stores a new instance only if the field is still null, so racing
            // threads all end up reading one shared object and any extra instance is thrown away.
            if (platformInfo is null)
                Interlocked.CompareExchange(ref platformInfo, new xcjfowja(), null);
            return platformInfo;
        }
    }

#endregion

    public string konuwhuw(xcjfowcg source)
    {
        if (source is not null)
            return source.teycnsgl;
        // A null source gives an empty string rather than an exception.
        return string.Empty;
    }
}
