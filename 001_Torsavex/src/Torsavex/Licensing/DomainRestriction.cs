namespace Torsavex.Licensing
{
    /// <summary>
    /// Binds a licence to a network domain and role.
    /// </summary>
    internal sealed class DomainRestriction : Restriction
    {
        public string Domain { get; set; }

        public string Role { get; set; }
    }
}
