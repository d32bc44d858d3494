namespace Torsavex.Licensing
{
    /// <summary>
    /// The running application, as <see cref="cwycbaoh"/> reads it.
    /// </summary>
    internal static class TypeUtil
    {
        public static string ApplicationName
        {
            get { return cwycbaoh.uldatsez; }
        }

        public static int InstanceCount
        {
            get { return cwycbaoh.uldatsfb; }
        }

        public static string ApplicationVersion
        {
            get { return cwycbaoh.uldatsfa; }
        }
    }
}
