namespace Torsavex.Licensing
{
    /// <summary>
    /// The running application, as <see cref="ApplicationInfo"/> reads it.
    /// </summary>
    internal static class TypeUtil
    {
        public static string ApplicationName
        {
            get { return ApplicationInfo.Name; }
        }

        public static int InstanceCount
        {
            get { return ApplicationInfo.InstanceCount; }
        }

        public static string ApplicationVersion
        {
            get { return ApplicationInfo.Version; }
        }
    }
}
