/*
 * Tracks a trial license held in isolated storage, exposing whether it has expired, its activation
 * and first-used UTC dates, and a usage count. The constructor rejects a null key name, creates a
 * License stamped with the current UTC time, formats licenseIsf from the encoded key name and then
 * calls initializeLicense. initializeLicense and the other private helpers hand their work to
 * CodeVirtualizer.Execute. Those helpers initialize saved, trial or perpetual licenses, create a
 * new trial, load or read a license file, and build a DES instance from a key string.
 */
using System;
using System.IO.IsolatedStorage;
using System.Security.Cryptography;

namespace Torsavex.Licensing
{
    internal sealed class TrialLicense
    {
        /// <summary>
        /// Holds a License with current-time defaults from construction onward, so it is never null
        /// once the constructor has run.
        /// </summary>
        private License license;
        private string licenseIsf;
        private bool m_licenseCreateSucceeded;
        private bool m_licenseDeleted;
        /// <summary>
        /// Static, so a single flag is shared by every TrialLicense instance.
        /// </summary>
        private static bool m_licenseFirstTimeUsageSaved;

        public bool HasExpired
        {
            get
            {
                return (bool)CodeVirtualizer.Execute(
                    4597018,
                    null,
                    this,
                    null);
            }
        }

        public DateTime ActivationDateUtc
        {
            get
            {
                return (DateTime)CodeVirtualizer.Execute(
                    4598369,
                    null,
                    this,
                    null);
            }
        }

        public DateTime FirstUsedDateUtc
        {
            get
            {
                return (DateTime)CodeVirtualizer.Execute(
                    4594896,
                    null,
                    this,
                    null);
            }
        }

        public int IncrementalUsageUtc
        {
            get
            {
                return (int)CodeVirtualizer.Execute(
                    4598618,
                    null,
                    this,
                    null);
            }
        }

        public TrialLicense(string keyName)
        {
            if (keyName == null)
                throw new ArgumentNullException(EncryptedStrings.Get(42297));

            // Both fields are assigned before initializeLicense runs, so that call sees a non-null
            // license and licenseIsf.
            license = new License();
            licenseIsf = string.Format(
                EncryptedStrings.Get(42695),
                KeyEncoder.Encode(keyName));
            // initializeLicense is public, so callers can also run it again after construction.
            initializeLicense();
        }

        public void initializeLicense()
        {
            CodeVirtualizer.Execute(
                4599384,
                null,
                this,
                null);
        }

        private void initializeSavedLicense()
        {
            CodeVirtualizer.Execute(
                4598927,
                null,
                this,
                null);
        }

        /// <summary>
        /// Works the same way as CreateUserStoreForAssembly in IsolatedStorageStore: if the user
        /// store throws, it falls back to the machine store. This version is private and not
        /// virtual.
        /// </summary>
        private IsolatedStorageFile createUserStoreForAssembly()
        {
            try
            {
                return IsolatedStorageFile.GetUserStoreForAssembly();
            }
            catch (Exception)
            {
                return IsolatedStorageFile.GetMachineStoreForAssembly();
            }
        }

        private void initializeTrialLicense(IsolatedStorageFile isf)
        {
            object[] a = new object[] { isf };
            CodeVirtualizer.Execute(
                4599202,
                null,
                this,
                a);
        }

        private void initializePerpetualLicense(IsolatedStorageFile isf)
        {
            object[] a = new object[] { isf };
            CodeVirtualizer.Execute(
                4600503,
                null,
                this,
                a);
        }

        private void createNewTrialLicense()
        {
            CodeVirtualizer.Execute(
                4599935,
                null,
                this,
                null);
        }

        private void loadLicense(string filePath, IsolatedStorageFile isf)
        {
            object[] a = new object[] { filePath, isf };
            CodeVirtualizer.Execute(
                4601832,
                null,
                this,
                a);
        }

        /// <summary>
        /// Static and given no instance (null target), so its result depends only on the key
        /// string.
        /// </summary>
        private static DES createDes(string key)
        {
            object[] a = new object[] { key };
            return (DES)CodeVirtualizer.Execute(
                4598053,
                null,
                null,
                a);
        }

        /// <summary>
        /// Static like createDes; it returns a License built from the given path and store instead
        /// of changing this instance's license.
        /// </summary>
        private static License readLicenseFile(string filePath, IsolatedStorageFile isf)
        {
            object[] a = new object[] { filePath, isf };
            return (License)CodeVirtualizer.Execute(
                4601243,
                null,
                null,
                a);
        }

        private sealed class License
        {
            /// <summary>
            /// Both DateTime fields get the same value in the constructor.
            /// </summary>
            public DateTime startTime;

            public DateTime createTime;

            /// <summary>
            /// Not set in the constructor, so a new License starts with a usage time of 0.
            /// </summary>
            public int usageTime;

            public License()
            {
                // DateTime.UtcNow is read once so that startTime and createTime are exactly equal;
                // two separate reads could differ by a few ticks.
                DateTime utcNow = DateTime.UtcNow;
                startTime = utcNow;
                createTime = utcNow;
            }
        }
    }
}
