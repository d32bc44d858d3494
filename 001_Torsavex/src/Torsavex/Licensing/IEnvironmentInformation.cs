namespace Torsavex.Licensing
{
    /// <summary>
    /// Facts about the running application and its environment.
    /// </summary>
    internal interface IEnvironmentInformation
    {
        bool IsVirtualEnvironment { get; }

        string VirtualEnvironment { get; }

        bool IsSystemClockRollback { get; }

        int InstanceCount { get; }

        string ApplicationName { get; }

        string ApplicationVersion { get; }

        string ProcessName { get; }

        bool Is64BitProcess { get; }
    }
}
