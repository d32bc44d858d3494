namespace Torsavex.Licensing
{
    /// <summary>
    /// The outcome of a restriction's check.
    /// </summary>
    internal enum ValidationResult
    {
        Ok = 0,
        BadFormat = 1,
        Expired = 2,
        Invalid = 3
    }
}
