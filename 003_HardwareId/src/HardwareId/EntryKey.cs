using System;
using System.ComponentModel;

namespace HardwareId
{
  /// <summary>
  /// Category/item identifier.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal struct EntryKey : IEquatable<EntryKey>
  {
    /// <summary>
    /// Category key.
    /// </summary>
    public readonly string Category;

    /// <summary>
    /// Item value.
    /// </summary>
    public readonly string Item;

    /// <summary>
    /// Initializes a new instance of <see cref="EntryKey"/> structure.
    /// </summary>
    /// <param name="key">The unique identifier to the desired category.</param>
    /// <param name="value">The unique identifier to the desired item.</param>
    public EntryKey(string key, string value)
    {
      if (key == null) throw new ArgumentNullException(xcjfowkc.mpsvpjxl("", 59652));
      if (value == null) throw new ArgumentNullException(xcjfowkc.mpsvpjxl("", 59341));

      Category = key;
      Item = value;
    }

    /// <inheritdoc/>
	public bool Equals(EntryKey other)
	{
	  return string.Equals(Category, other.Category) && string.Equals(Item, other.Item);
	}

    /// <inheritdoc/>
    public override int GetHashCode()
    {
      return xcjfowhb.ujfhqgsb(Category) ^ xcjfowhb.ujfhqgsb(Item);
    }
  }
}
