namespace Torsavex.Licensing
{
    /// <summary>
    /// The Network Report Options provides a bit-field to indicate what fields should be collected into a network report.
    /// </summary>
    public class NetworkReportOptions
    {
        /// <summary>
        /// Gets or sets a value indicating whether to collec adapter information.
        /// </summary>
        public bool CollecAdapterInformation { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether collec domain information.
        /// </summary>
        public bool CollecDomainInformation { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkReportOptions"/> class.
        /// </summary>
        public NetworkReportOptions()
        {
            CollecAdapterInformation = true;
            CollecDomainInformation = true;
        }
    }
}
