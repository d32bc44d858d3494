/*
 * Derives a key for a restriction by concatenating the application name, license id, restriction
 * name and restriction id without separators, then passing the result to wohvulss.rmjbtvtu.
 */
using System.Text;
using Torsavex.Licensing;

namespace Torsavex
{
    namespace Licensing
    {
        static class wohvulrs
        {
            public static string iyiecdjn(Restriction restriction, IEnvironmentInformation environment)
            {
                StringBuilder builder = new StringBuilder();

                // A null environment or a null license just leaves out that part; the restriction
                // itself must not be null.
                if (environment != null)
                {
                    builder.Append(environment.ApplicationName);
                }

                if (restriction.License != null)
                {
                    builder.Append(restriction.License.Id);
                }

                builder.Append(restriction.Name);
                builder.Append(restriction.Id);

                return wohvulss.rmjbtvtu(builder.ToString());
            }
        }
    }
}
