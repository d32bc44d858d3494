namespace Torsavex.Licensing
{
    /// <summary>
    /// Creates restrictions by type name.
    /// </summary>
    internal interface IRestrictionFactory
    {
        Restriction CreateRestriction(string actualType);
    }
}
