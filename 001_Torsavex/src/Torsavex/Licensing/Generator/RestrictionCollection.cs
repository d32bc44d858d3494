using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Torsavex.Licensing.Generator;

/// <summary> An individual license can have one or more restrictions placed 
/// on it.  A restriction is a desired limitation upon a generated
/// license, allowing for controls like evaluation times, feature
/// lists, and expiration dates.</summary>
internal sealed class RestrictionCollection:KeyedCollection<string,Restriction>
{
    /// <summary> License the restrictions are on. </summary>
    private ILicense _license;

    /// <summary> Gets the license. </summary>
    /// <value> The license. </value>
    public ILicense License
    {
        get { return _license; }
    }

    /// <summary> Initializes an instance of the <see cref="RestrictionCollection" /> class. </summary>
    /// <param name="license"> . </param>
    public RestrictionCollection(ILicense license)
    {
        _license = license;
    }

    /// <summary> Searches for the first by name. </summary>
    /// <param name="name"> . </param>
    /// <returns> The found restriction by name. </returns>
    public Restriction FindByName(string name)
    {
        Restriction restriction = null;
        if (null != base.Dictionary)
        {
            if (base.Dictionary.TryGetValue(name, out restriction))
            {
                return restriction;
            }
        }
        return null;
    }

    /// <summary> When implemented in a derived class, extracts the key from the specified element. </summary>
    /// <param name="item"> The element from which to extract the key. </param>
    /// <returns> The key for the specified element. </returns>
    protected override string GetKeyForItem(Restriction item)
    {
        return item.Name;
    }

    /// <summary> Inserts an item. </summary>
    /// <param name="index"> Zero-based index of the. </param>
    /// <param name="item">  The item. </param>
    protected override void InsertItem(int index, Restriction item)
    {
        if (null != item)
        {
            item.License = this.License;
        }
        base.InsertItem(index, item);
    }

    /// <summary> Sets an item. </summary>
    /// <param name="index"> Zero-based index of the. </param>
    /// <param name="item">  The item. </param>
    protected override void SetItem(int index, Restriction item)
    {
        if (null != item)
        {
            item.License = this.License;
        }
        base.SetItem(index, item);
    }
}
