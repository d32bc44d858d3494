using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace HardwareId
{
  /// <summary>
  /// Usage record with counters and timestamps.
  /// </summary>
  [DesignerCategory("Component"), EditorBrowsable(EditorBrowsableState.Never)]
  internal sealed class UsageRecord : xcjfoweb
  {
    private DateTime firstRecorded;

    private DateTime? lastUpdated;

    private string key;

    /// <summary>
    /// Accesses the <see cref="Key"/> property-values.
    /// </summary>
    public string Key { get { return key; } set { key = value; } }

    private string value;

    /// <summary>
    /// Accesses the <see cref="Value"/> property-values.
    /// </summary>
    public string Value { get { return value; } set { this.value = value; } }

    private int count;

    public int Count { get { return count; } set { count = value; } }

    private int? code;

    /// <summary>
    /// Assigns the recorded code.
    /// </summary>
    public int? Code { set { code = value; } }

    /// <summary>
    /// Gets the time when this information is first recorded.
    /// </summary>
    public DateTime FirstRecorded { get { return firstRecorded; } }

    /// <summary>
    /// Gets the last update time for this information.
    /// </summary>
    public DateTime? LastUpdated { get { return lastUpdated; } }

    /// <summary>
    /// Gets the time span between the first and the last update.
    /// </summary>
    public TimeSpan? Lifetime
    {
      get
      {
        if (!lastUpdated.HasValue) return null;

        return lastUpdated.Value - firstRecorded;
      }
    }

    /// <summary>
    /// Initializes a new instance of <see cref="UsageRecord"/> class.
    /// </summary>
    /// <param name="key">The key value.</param>
    /// <param name="value">The value.</param>
    public UsageRecord(string key, string value)
    {
      if (key == null) throw new ArgumentNullException(xcjfowkc.mpsvpjxl("", 59414));
      if (value == null) throw new ArgumentNullException(xcjfowkc.mpsvpjxl("", 58897));

      Key = key;
      Value = value;
    }

    /// <summary>
    /// Triggers the last-update timestamp.
    /// </summary>
    public void Touch()
    {
      DateTime utc = DateTime.UtcNow;

      if (Count == 0)
        firstRecorded = utc;

      lastUpdated = utc;

      Count++;
    }

    /// <summary>
    /// Re-assigns the <see cref="code"/> property-values.
    /// </summary>
    /// <param name="value">The new value to assign.</param>
    public void RecordCode(int value)
    {
      Touch();
      Code = value;
    }

    /// <summary>
    /// Re-assigns the <see cref="code"/> property-values.
    /// </summary>
    /// <param name="value">The new value to assign.</param>
    public void RecordStatus(xcjfowbm value)
    {
      int hr = (int) value.sdvisoyr;

      RecordCode(MapCode(hr));
    }

    private static int MapCode(int value)
    {
      switch (value)
      {
        case 1:
          return 0;

        case 5:
          return 1;

        case 11:
          return 2;

        default:
          return 3;
      }
    }
  }
}
