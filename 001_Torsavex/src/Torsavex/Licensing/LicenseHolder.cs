/*
 * Holds a license holder's name, organization, email, user name and machine and volume flags, and
 * renders them as one display string that is built lazily and cached. Every setter clears the
 * cache, so the next read of DisplayString, or of ToString, which returns it, rebuilds the text
 * from the current fields. Parse turns comma-separated text into a holder: an optional leading
 * bare name, then key=value pairs matched against fixed keys, with each value stored through the
 * setters.
 */
using System;
using System.Text;

namespace Torsavex.Licensing
{
    [System.Diagnostics.Contracts.Pure()]
    internal sealed class LicenseHolder
    {
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
                // Clearing the cache here, as every setter does, keeps DisplayString in step with
                // the fields; a new setter that skipped it would leave stale text.
                this.cachedText = null;
            }
        }
        public string Organization
        {
            get
            {
                return this.organization;
            }
            set
            {
                this.organization = value;
                this.cachedText = null;
            }
        }
        public string Email
        {
            get
            {
                return this.email;
            }
            set
            {
                this.email = value;
                this.cachedText = null;
            }
        }
        public string UserName 
        {
            get
            {
                return this.userName;
            }
            set
            {
                this.userName = value;
                this.cachedText = null;
            }
        }
        /// <summary>
        /// Write-only: the flag shows up only as the suffix it adds to DisplayString.
        /// </summary>
        public bool MachineLicense
        {
            set
            {
                this.machineLicense = value;
                this.cachedText = null;
            }
        }
        public bool VolumeLicense
        {
            set
            {
                this.volumeLicense = value;
                this.cachedText = null;
            }
        }
        public string DisplayString
        {
            get
            {
                if (this.cachedText != null)
                {
                    //
                    // The string representation is cached.
                    //
                    return this.cachedText;
                }
                //
                // (Re)build the string representation.
                //
                StringBuilder builder = new StringBuilder();
                // A null name appends nothing, so the text then starts with whatever the first
                // included field writes.
                builder.Append(this.name);
                // Email is included only when non-empty, whereas organization and user name below
                // are included whenever non-null, with an empty value replaced by fixed text.
                if ((String.IsNullOrEmpty(this.email) == false))
                {
                    builder.Append(iiykpqeg.cpuhcaaz("", 59570));
                    builder.Append(iiykpqeg.cpuhcaaz("", 60725));
                    builder.Append(this.email);
                }
                if (this.organization != null)
                {
                    builder.Append(iiykpqeg.cpuhcaaz("", 59570));
                    builder.Append(iiykpqeg.cpuhcaaz("", 60157));
                    builder.Append(this.organization.Length == 0 ? iiykpqeg.cpuhcaaz("", 63161) : this.organization);
                }
                if (this.userName != null)
                {
                    builder.Append(iiykpqeg.cpuhcaaz("", 59570));
                    builder.Append(iiykpqeg.cpuhcaaz("", 62598));
                    builder.Append(this.userName.Length == 0 ? iiykpqeg.cpuhcaaz("", 59266) : this.userName);
                }
                // Each flag adds one fixed piece of text, without the leading piece that each
                // field appends first.
                if (this.machineLicense)
                {
                    builder.Append(iiykpqeg.cpuhcaaz("", 58220));
                }
                if (this.volumeLicense)
                {
                    builder.Append(iiykpqeg.cpuhcaaz("", 57932));
                }
                //
                // Cache and return the value.
                //
                return this.cachedText = builder.ToString();
            }
        }
        /// <summary>
        /// Example: for "Ann, k=v" the first part has no '=' and becomes Name "Ann", and the second
        /// splits into key "k" and value "v". Only the key is lower-cased and neither half is
        /// trimmed, so "k = v" yields key "k ", which matches no fixed key. Unrecognised keys are
        /// ignored, and a repeated key keeps its last value.
        /// </summary>
        public static LicenseHolder Parse(string text)
        {
            if (text == null)
                throw new ArgumentNullException(iiykpqeg.cpuhcaaz("", 61928));

            int length = text.Length;
            // Only the empty string is rejected here; whitespace-only text passes and yields a
            // holder whose Name is the empty string.
            if (length == 0)
                throw new ArgumentException(iiykpqeg.cpuhcaaz("", 57673));

            var holder = new LicenseHolder();
            string[] parts = text.Split(',');
            for (int i = 0; i < parts.Length; i++)
            {
                string part = parts[i].Trim();
                // Only the first part may lack '='; if it has one, it is parsed as a pair like the
                // rest, and Name stays null.
                if (i == 0)
                {
                    //
                    // Check to see if there is no prefix.
                    //
                    if (part.IndexOf('=') == -1)
                    {
                        holder.Name = part;
                        continue;
                    }
                }
                string[] pair = part.Split('=');
                // A later part with no '=', including the empty part left by a trailing comma, or
                // with two, as in "a=b=c", throws.
                if (pair.Length != 2)
                    throw new ArgumentException(iiykpqeg.cpuhcaaz("", 61789));
                //
                // Parse the property.
                //
                string key = pair[0].ToLowerInvariant();
                if (key == iiykpqeg.cpuhcaaz("", 60055))
                {
                    holder.Email = pair[1];
                }
                else if (key == iiykpqeg.cpuhcaaz("", 61458) || key == iiykpqeg.cpuhcaaz("", 59538))
                {
                    holder.Organization = pair[1];
                }
                else if (key == iiykpqeg.cpuhcaaz("", 58940))
                {
                    holder.UserName = pair[1];
                }
                else if (key == iiykpqeg.cpuhcaaz("", 63015))
                {
                    string machineValue = pair[1];
                    // Any value other than the fixed string, compared case-insensitively, sets the
                    // flag to false rather than leaving it unchanged.
                    holder.MachineLicense = iiykpqeg.cpuhcaaz("", 62929).Equals(machineValue, StringComparison.OrdinalIgnoreCase);
                }
                else if (key == iiykpqeg.cpuhcaaz("", 59249))
                {
                    string volumeValue = pair[1];
                    holder.VolumeLicense = iiykpqeg.cpuhcaaz("", 62055).Equals(volumeValue, StringComparison.OrdinalIgnoreCase);
                }
            }
            return holder;
        }
        /// <summary>
        /// Leaves every field at its default; Parse then fills the fields through the setters.
        /// </summary>
        internal LicenseHolder()
        {
        }
        /// <summary>
        /// Name must be non-null; email may be null, in which case DisplayString omits it.
        /// </summary>
        public LicenseHolder(string name)
        {
            if (name == null)
                throw new ArgumentNullException(iiykpqeg.cpuhcaaz("", 59241));
            this.name = name;
        }
        public LicenseHolder(string name, string email)
        {
            if (name == null)
                throw new ArgumentNullException(iiykpqeg.cpuhcaaz("", 61882));
            this.name = name;
            this.email = email;
        }
        public override string ToString()
        {
            return this.DisplayString;
        }
        private string name;
        private string organization;
        private string email;
        private string userName;
        private string cachedText;
        private bool machineLicense;
        private bool volumeLicense;
    }
}
