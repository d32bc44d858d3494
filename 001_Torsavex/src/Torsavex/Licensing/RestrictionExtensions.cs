using System.Linq;
using System.Text;

namespace Torsavex.Licensing
{
    internal static class RestrictionExtensions
    {
        /// <summary>
        /// Computes a hash code for the specified restriction.
        /// </summary>
        /// <param name="self">The restriction.</param>
        /// <param name="checker">The environment information.</param>
        /// <returns>The hash identifier.</returns>
        public static string GetRestrictionHash(this Restriction self, IEnvironmentInformation checker)
        {
            StringBuilder builder = new StringBuilder();
            if (checker != null)
                builder.Append(checker.ApplicationName);
            if (self.License != null)
                builder.Append(self.License.Id);
            builder.Append(self.Name);
            builder.Append(self.Id);
            return kqvrbsyr.pklvcjsl(builder.ToString());
        }
    }
}
