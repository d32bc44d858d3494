using System;
using System.Collections.Generic;

namespace HardwareId
{
    /// <summary>
    /// Contains information about a rule the used to validate the usage of a license key.
    /// </summary>
    public class ProductRules : IProductRule
    {
        /// <summary>
        /// Gets the license key for which this rule is applicable.
        /// </summary>
        public string LicenseKey { get; private set; }

        /// <summary>
        /// Gets or sets the hardware id related the license.
        /// </summary>
        public string HardwareId { get; set; }

        /// <summary>
        /// Gets or sets the date when the license will be expired; or <c>null</c> if there's no restriction.
        /// </summary>
        public DateTime? ExpirationDate { get; set; }

        /// <summary>
        /// Gets or sets the date when the license will be valid; or <c>null</c> if there's no restriction.
        /// </summary>
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// Gets or sets the date when the license will be invalid; or <c>null</c> if there's no restriction.
        /// </summary>
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Gets or sets the product version for which the license is applicable; or <c>null</c> if there's no restriction.
        /// </summary>
        public string ProductVersion { get; set; }

        /// <summary>
        /// Gets or sets the number of days for which the license will be valid.
        /// </summary>
        public int? Days { get; set; }

        /// <summary>
        /// Gets or sets the used definition type related to the product.
        /// </summary>
        public ProductUsageDefinition ProductUsageDefinition { get; set; }

        /// <summary>
        /// Gets or sets the code definition type related to the product.
        /// </summary>
        public ProductCodeDefinition ProductCodeDefinition { get; set; }

        private List<string> m_usedCodes;
        private List<string> m_validCodes;
        private ICollection<IAdvancedProductRule> m_iproductRules;
        private ICollection<ILicensingComponent> m_iLicensingComponents;
        private ProductCodeConditionCollection m_conditions;
        private Type m_dependencyType;

        private object m_strongReferenceToDependency;

        private DateTime m_creationTimeUtc = DateTime.UtcNow;

        /// <summary>
        /// Gets the properties that rules will depends to.
        /// </summary>
        public ICollection<string> ValidCodes { get { return m_validCodes; } }
        /// <summary>
        /// Gets the properties that rules already used.
        /// </summary>
        public ICollection<string> UsedCodes { get { return m_usedCodes; } }
        /// <summary>
        /// Gets the rules from the user depends to.
        /// </summary>
        public ICollection<IAdvancedProductRule> AdvanceRules
        {
            get { return m_iproductRules; }
        }

        /// <summary>
        /// Gets the rules from the machine depends to.
        /// </summary>
        public ICollection<ILicensingComponent> FeatureRules
        {
            get { return m_iLicensingComponents; }
        }

        /// <summary>
        /// Gets the conditions that are evaluated for the license key.
        /// </summary>
        public ICollection<ProductCodeCondition> Conditions
        {
            get { return m_conditions; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductRules"/> class.
        /// </summary>
        public ProductRules() :
            this(string.Empty, null, null)
        {
        }

        internal ProductRules(string licenseKey) :
            this(licenseKey, null, null)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductRules"/> class.
        /// </summary>
        /// <param name="licenseKey">The license key.</param>
        /// <param name="dependencyType">Type of the dependency.</param>
        /// <param name="strongReferenceToDependency">The strong reference to the dependency.</param>
        /// <exception cref="ArgumentNullException">licenseKey</exception>
        internal ProductRules(string licenseKey, Type dependencyType, object strongReferenceToDependency)
        {
            if (licenseKey == null)
                throw new ArgumentNullException("licenseKey");

            this.LicenseKey = licenseKey;
            this.m_validCodes = new List<string>();
            this.m_usedCodes = new List<string>();
            this.m_iproductRules = new List<IAdvancedProductRule>();
            this.m_iLicensingComponents = new List<ILicensingComponent>();
            this.m_conditions = new ProductCodeConditionCollection(this);
            this.m_strongReferenceToDependency = strongReferenceToDependency;
            this.m_dependencyType = dependencyType;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="ProductRules"/> class.
        /// </summary>
        ~ProductRules()
        {
            Dispose(false);
        }

        /// <summary>
        /// Performs additional custom processes when releasing or resetting unmanaged resources.
        /// </summary>
        /// <param name="disposing">Indicates whether the resources is supposed be freed or not.</param>
        private void Dispose(bool disposing)
        {
            this.LicenseKey = null;
            this.m_strongReferenceToDependency = null;
            this.m_dependencyType = null;
        }


        public static int salt = 1;
    }
}
