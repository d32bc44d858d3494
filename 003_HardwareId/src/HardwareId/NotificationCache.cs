using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace HardwareId
{
  /// <summary>
  /// Cache of notification entries keyed by license.
  /// </summary>
  [Serializable]
  [DesignerCategory("Component"), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
  internal sealed class NotificationCache : xcjfowea
  {
    /// <summary>
    /// Initializes a new instance of <see cref="NotificationCache"/> class.
    /// </summary>
    public NotificationCache() { }

    /// <summary>
    /// Retrieves all notification entries.
    /// </summary>
    /// <returns>A collection of the notification entries.</returns>
    public IEnumerable<NotificationEntry> Entries
    {
      get
      {
        lock (syncRoot)
          return new List<NotificationEntry>(entries.Values).AsReadOnly();
      }
    }

    /// <summary>
    /// Updates a notification.
    /// </summary>
    /// <param name="license">The license instance.</param>
    /// <param name="original">The notification to process.</param>
    public void Update(xcjfowbz license, NotificationEntry original)
    {
      if (license == null) return;

      string key = license.ymbvjnsx ?? string.Empty;

      lock (syncRoot)
      {
        NotificationEntry item = original ?? new NotificationEntry();

        NotificationEntry prev;

        if (entries.TryGetValue(key, out prev))
        {
          MergeEntries(item, prev);

          entries[key] = item;
        }
        else
          entries.Add(key, item);

        item.Accept(license);
      }
    }

    /// <summary>
    /// Processes an exception.
    /// </summary>
    /// <param name="error">The exact error occured.</param>
    /// <param name="license">The license which helps to generate the exception.</param>
    /// <param name="original">The notification to process.</param>
    public void ReportError(Exception error, xcjfowbz license = null, NotificationEntry original = null)
    {
      if (error == null) return;

      string key = ((license != null ? license.ymbvjnsx : null) ?? string.Empty);

      lock (syncRoot)
      {
        NotificationEntry item;

        if (entries.TryGetValue(key, out item))
        {
          item.Error = error;

          if (original != null)
            MergeEntries(item, original);

          if (license != null)
            item.Accept(license);
        }
        else
        {
          NotificationEntry dest = original ?? new NotificationEntry();

          dest.Error = error;

          if (license != null)
            dest.Accept(license);

          entries.Add(key, dest);
        }
      }
    }

    private void MergeEntries(NotificationEntry a, NotificationEntry b)
    {
      foreach (var pair in b.StrongItems)
        if (!a.StrongItems.ContainsKey(pair.Key))
          a.StrongItems.Add(pair.Key, pair.Value);

      foreach (var pair in b.WeakItems)
        if (!a.WeakItems.ContainsKey(pair.Key))
          a.WeakItems.Add(pair.Key, pair.Value);

      foreach (var pair in b.CollisionItems)
        if (!a.CollisionItems.ContainsKey(pair.Key))
          a.CollisionItems.Add(pair.Key, pair.Value);
    }

    [NonSerialized]
    private readonly object syncRoot = new object();

    [NonSerialized]
    private readonly Dictionary<string, NotificationEntry> entries = new Dictionary<string, NotificationEntry>();
  }
}
