using System.Reflection;

namespace Torsavex.Licensing
{
    /// <summary>
    /// An assembly named in a licence.
    /// </summary>
    internal sealed class AssemblyData
    {
        public string AssemblyName { get; set; }

        public string Version { get; set; }

        public string Culture { get; set; }

        public string PublicKeyToken { get; set; }

        /// <summary>
        /// The assembly's display name, with the parts the licence gives.
        /// </summary>
        public override string ToString()
        {
            string name = AssemblyName;
            if (!string.IsNullOrEmpty(Version))
                name += ", Version=" + Version;
            if (!string.IsNullOrEmpty(Culture))
                name += ", Culture=" + Culture;
            if (!string.IsNullOrEmpty(PublicKeyToken))
                name += ", PublicKeyToken=" + PublicKeyToken;
            return name;
        }
    }
}
