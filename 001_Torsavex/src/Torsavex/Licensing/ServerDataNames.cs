/*
 * Defines a fixed set of name values as static readonly fields, so every caller reads the same
 * instances. Most entries are built the same way: the shared BaseName prefix is joined with a
 * value from gfbidvbk.oqvulxug, picked by its numeric argument, and the result is wrapped in a new
 * gfbiduyx. The two product entries at the end reuse existing gfbidvam fields instead. Static
 * initializers run in declaration order, so BaseName must be assigned before any entry that uses
 * it.
 */
#pragma warning disable

using System.Management;
using System.Net.NetworkInformation;
using System.Security;
using System.Security.Cryptography;

using Microsoft.Win32;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Abstract with only a protected constructor, so it cannot be created directly; callers use
    /// its static fields through the type name.
    /// </summary>
    internal abstract class ServerDataNames
    {
        protected ServerDataNames()
        {
        }

        #region Constants

        /// <summary>
        /// Prefix for every node entry below; keep it the first field, since an entry declared
        /// above it would be initialized while it is still unassigned.
        /// </summary>
        public static readonly gfbiduyx BaseName = new gfbiduyx(gfbidvbk.oqvulxug("", 58318));

        /// <summary>
        /// These entries differ only in the numeric argument passed to oqvulxug, so a new entry
        /// needs its own argument and the same BaseName prefix.
        /// </summary>
        public static readonly gfbiduyx ProductIdNode = new gfbiduyx(BaseName + gfbidvbk.oqvulxug("", 62737));

        public static readonly gfbiduyx SerialNode = new gfbiduyx(BaseName + gfbidvbk.oqvulxug("", 62474));

        public static readonly gfbiduyx DateTimeNode = new gfbiduyx(BaseName + gfbidvbk.oqvulxug("", 59549));

        /// <summary>
        /// A separate entry from DateTimeNode, built from its own argument rather than derived from
        /// it.
        /// </summary>
        public static readonly gfbiduyx DateTimeNode2 = new gfbiduyx(BaseName + gfbidvbk.oqvulxug("", 60252));

        public static readonly gfbiduyx MacAddressNode = new gfbiduyx(BaseName + gfbidvbk.oqvulxug("", 59708));

        public static readonly gfbiduyx VolumeSerialNode = new gfbiduyx(BaseName + gfbidvbk.oqvulxug("", 63377));

        public static readonly gfbiduyx VolumeSizeNode = new gfbiduyx(BaseName + gfbidvbk.oqvulxug("", 57795));

        public static readonly gfbiduyx StartTimeNode = new gfbiduyx(BaseName + gfbidvbk.oqvulxug("", 63369));

        public static readonly gfbiduyx LastRefreshTimeNode = new gfbiduyx(BaseName + gfbidvbk.oqvulxug("", 63664));

        public static readonly gfbiduyx TimeDiffNode = new gfbiduyx(BaseName + gfbidvbk.oqvulxug("", 63681));

        public static readonly gfbiduyx TokenNode = new gfbiduyx(BaseName + gfbidvbk.oqvulxug("", 62844));

        public static readonly gfbiduyx KeyNode = new gfbiduyx(BaseName + gfbidvbk.oqvulxug("", 59526));

        public static readonly gfbiduyx MacDigestTimestampNode = new gfbiduyx(BaseName + gfbidvbk.oqvulxug("", 61564));

        public static readonly gfbiduyx IpAddressNode = new gfbiduyx(BaseName + gfbidvbk.oqvulxug("", 57701));

        public static readonly gfbiduyx CpuIdNode = new gfbiduyx(BaseName + gfbidvbk.oqvulxug("", 62414));

        public static readonly gfbiduyx NumProcessorsNode = new gfbiduyx(BaseName + gfbidvbk.oqvulxug("", 59693));

        public static readonly gfbiduyx MotherboardSerialNode = new gfbiduyx(BaseName + gfbidvbk.oqvulxug("", 62156));

        public static readonly gfbiduyx BiosSerialNode = new gfbiduyx(BaseName + gfbidvbk.oqvulxug("", 62588));

        public static readonly gfbiduyx MachineGuidNode = new gfbiduyx(BaseName + gfbidvbk.oqvulxug("", 63105));

        public static readonly gfbiduyx DrivesNode = new gfbiduyx(BaseName + gfbidvbk.oqvulxug("", 60921));

        /// <summary>
        /// Likewise separate from DrivesNode, with its own argument.
        /// </summary>
        public static readonly gfbiduyx DrivesNode2 = new gfbiduyx(BaseName + gfbidvbk.oqvulxug("", 63040));

        public static readonly gfbiduyx BuildDateNode = new gfbiduyx(BaseName + gfbidvbk.oqvulxug("", 59196));

        public static readonly gfbiduyx MsiVersionNode = new gfbiduyx(BaseName + gfbidvbk.oqvulxug("", 63433));

        public static readonly gfbiduyx IpCountryNode = new gfbiduyx(BaseName + gfbidvbk.oqvulxug("", 60299));

        public static readonly gfbiduyx RegisteredCompanyNode = new gfbiduyx(BaseName + gfbidvbk.oqvulxug("", 59560));

        public static readonly gfbiduyx RegisteredOwnerNode = new gfbiduyx(BaseName + gfbidvbk.oqvulxug("", 58027));

        public static readonly gfbiduyx MachineNameNode = new gfbiduyx(BaseName + gfbidvbk.oqvulxug("", 62781));

        public static readonly gfbiduyx OsVersionNode = new gfbiduyx(BaseName + gfbidvbk.oqvulxug("", 61522));

        public static readonly gfbiduyx CountryNode = new gfbiduyx(BaseName + gfbidvbk.oqvulxug("", 61219));

        public static readonly gfbiduyx DsSaltNode = new gfbiduyx(BaseName + gfbidvbk.oqvulxug("", 59315));

        public static readonly gfbiduyx IpIspNode = new gfbiduyx(BaseName + gfbidvbk.oqvulxug("", 59808));

        /// <summary>
        /// Assigned straight from gfbidvam.tnnbpncf, without the BaseName prefix or a new gfbiduyx
        /// wrapper.
        /// </summary>
        public static readonly gfbiduyx ProductName = gfbidvam.tnnbpncf;

        /// <summary>
        /// Taken the same way from gfbidvam.tnnbpncl.
        /// </summary>
        public static readonly gfbiduyx ProductVersion = gfbidvam.tnnbpncl;

        #endregion Constants
    }
}
