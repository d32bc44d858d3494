namespace Torsavex.Licensing
{
    /// <summary>
    /// Settings of a licence context.
    /// </summary>
    internal sealed class ContextSettings
    {
        public ContextSettings()
        {
            CheckSystemTimeRoollback = true;
        }

        public bool CheckSystemTimeRoollback { get; set; }
    }
}
