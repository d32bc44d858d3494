using System;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Collections;
namespace Torsavex.Licensing
{
    /// <summary>
    /// Provides a container for a Poly license.
    /// </summary>
    /// <remarks>This is a subclass of .NET Component License, which means it can be
    /// embedded in a license collection.</remarks>
    internal sealed class PolyLicense : System.ComponentModel.License, ILicense
    {
        ILicense _impl;
        /// <summary>
        /// Initializes a new instance of the PolyLicense class.
        /// </summary>
        /// <param name="license">The license value to store in the container.</param>
        /// <exception cref="System.ArgumentNullException">license is null.</exception>      
        public PolyLicense(ILicense license)
        {
            if(license is null)
            {
                throw new ArgumentNullException(nameof(license));
            }        
            _impl = license;
        }
        
        /// <summary>
        /// Destructor for the PolyLicense class.
        /// </summary>
        ~PolyLicense()
        {
          Dispose(false);
        }
        
        /// <summary>
        /// Gets the collection of Assemblies that this license can be used for.
        /// </summary>
        public ICollection<string> Assemblies
        {
            get
            {
                return _impl.Assemblies;
            }
        }
        
        /// <summary>
        /// Gets the collection of Components that this license can be used for.
        /// </summary>
        public ICollection<string> Components
        {
            get
            {
                return _impl.Components;
            }
        }
        
        /// <summary>
        /// Gets or Sets the expiration date for this license. Returns null
        /// if the license does not want to expire.
        /// </summary>
        public DateTime? ExpireDate 
        {
            get
            {
                return _impl.ExpireDate;
            }
            set
            {
                _impl.ExpireDate = value;
            }
        }

        /// <summary>
        /// Gets or Sets the support expiration date for this license.
        /// </summary>
        public DateTime? SupportExpireDate
        {
            get
            {
                return _impl.SupportExpireDate;
            }
            set
            {
                _impl.SupportExpireDate = value;
            }
        }

        /// <summary>
        /// Gets the collection of Features for this license.
        /// </summary>
        public ICollection<Feature> Features
        {
            get
            {
                return _impl.Features;
            }
        }
        
        /// <summary>
        /// Gets the collection of Fields for this license.
        /// </summary>
        public ICollection<Field> Fields
        {
            get
            {
                return _impl.Fields;
            }
        }
        
        /// <summary>
        /// The license identifier.
        /// </summary>
        public string Id 
        {
            get
            {
                return _impl.Id;
            }
            set
            {
                _impl.Id = value;
            }
        }

        /// <summary>
        /// The license's issue date.
        /// </summary>
        public DateTime? IssueDate 
        {
            get
            {
                return _impl.IssueDate;
            }
            set
            {
                _impl.IssueDate = value;
            }
        }
        
        /// <summary>
        /// The licensee of this license.
        /// </summary>
        public Licensee Licensee 
        {
            get
            {
                return _impl.Licensee;
            }
            set
            {
                _impl.Licensee = value;
            }
        }
        
        /// <summary>
        /// Gets the blob that is the license itself.
        /// </summary>
        public override string LicenseKey
        {
            get
            {
                return _impl.LicenseKey;
            }
        }
        
        /// <summary>
        /// The product this license is associated with.
        /// </summary>
        public Product Product 
        {
            get
            {
                return _impl.Product;
            }
            set
            {
                _impl.Product = value;
            }
        }
        
        /// <summary>
        /// Gets the collection of Restrictions for this license.
        /// </summary>
        public ICollection<Restriction> Restrictions
        {
            get
            {
                return _impl.Restrictions;
            }
        }
        
        /// <summary>
        /// Gets the type for this license. The type indicates the feature set of
        /// the license. This value must match one of the Types for the product.
        /// </summary>
        public string Type 
        {
            get
            {
                return _impl.Type;
            }
            set
            {
                _impl.Type = value;
            }
        }
        
        /// <summary>
        /// Gets or Sets the number of sites this license is valid for. Null indicates
        /// there is no restriction on the number of sites.
        /// </summary>
        public int? Sites
        {
            get
            {
                return _impl.Sites;
            }
            set
            {
                _impl.Sites = value;
            }
        }

        public LicenseStatus Status
        {
            get
            {
                return _impl.Status;
            }
        }
        
        /// <summary>
        /// Frees, releases, or resets unmanaged resources.
        /// </summary>
        /// <param name="fDisposing">true to free or reset managed and unmanaged resources; false to free, release, or reset unmanaged resources only.</param>
        void Dispose(bool fDisposing)
        {
            if (fDisposing)
            {
                if (_impl is IDisposable target)
                {
                    target.Dispose();
                }
            }
        }
        
        /// <summary>
        /// Releases all resources used by this License
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
