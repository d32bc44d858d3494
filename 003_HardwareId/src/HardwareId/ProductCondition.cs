/*
 * Checks a license key against the running product. The getters call AssertDependentProperty with
 * the condition's name before returning the stored value. EvaluateCore reads a ProductContext from
 * the code manager and requires the product name and the version to appear in the configured
 * lists. An empty list skips its check. It then optionally forbids remote sessions and finally
 * defers to the base evaluation. A name or version mismatch returns 3, while a forbidden remote
 * session throws instead of returning a code.
 */
using System;

namespace HardwareId
{
    /// <summary>
    /// Represents a condition which restricts the license key to specified products and versions.
    /// </summary>
    internal sealed class ProductCondition : ProductCodeCondition
    {
        private string m_productNames;
        private string m_productVersions;
        private bool? m_allowRemoteSession;

        public override string Name
        {
            get { return "product"; }
        }

        /// <summary>
        /// Gets or sets the product names, separated by ',' or ';', for which the license key is valid.
        /// </summary>
        public string ProductNames
        {
            get
            {
                this.AssertDependentProperty(this.Name, "ProductNames");

                return this.m_productNames;
            }
            set
            {
                this.m_productNames = value;
            }
        }

        /// <summary>
        /// Gets or sets the product versions, separated by ',' or ';', for which the license key is valid.
        /// </summary>
        public string ProductVersions
        {
            get
            {
                this.AssertDependentProperty(this.Name, "ProductVersions");

                return this.m_productVersions;
            }
            set
            {
                this.m_productVersions = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates if the product may be used in a remote session.
        /// </summary>
        public bool? AllowRemoteSession
        {
            get
            {
                this.AssertDependentProperty(this.Name, "AllowRemoteSession");

                return this.m_allowRemoteSession;
            }
            set
            {
                this.m_allowRemoteSession = value;
            }
        }

        public override int EvaluateCore(ProductCodeManager codeManager, Type productType, object instanceProduct)
        {
            if (codeManager == null)
                throw new ArgumentNullException("codeManager");

            // The context is required here, so a missing handle throws rather than skipping the
            // checks that depend on it.
            var context = (ProductContext)codeManager.GetHandle(typeof(ProductContext));
            if (context == null)
                throw new InvalidOperationException("The product information is not available.");

            string productNames = this.m_productNames;
            if (!string.IsNullOrEmpty(productNames))
            {
                // Split keeps empty entries, so "A;;B" yields an empty item that only matches an
                // empty product name; each entry is trimmed only at comparison time.
                string[] names = productNames.Split(new char[] { ',', ';' });
                string productName = context.GetProductName(codeManager);

                int index = 0;
                while (index < names.Length)
                {
                    // Trimming plus case-insensitive comparison means a list "Editor, Viewer"
                    // matches a product named "viewer" at index 1.
                    if (string.Equals(names[index].Trim(), productName, StringComparison.OrdinalIgnoreCase))
                        break;
                    index++;
                }

                // The loop leaves index equal to the array length only when no entry matched.
                if (index == names.Length)
                    return 3;
            }

            string productVersions = this.m_productVersions;
            if (!string.IsNullOrEmpty(productVersions))
            {
                string[] versions = productVersions.Split(new char[] { ',', ';' });
                // Versions are compared as plain strings, so "1.0" does not match "1.0.0".
                string productVersion = context.ProductVersion;

                int index = 0;
                while (index < versions.Length)
                {
                    if (string.Equals(versions[index].Trim(), productVersion, StringComparison.OrdinalIgnoreCase))
                        break;
                    index++;
                }

                if (index == versions.Length)
                    return 3;
            }

            // A null value means no restriction; only an explicit false combined with a remote
            // session rejects the key.
            if (this.m_allowRemoteSession.HasValue && !this.m_allowRemoteSession.Value && context.IsRemoteSession)
                throw new InvalidOperationException("The product may not be used in a remote session.");

            // The base evaluation runs only after every product check has passed.
            return base.EvaluateCore(codeManager, productType, instanceProduct);
        }
    }
}
