/*
 * Keeps a service's license values (user key, token, key bytes, failed-attempt count) and persists
 * them through the vyxtngvv base. Save and Load first try the base's default storage and, if that
 * throws, retry once in machine-local mode.
 */
using System.Linq;

namespace Torsavex.Licensing
{
    internal sealed class vyxtngvy : vyxtngvv, IServiceLicenseStore
    {

        public string UserKey { get; set; }

        public string LicenseToken { get; set; }

        public byte[] LicenseKey { get; set; }

        public int NumberOfFailedAttempts { get; set; }

        /// <summary>
        /// Only UserKey decides this, so a store with a token or key bytes but no user key still
        /// reports false.
        /// </summary>
        public bool IsLoaded { get { return this.UserKey != null; } }

        public vyxtngvy(string aServiceName) : base(aServiceName) { }


        /// <summary>Saves the service license to persistent storage.</summary>
        public void Save()
        {
            try
            {
                // Any exception here leads to the machine-local retry; if that retry also throws,
                // its exception reaches the caller.
                base.Save();
            }
            catch
            {
                base.Save(aForceMachinLocal: true);
            }
        }

        /// <summary>Loads the service license from persistent storage.</summary>
        public void Load()
        {
            try
            {
                // Any exception here leads to a retry with the flag set to true; a second failure
                // propagates to the caller.
                base.Load();
            }
            catch
            {
                base.Load(true);
            }
        }
    }
}
