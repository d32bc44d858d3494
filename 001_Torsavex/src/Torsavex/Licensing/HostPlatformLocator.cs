/*
 * Works out which hardware vendor or container host the program runs on, as a 1-based index into a
 * fixed brand list where 0 means unknown. The private Location property fills the index on first
 * read by calling FindLocation. FindLocation asks the ISystemInformation service from
 * LicenseServices.Current for the manufacturer, then the product name, and then lets container
 * environment variables override that result. HasLocation and LocationName both read the cached
 * index.
 */
using System;

namespace Torsavex.Licensing
{
    internal class HostPlatformLocator
    {
        object syncRoot = new object();

        System.Collections.Generic.List<string> brands;
        /// <summary>
        /// Cached detection result; it is null until Location is first read and then stays fixed
        /// for this instance.
        /// </summary>
        System.Nullable<int> location;

        public HostPlatformLocator()
        {
        }

        /// <summary>
        /// Later steps overwrite earlier ones, so the android check beats the docker check and both
        /// beat the hardware vendor. Any exception ends detection and returns the value reached so
        /// far, which is 0 if nothing matched before it.
        /// </summary>
        protected virtual int FindLocation()
        {
            int result = 0;

            try
            {
                var info = Torsavex.Licensing.LicenseServices.Current.GetService<Torsavex.Licensing.ISystemInformation>();

                if (info != null)
                {
                    result = FindLocationByBrand(info.SystemManufacturer);

                    if (result == 0)
                    {
                        result = FindLocationByBrand(info.SystemProductName);
                    }
                }

                var containerType = System.Environment.GetEnvironmentVariable("container");
                if (!string.IsNullOrEmpty(containerType) && String.Equals(containerType, "oci", StringComparison.OrdinalIgnoreCase))
				{
                    result = FindLocationByBrand("docker");
                }

                if (!string.IsNullOrEmpty(System.Environment.GetEnvironmentVariable("KUBERNETES_SERVICE_HOST")) ||
                    !string.IsNullOrEmpty(System.Environment.GetEnvironmentVariable("ANDROID_DOCKER_OS")))
                {
                    result = FindLocationByBrand("android");
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        protected int FindLocationByBrand(string systemBrand)
        {
            // FindIndex returns the first list entry that occurs anywhere in the text, ignoring
            // case, or -1, and adding 1 turns a miss into 0. For example "Dell Inc." contains
            // "dell" at index 1, so the method returns 2.
            return 1 + Brands.FindIndex(testBrand => systemBrand.IndexOf(testBrand, StringComparison.OrdinalIgnoreCase) != -1);
        }

        public virtual bool HasLocation
        {
            get
            {
                return Location != 0;
            }
        }

        public virtual string LocationName
        {
            get
            {
                // Turns the 1-based index back into a list position, so 0 gives -1 and an empty
                // string. The field is read directly; a nonzero value from this class's
                // FindLocation can only come from a match, which has already built the list.
                int index = Location - 1;

                if (index < 0)
				{
					return String.Empty;
				}

                if (index >= brands.Count)
				{
					return String.Empty;
				}

                return brands[index];
            }
        }

        int Location
        {
            get
            {
                if (!location.HasValue)
                {
                    lock (this.syncRoot)
                    {
                        location = FindLocation();
                    }
                }

                return location.Value;
            }
        }

        System.Collections.Generic.List<string> Brands
        {
            get
            {
                if (brands == null)
                {
                    // Order matters: the first entry found wins, and each entry's position plus
                    // one is the value stored in Location.
                    brands = new System.Collections.Generic.List<string>() {
						"microsoft",
						"dell",
						"lenovo",
						"sony",
						"hp",
						"docker",
						"android"
					};
                }

                return brands;
            }
        }
    }
}
