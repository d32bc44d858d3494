/*
 * Supplies a fixed context name, read from string table entry 442 on each access.
 */
namespace Torsavex.Licensing;

internal sealed class NamedLicenseContext : TorsavexLicenseContext
{
    public override string ContextName { get => StringTable.GetString(442); }
}
