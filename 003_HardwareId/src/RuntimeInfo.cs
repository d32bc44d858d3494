/*
 * Exposes runtime and process facts, mostly read from xcjfowdc, plus a lazily created xcjfowdk
 * that backs HostFlag and HostValue.
 */
using System;
using System.Management;
using System.Threading;

#pragma warning disable IDE1006 // Naming Styles

internal sealed class RuntimeInfo : xcjfowby
{
    private xcjfowdk host;

    public bool HostFlag => Host.bnsdcbov;

    public string HostValue => Host.bnsdcbow;

    public bool IsValid => xcjfowdc.ikdmmdsl(null);

    public string Version => xcjfowdc.mmxshobg;

    public string VersionText => xcjfowdc.mmxshobg;

    public int Build => xcjfowdc.mmxshobi;

    public string Product => xcjfowdc.mmxshobh;

    public bool Is64BitProcess => Environment.Is64BitProcess;

    internal xcjfowdk Host
    {
        get
        {
            if (host == null)
            {
                // CompareExchange stores the new instance only while host is still null.
                // Concurrent first reads may each build one, but all of them return the single
                // stored instance.
                Interlocked.CompareExchange(ref host, new xcjfowdk(), null);
            }

            return host;
        }
    }

    /// <summary>
    /// A null item yields an empty string instead of throwing.
    /// </summary>
    public string GetText(xcjfowcg item) => item != null ? item.teycnsgl : string.Empty;
}
