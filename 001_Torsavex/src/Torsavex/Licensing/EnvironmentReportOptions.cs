using System.Collections.Generic;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Which facts of the running application an environment report collects.
    /// </summary>
    public class EnvironmentReportOptions
    {
        public bool CollectApplicationInformation { get; set; }

        public bool CollectUserInformation { get; set; }

        public bool CollectVirtualMachineInformation { get; set; }

        public bool CollectProcessInformation { get; set; }

        public bool CollectLoadeModules { get; set; }

        public bool CollectLoadedAssemblies { get; set; }

        public bool CollectEnvironmentVariables { get; set; }

        public List<string> ProcessNames { get; set; }

        public List<string> AssemblyNames { get; set; }

        public List<string> EnvironmentVariables { get; set; }

        public EnvironmentReportOptions()
        {
            CollectApplicationInformation = true;
            CollectUserInformation = true;
            CollectVirtualMachineInformation = true;
            CollectProcessInformation = true;
            CollectLoadeModules = true;
            CollectLoadedAssemblies = true;
            CollectEnvironmentVariables = true;
            ProcessNames = new List<string>();
            AssemblyNames = new List<string>();
            EnvironmentVariables = new List<string>();
        }
    }
}
