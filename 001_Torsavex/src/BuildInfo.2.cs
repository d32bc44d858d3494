/*
 * Exposes build values through static properties that each forward to Dispatcher2.Invoke with no
 * arguments. The static constructor makes one dispatched call before any static member is first
 * used, so every property read happens after it. The nested Timestamp struct is a plain pair of a
 * tick count and an offset, and KeyedCache holds such pairs.
 */
using System;

sealed class BuildInfo
{
    private static readonly KeyedCache<BuildInfo.Timestamp> _timestamps;
    private static string _buildText;
    public static string BuildVersion { get { return (string)Dispatcher2.Invoke("\uE22E", new object[0]); } }
    public static int BuildNumber { get { return (int)Dispatcher2.Invoke("\uE22F", new object[0]); } }
    public static DateTime BuildDate { get { return (DateTime)Dispatcher2.Invoke("\uE230", new object[0]); } }
    /// <summary>
    /// The runtime runs this once per application domain before the first static member access, so
    /// the properties can rely on it having run.
    /// </summary>
    static BuildInfo()
    {
        Dispatcher2.Invoke("\uE231", new object[0]);
    }
    private static string ReadBuildText()
    {
        return (string)Dispatcher2.Invoke("\uE232", new object[0]);
    }
    public BuildInfo()
    {
    }
    /// <summary>
    /// A plain value type, so copies of it are independent and every field starts at zero.
    /// </summary>
    private struct Timestamp
    {
        private long _ticks;
        private int _offset;
        public long Ticks { get { return _ticks; } set { _ticks = value; } }
        public int Offset { get { return _offset; } set { _offset = value; } }
    }
}
