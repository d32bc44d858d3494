using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Torsavex.Licensing;

/// <summary>
/// A collection of restrictions that can be applied to a license.
/// </summary>
internal sealed class RestrictionCollection : KeyedCollection<String, Restriction>
{
  /// <summary>
  /// Returns null when no restriction has this name, including when the collection is empty.
  /// </summary>
  public Restriction FindByName(String name)
    {
        // KeyedCollection leaves Dictionary null until it builds a lookup table, so a null table
        // means nothing can match.
        if (Dictionary != null)
        {
            Restriction restriction;
            if (Dictionary.TryGetValue(name, out restriction))
                return restriction;
        }
        return null;
    }

    #region protected members

    /// <summary>
    /// Get the key for the restriction item.
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    protected override String GetKeyForItem(Restriction item)
    {
        // Restrictions are keyed by Name, so adding a second restriction with the same name
        // throws.
        return item.Name;
    }

    #endregion
}
