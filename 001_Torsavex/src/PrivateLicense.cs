/*
 * Wraps an existing ILicense inside a System.ComponentModel.License, so the same license data can
 * be handed out through the framework's License type. Every ILicense member reads from the wrapped
 * object, and each setter writes straight through to it, so changes made through either reference
 * are seen by both. Disposing the wrapper explicitly also disposes the wrapped license when it
 * implements IDisposable.
 */
using System;
using System.ComponentModel;
using Torsavex.Licensing;

internal sealed class PrivateLicense : License, ILicense {
    #region Construction & Destruction
    /// <summary>
    /// The wrapped license is required. A null argument is rejected here, so none of the delegating
    /// members below has to check it.
    /// </summary>
    public PrivateLicense(ILicense license) {
        // check params
        if (license == null) {
            throw new ArgumentNullException("license");
        } // if

        _license = license;
    } // PrivateLicense
    
	#region Destruction

	/// <summary>
	/// Runs only if Dispose was not called. Passing false skips the wrapped license, because during
	/// finalization that object may already have been finalized itself.
	/// </summary>
	~PrivateLicense() {
		Dispose(false);
	} // ~PrivateLicense
    
	public override void Dispose() {
		Dispose(true);
		// Stops the finalizer from running after an explicit Dispose, since the wrapped license
		// has already been handled by then.
		GC.SuppressFinalize(this);
	} // Dispose

	private void Dispose(bool disposing) {
		if (disposing) {
			// The wrapped license is only disposed on an explicit Dispose, and only when it
			// implements IDisposable; otherwise nothing is released.
			if(_license is IDisposable) {
				((IDisposable) _license).Dispose();
			} // if
		} // if
	} // Dispose

	#endregion
	
	#endregion

	#region ILicense Member

    public System.Collections.Generic.ICollection<string> Assemblies {
        get {
            return _license.Assemblies;
        }
    } // Assemblies

	public System.Collections.Generic.ICollection<string> Components {
		get {
			return _license.Components;
		}
	} // Components

    public DateTime? ExpireDate {
        get {
            return _license.ExpireDate;
        }
        set {
            _license.ExpireDate = value;
        }
    } // ExpireDate

    public DateTime? SupportExpireDate {
        get {
            return _license.SupportExpireDate;
        }
        set {
            _license.SupportExpireDate = value;
        }
    } // SupportExpireDate

	public System.Collections.Generic.ICollection<Feature> Features {
		get {
			return _license.Features;
		}
	} // Features

	public System.Collections.Generic.ICollection<Field> Fields {
		get {
			return _license.Fields;
		}
	} // Fields

	public string Id {
		get {
			return _license.Id;
		}
		set {
			_license.Id = value;
		}
	} // Id

	public DateTime? IssueDate {
		get {
			return _license.IssueDate;
		}
		set {
			_license.IssueDate = value;
		}
	} // IssueDate

	public Licensee Licensee {
		get {
			return _license.Licensee;
		}
		set {
			_license.Licensee = value;
		}
	} // Licensee
	
	/// <summary>
	/// Overrides License.LicenseKey so the framework reads the key held by the wrapped license.
	/// </summary>
	public override string LicenseKey {
		get {
			return _license.LicenseKey;
		}
	} // LicenseKey

	public Product Product {
		get {
			return _license.Product;
		}
		set {
			_license.Product = value;
		}
	} // Product
	
	public System.Collections.Generic.ICollection<Restriction> Restrictions {
		get {
			return _license.Restrictions;
		}
	} // Restrictions

	public string Type {
		get {
			return _license.Type;
		}
		set {
			_license.Type = value;
		}
	} // Type

    public int? Sites {
        get {
            return _license.Sites;
        }
        set {
            _license.Sites = value;
        }
    }
	#endregion

    private ILicense _license = null;
} // class PrivateLicense
