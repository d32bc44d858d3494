using System;
using System.Management;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using Torsavex.Licensing;

/// <summary>Provides information about the licensing build.</summary>
internal sealed class BuildInfo
{
    /// <summary>
    /// The static fields are filled once in the static constructor, before any property is first
    /// read.
    /// </summary>
    private static readonly gaohjeny<BuildInfo.BuildData> buildData;
    private static string version;
    private static string name;

    /// <summary>Gets the build version.</summary>
    /// <remarks>The format of the version information is x.y.z</remarks>
    public static string Version
    {
        get => (string)gaohjexx.ioqrfqgq(4339121U, (MethodBase)null, (object)null, (object[])null);
    }

    /// <summary>Gets the build name.</summary>
    /// <remarks>The format of the name information is VersionName-StatusName</remarks>
    public static string Name
    {
        get => (string)gaohjexx.ioqrfqgq(4340133U, (MethodBase)null, (object)null, (object[])null);
    }

    /// <summary>Gets the build revision number.</summary>
    public static int Revision
    {
        get => (int)gaohjexx.ioqrfqgq(4341303U, (MethodBase)null, (object)null, (object[])null);
    }

    /// <summary>Gets the build release date.</summary>
    public static DateTime ReleaseDate
    {
        get => (DateTime)gaohjexx.ioqrfqgq(4340949U, (MethodBase)null, (object)null, (object[])null);
    }

    /// <summary>
    /// Runs exactly once per app domain. If it throws, every later access to BuildInfo throws
    /// TypeInitializationException.
    /// </summary>
    static BuildInfo() => gaohjexx.ioqrfqgq(4341100U, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof (BuildInfo).TypeHandle), (object) null, (object[]) null);

    /// <summary>Returns a value indicating whether the build has expired.</summary>
    /// <param name="date">An optional UTC date that overrides the system clock.</param>
    /// <returns>
    /// The value true or false indicating whether the build has expired.
    /// </returns>
    public static bool IsExpired(DateTime? date = null)
    {
        object obj = gaohjexx.ioqrfqgq(4343401U, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof (BuildInfo).TypeHandle), (object) null, new object[1]
        {
            date
        });
        return (bool)obj;
    }

    private static string ReadVersion() => (string) gaohjexx.ioqrfqgq(4342849U, (MethodBase) null, (object) null, (object[]) null);

    private static string ReadName() => (string) gaohjexx.ioqrfqgq(4339843U, (MethodBase) null, (object) null, (object[]) null);

    /// <summary>
    /// The single shared instance is Serializable, so it can travel with delegates across
    /// serialization boundaries.
    /// </summary>
    [Serializable]
    private sealed class Callbacks
    {
        public static readonly BuildInfo.Callbacks Instance = new BuildInfo.Callbacks();

        internal BuildInfo.BuildData Convert(BuildInfo.BuildData data)
        {
            object obj = gaohjexx.ioqrfqgq(4344522U, (MethodBase)null, (object)this, new object[1]
            {
                (object) data
            });
            return (BuildInfo.BuildData)obj;
        }
    }

    /// <summary>
    /// The release date is stored as ticks next to the revision. This keeps the struct blittable
    /// and free of DateTime.
    /// </summary>
    internal struct BuildData
    {
        private long ticks;
        private int revision;

        public long Ticks
        {
            get => this.ticks;
            set => this.ticks = value;
        }

        public int Revision
        {
            get => this.revision;
            set => this.revision = value;
        }
    }
}
