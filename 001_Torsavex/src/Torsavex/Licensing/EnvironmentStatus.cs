namespace Torsavex.Licensing
{
    /// <summary>
    /// Provides environment related helpers.
    /// </summary>
    internal static class EnvironmentStatus
    {
    }
}
