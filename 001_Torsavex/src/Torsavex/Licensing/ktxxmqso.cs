/*
 * Wraps another ILicense and passes every ILicense property through to it, so reads and writes on
 * this object change the wrapped license. Its only behaviour of its own is disposal: explicit
 * Dispose passes the call on to the wrapped license when that license implements IDisposable. If
 * the wrapped license does not implement IDisposable, nothing happens, and the finalizer never
 * touches it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Torsavex.Licensing {
	/// <summary>
	/// Extends License, using decorator pattern.
	/// </summary>
	internal sealed class ktxxmqso : License, ILicense {
		private ILicense innerLicense;

		public ktxxmqso(ILicense license) {
			// A null license is rejected here, so every forwarding member below can use
			// innerLicense without checking it.
			if (license == null) {
				throw new ArgumentNullException(ktxxmrfd.yrebargx("", 58601));
			}

			innerLicense = license;
		}

		/// <summary>
		/// The finalizer passes false, so the wrapped license is left alone; it may already have
		/// been finalized by the time this runs.
		/// </summary>
		~ktxxmqso() {
			Dispose(false);
		}

		public ICollection<string> Assemblies {
			get {
				return innerLicense.Assemblies;
			}
		}

		public ICollection<string> Components {
			get { return innerLicense.Components; }
		}
		
		public DateTime? ExpireDate {
			get { return innerLicense.ExpireDate; }
			set { innerLicense.ExpireDate = value; }
		}

		public DateTime? SupportExpireDate
		{
			get { return innerLicense.SupportExpireDate; }
			set { innerLicense.SupportExpireDate = value; }
		}

		public ICollection<Feature> Features {
			get { return innerLicense.Features; }
		}

		public ICollection<Field> Fields {
			get { return innerLicense.Fields; }
		}

		public string Id {
			get { return innerLicense.Id; }
			set { innerLicense.Id = value; }
		}

		public DateTime? IssueDate {
			get { return innerLicense.IssueDate; }
			set { innerLicense.IssueDate = value; }
		}

		public Licensee Licensee {
			get { return innerLicense.Licensee; }
			set { innerLicense.Licensee = value; }
		}

		/// <summary>
		/// This overrides the License base member, so callers that hold the object as a License
		/// also get the wrapped license's key.
		/// </summary>
		public override string LicenseKey {
			get { return this.innerLicense.LicenseKey; }
		}

		public Product Product {
			get { return innerLicense.Product; }
			set { innerLicense.Product = value; }
		}

		public ICollection<Restriction> Restrictions {
			get { return innerLicense.Restrictions; }
		}

		public string Type {
			get { return innerLicense.Type; }
			set { innerLicense.Type = value; }
		}
		public int? Sites {
			get { return innerLicense.Sites; }
			set { innerLicense.Sites = value; }
		}

		public override void Dispose() {
			Dispose(true);
			// After an explicit Dispose the finalizer is no longer needed, so it is suppressed.
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing) {
            if (disposing) {
                // Only wrapped licenses that implement IDisposable are disposed; nothing records
                // that disposal happened, so each Dispose call is passed on again.
                if (innerLicense is IDisposable) {
                    ((IDisposable) innerLicense).Dispose();
                }
            }
		}
	}
}
