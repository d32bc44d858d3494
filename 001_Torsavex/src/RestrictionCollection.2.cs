/// <summary>
/// A KeyedCollection keyed by Type. GetKeyForItem supplies each item's key through
/// Dispatcher2.Invoke when the item is inserted, so adding an item whose key is already present
/// throws ArgumentException. GetRestriction looks up a Restriction by type through the same
/// dispatcher.
/// </summary>
internal sealed class RestrictionCollection : System.Collections.ObjectModel.KeyedCollection<System.Type, Torsavex.Licensing.Restriction>, System.Collections.Generic.ICollection<Torsavex.Licensing.Restriction>, System.Collections.Generic.IEnumerable<Torsavex.Licensing.Restriction>, System.Collections.IEnumerable {
    public Torsavex.Licensing.Restriction GetRestriction(System.Type restrictionType) {
        string key = "\uE2A6";
        object[] args = new object[2];
        args[0] = this;
        args[1] = restrictionType;
        return (Torsavex.Licensing.Restriction)Dispatcher2.Invoke(key, args);
    }
    protected override System.Type GetKeyForItem(Torsavex.Licensing.Restriction item) {
        string key = "\uE2A7";
        object[] args = new object[2];
        args[0] = this;
        args[1] = item;
        return (System.Type)Dispatcher2.Invoke(key, args);
    }
}
