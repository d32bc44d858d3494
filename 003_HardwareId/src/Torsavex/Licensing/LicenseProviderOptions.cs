/*
 * Holds license-provider settings that can only be set, starting from defaults chosen in the
 * constructor: enabled, directory probing on, expiration and platform checks on, key-value parsing
 * and custom keys off.
 */
using System.Collections.Generic;

namespace Torsavex.Licensing
{
	internal sealed class licenseProviderOptions
	{
        bool enabled;
        bool probeDirectories;
        List <string> probeLocations;
		public bool Enabled { set { enabled = value; } }
        public bool ProbeDirectories { set { probeDirectories = value; } }
        public List <string> ProbeLocations { set { probeLocations = value; } }

		bool checkPlatform;
        bool checkExpiration;
        bool parseKeyValueEntries;
        List <string> platforms;
        public bool CheckPlatform { set { checkPlatform = value; } }
        public bool CheckExpiration { set { checkExpiration = value; } }
        public bool ParseKeyValueEntries { set { parseKeyValueEntries = value; } }
        public List <string> Platforms { set { platforms = value; } }

        bool useCustomKeys;
        List <string> customKeys;
        public bool UseCustomKeys { set { useCustomKeys = value; } }
        public List <string> CustomKeys { set { customKeys = value; } }


        public licenseProviderOptions ()
        {
            Enabled = true;
            // Every list setting starts as an empty list rather than null.
            ProbeLocations = new List <string> ();
            ProbeDirectories = true;
            ParseKeyValueEntries = false;

            CheckExpiration = true;
            CheckPlatform = true;
            Platforms = new List <string> ();

            UseCustomKeys = false;
            CustomKeys = new List <string> ();
        } 

    }
}
