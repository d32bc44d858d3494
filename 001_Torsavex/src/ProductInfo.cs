/*
 * Exposes build date information as text, as an int and as a DateTime through static getters that
 * call CallDispatcher. The nested ProductRevision struct pairs a 64-bit sequence with a 32-bit
 * revision in plain fields.
 */
using System;
using System.Security;

internal sealed class ProductInfo
{
  private static readonly uqbhvlcapliaevfvwbvigpikrfqyjx<ProductInfo.ProductRevision> revisions;
  private static string cachedText;

  public static string BuildDateText {
    get { return (string)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE278", new object[] { }); }
  }

  public static int BuildDateValue {
    get { return (int)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE279", new object[] { }); }
  }

  public static DateTime BuildDate {
    get { return (DateTime)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE27A", new object[] { }); }
  }

  /// <summary>
  /// The runtime runs this once, before the first access to any static member, so the build date
  /// getters never run ahead of it.
  /// </summary>
  static ProductInfo() {
    CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE27B", new object[] { });
  }

  private static string GetBuildDateText() { return (string)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE27C", new object[] { }); }

  private struct ProductRevision
  {
    private Int64 sequence;
    private Int32 revision;

    public Int64 Sequence {
      get { return sequence; }
      set { sequence = value; }
    }

    public Int32 Revision {
      get { return revision; }
      set { revision = value; }
    }
  }
}
