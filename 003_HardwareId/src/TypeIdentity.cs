/// <summary>
/// Splits a type reference at its first comma into a trimmed type name and an assembly part, which
/// it hands to AssemblyIdentity.Parse. Its setters clear the cached fullName.
/// </summary>
internal sealed class TypeIdentity
{
    private string typeName;
    private AssemblyIdentity assembly;
    private string fullName;
    public string TypeName { set { typeName = value; fullName = null; } }
    public AssemblyIdentity Assembly { get { return assembly; } set { assembly = value; fullName = null; } }
    public static TypeIdentity Parse(string text)
    {
        if (text == null) {
            throw new System.ArgumentNullException(vnydalay.kaikkoud("", 60811));
        }
        if (text.Length == 0) {
            throw new System.ArgumentException(vnydalay.kaikkoud("", 60106));
        }
        TypeIdentity identity = new TypeIdentity();
        // A type name can't contain a comma, since everything after the first comma goes to the
        // assembly parser. Text with no comma throws.
        int commaIndex = text.IndexOf(',');
        if (commaIndex == -1) {
            throw new System.ArgumentException(vnydalay.kaikkoud("", 61925));
        }
        identity.TypeName = text.Substring(0, commaIndex).Trim();
        identity.Assembly = AssemblyIdentity.Parse(text.Substring(commaIndex + 1));
        return identity;
    }
    internal TypeIdentity()
    {
    }
}
