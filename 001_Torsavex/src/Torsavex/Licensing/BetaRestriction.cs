namespace Torsavex.Licensing
{
    /// <summary>
    /// Marks a licence for a beta build.
    /// </summary>
    internal sealed class BetaRestriction : Restriction
    {
        public string BuildType { get; set; }

        public string RecentChanges { get; set; }
    }
}
