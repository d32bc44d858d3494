/*
 * Exposes runtime facts. Most properties read static members of qqdebwbk, while availability and
 * description come from a qqdebwbs that is created lazily and cached per instance.
 */
using System;
using System.Threading;

internal sealed class RuntimeInfo : qqdebwaj
{
  private qqdebwbs _details;

  public bool IsAvailable => this.Details.yvalipjy;

  public string Description => this.Details.yvalipjz;

  public bool IsCurrent => qqdebwbk.kblpxtqd(new DateTime?());

  public string Name => qqdebwbk.opccyljd;

  public string DisplayName => qqdebwbk.opccyljd;

  public int Number => qqdebwbk.opccyljf;

  public string Version => qqdebwbk.opccylje;

  public bool Is64BitProcess => Environment.Is64BitProcess;

  internal qqdebwbs Details
  {
    get
    {
      // CompareExchange lets concurrent first callers race; only one instance is stored, and every
      // caller returns the stored one.
      if (this._details == null)
        Interlocked.CompareExchange<qqdebwbs>(ref this._details, new qqdebwbs(), (qqdebwbs) null);
      return this._details;
    }
  }

  public string GetText(qqdebwaq item)
  {
    return item != null ? item.kwduuamh : string.Empty;
  }
}
