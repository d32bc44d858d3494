using System;
using HardwareId.Properties;

namespace HardwareId
{
    /// <summary>
    /// Represents a condition that checks whether the license key belongs to the current machine's hardware.
    /// </summary>
    internal sealed class ProductCodeValidationComponent : ProductCodeCondition
    {
        private string m_hardwareId;
        private byte[] m_hardwareIdEncrypted;

        /// <summary>
        /// Gets the component's name.
        /// </summary>
        /// <returns>The component's name.</returns>
        public override string Name
        {
            get { return Resources.ProductCodeValidationComponentName; }
        }

        /// <summary>
        /// Gets or sets the hardware id related the product code.
        /// </summary>
        public string HardwareId
        {
            get
            {
                this.AssertDependentProperty(this.Name, "HardwareId");

                return this.m_hardwareId;
            }
            set
            {
                this.m_hardwareId = value;
            }
        }

        /// <summary>
        /// Gets or sets the hardware identifier related the product code, encrypted.
        /// </summary>
        public byte[] HardwareIdEncrypted
        {
            get
            {
                this.AssertDependentProperty(this.Name, "HardwareIdEncrypted");

                return this.m_hardwareIdEncrypted;
            }
            set
            {
                this.m_hardwareIdEncrypted = value;
            }
        }

        public override int EvaluateCore(ProductCodeManager codeManager, Type productType, object instanceProduct)
        {
            if (codeManager == null)
                throw new ArgumentNullException("codeManager");

            var hardware = (HardwareInfo)codeManager.GetHandle(typeof(HardwareInfo));
            if (hardware == null)
                throw new InvalidOperationException("The hardware information is not available.");

            var matcher = new HardwareIdMatcher(hardware);
            if (!matcher.Matches(this.m_hardwareId))
                return 3;

            return base.EvaluateCore(codeManager, productType, instanceProduct);
        }
    }
}
