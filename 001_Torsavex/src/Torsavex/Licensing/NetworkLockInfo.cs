/*
 * Pairs a tick count with a counter as two plain longs.
 */
namespace Torsavex.Licensing
{
    internal struct NetworkLockInfo
    {
        public long Ticks;
        public long Counter;
    }
}
