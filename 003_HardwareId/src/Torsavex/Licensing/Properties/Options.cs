using System.Resources;

namespace Torsavex.Licensing.Properties {
    /// <summary>
    /// The help texts of the command-line options, by option name. Their resources are not in the sources.
    /// </summary>
    internal static class Options {
        private static ResourceManager resourceManager;

        public static ResourceManager ResourceManager {
            get {
                if (resourceManager == null) {
                    resourceManager = new ResourceManager("Torsavex.Licensing.Properties.Options", typeof(Options).Assembly);
                }
                return resourceManager;
            }
        }
    }
}
