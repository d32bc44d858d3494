namespace Torsavex.Licensing
{
    /// <summary>
    /// Limits how and where a licence may be used.
    /// </summary>
    internal sealed class UsageRestriction : Restriction
    {
        public string Usage { get; set; }

        public bool? CanRunInVirtualEnvironment { get; set; }

        public string ProcessList { get; set; }
    }
}
