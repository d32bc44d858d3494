/*
 * Maps a ComputerName restriction to the machine name and a UserName restriction to the user name,
 * and returns null for any other restriction type.
 */
namespace Torsavex.Licensing
{
    internal static class RestrictionExtensions
    {
        public static string GetData(this Restriction restriction, IEnvironmentInformation environmentInformation)
        {
            if (restriction is ComputerName) return environmentInformation.MachineName;
            if (restriction is UserName) return environmentInformation.UserName;

            return null;
        }
    }
}
