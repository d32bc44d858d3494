using System;
using System.Collections.Generic;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Expiration tracker: the latest time this process has seen for a licence or restriction id,
    /// and whether the clock has since gone back before it.
    /// </summary>
    internal sealed class efcrdmeh
    {
        private static readonly Dictionary<string, DateTime> lastSeen = new Dictionary<string, DateTime>();

        private readonly bool clockReset;

        private readonly DateTime lastTime;

        public efcrdmeh(string id)
        {
            if (id == null)
            {
                throw new ArgumentNullException("id");
            }
            DateTime now = DateTime.UtcNow;
            lock (lastSeen)
            {
                DateTime seen;
                if (lastSeen.TryGetValue(id, out seen) && seen > now)
                {
                    clockReset = true;
                    lastTime = seen;
                }
                else
                {
                    lastSeen[id] = now;
                    lastTime = now;
                }
            }
        }

        public bool qclpgpax
        {
            get { return clockReset; }
        }

        public DateTime qclpgpaz
        {
            get { return lastTime; }
        }
    }
}
