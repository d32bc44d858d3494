/*
 * Wraps another ILicense in a System.ComponentModel.License so it can be handed to the .NET
 * component licensing model, and forwards every ILicense member to the wrapped insideLicense.
 * Setters write straight through, and the collection getters return whatever the wrapped license
 * returns, so changes made through the wrapper reach the inner license. Disposing the wrapper also
 * disposes the inner license when that license implements IDisposable.
 */
using System;
using System.Collections.Generic;

namespace Rlm {
   /// <summary>
   /// Simplifies the wrapping of a license, by forwarding all function calls to the license contained within the class.
   /// </summary>
   internal sealed class DelegatingLicense : System.ComponentModel.License, ILicense {
      private ILicense insideLicense;

      /// <summary>
      /// This runs only if Dispose was never called. Passing false keeps it from touching the inner
      /// license, which may already have been finalized.
      /// </summary>
      ~DelegatingLicense() {
         Dispose(false);
      }
	
      /// <inheritdoc />
      public ICollection<string> RequiredEulas{
         get { return insideLicense.RequiredEulas; }
      }

      /// <inheritdoc />
      public ICollection<string> AcceptedEulas{
         get { return insideLicense.AcceptedEulas; }
      }

      /// <inheritdoc />
      public System.DateTime? DisableOnDateAfter {
         get { return insideLicense.DisableOnDateAfter; }
         set { insideLicense.DisableOnDateAfter = value; }
      }

      /// <inheritdoc />
      public global::System.DateTime? DisableOnDateBefore {
         get { return insideLicense.DisableOnDateBefore; }
         set { insideLicense.DisableOnDateBefore = value; }
      }

      /// <inheritdoc />
      public System.DateTime? ExpirationDate {
         get { return insideLicense.ExpirationDate; }
         set { insideLicense.ExpirationDate = value; }
      }

      /// <inheritdoc />
      public global::Rlm.FingerprintComponents Fingerprint {
         get { return insideLicense.Fingerprint; }
         set { insideLicense.Fingerprint = value; }
      }

      /// <inheritdoc />
      public Rlm.GrantAmount GrantAmount {
         get { return insideLicense.GrantAmount; }
         set { insideLicense.GrantAmount = value; }
      }

      /// <inheritdoc />
      public string VersionString {
         get { return insideLicense.VersionString; }
         set { insideLicense.VersionString = value; }
      }

      /// <inheritdoc />
      public int? VersionRevision {
         get { return insideLicense.VersionRevision; }
         set { insideLicense.VersionRevision = value; }
      }

      /// <inheritdoc />
      public string ApplicationName {
         get { return insideLicense.ApplicationName; }
         set { insideLicense.ApplicationName = value; }
      }

      /// <inheritdoc />
      public ICollection<Rlm.Empowerment> AvailableEmpowerments {
         get { return insideLicense.AvailableEmpowerments; }
      }

      /// <inheritdoc />
      public ICollection<Rlm.ControlledEmpowerment> ReportedEmpowerments {
         get { return insideLicense.ReportedEmpowerments; }
      }

      /// <inheritdoc />
      public ICollection<Rlm.StandardActivationKey> ActivationKeys {
         get { return insideLicense.ActivationKeys; }
      }

      /// <inheritdoc />
      public override string LicenseKey {
         // This overrides the abstract LicenseKey of System.ComponentModel.License, so callers
         // that hold only the base License still get the inner license's key.
         get { return insideLicense.LicenseKey; }
      }

      /// <inheritdoc />
      public override void Dispose() {
         Dispose(true);
         // Dispose(true) has already released the inner license, so the finalizer is suppressed.
         GC.SuppressFinalize(this);
      }

      private void Dispose(bool disposing) {
         if (disposing) {
            // ILicense does not guarantee IDisposable, so this cast lets inner licenses with
            // nothing to release be skipped.
            var disposable = insideLicense as IDisposable;
            if (disposable != null)
               disposable.Dispose();
         }
      }
   }
}
