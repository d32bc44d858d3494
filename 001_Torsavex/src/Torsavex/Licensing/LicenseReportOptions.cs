namespace Torsavex.Licensing
{
    /// <summary>
    /// Which uses of a licence's features and fields a licence report collects.
    /// </summary>
    public class LicenseReportOptions
    {
        public bool CollectFeaturesAccess { get; set; }

        public bool CollectFieldsAccess { get; set; }

        /// <summary>
        /// The member names to report; null reports every member.
        /// </summary>
        public string[] CollectMembers { get; set; }

        public LicenseReportOptions()
        {
            CollectFeaturesAccess = true;
            CollectFieldsAccess = true;
        }
    }
}
