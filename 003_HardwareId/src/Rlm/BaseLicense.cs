using System;
using System.Collections.Generic;

namespace Rlm {
   /// <summary>
   /// Contains the state and data of the current license, which can be used to enable your program according
   /// to what the user has purchased
   /// </summary>
   internal abstract class BaseLicense : ILicense, IDisposable {
      /// <summary>Gets the serialized form of this license, which can be stored and used to recreate it at a
      /// later time</summary>
      public abstract string LicenseKey { get; }

      /// <summary>
      /// Gets an array of all EULA acceptance records for the product information data embedded in the license
      /// </summary>
      public ICollection<string> RequiredEulas {
         get;
      }

      /// <summary>Gets an array of IDs of all EULA records the end-user has accepted</summary>
      public ICollection<string> AcceptedEulas {
         get;
      }

      /// <summary>
      /// Gets an array of all empowerment entries for the product information data embedded in the license
      /// </summary>
      public ICollection<Empowerment> AvailableEmpowerments { get; }

      /// <summary>Gets an array of all reported empowerments in the license settings</summary>
      public ICollection<ControlledEmpowerment> ReportedEmpowerments {
         get;
      }

      /// <summary>Gets or sets the human-readable name to use for this application</summary>
      public string ApplicationName {
         get; set;
      }

      /// <summary>Gets or sets the build date after which the license should be considered invalid</summary>
      public System.DateTime? DisableOnDateAfter {
         get; set;
      }

      /// <summary>Gets or sets the build date prior to which the license should be considered invalid</summary>
      public System.DateTime? DisableOnDateBefore {
         get; set;
      }

      /// <summary>Gets or sets the date on which to expire the current version of the protected product</summary>
      public System.DateTime? ExpirationDate {
         get; set;
      }

      /// <summary>Gets or sets the fingerprint that was used to create this license</summary>
      public Rlm.FingerprintComponents Fingerprint {
         get; set;
      }

      /// <summary>Gets or sets the amount of edition features granted by this license</summary>
      public GrantAmount GrantAmount {
         get; set;
      }

      /// <summary>Gets or sets the major and minor version of the current version of the product</summary>
      public string VersionString {
         get; set;
      }

      /// <summary>Gets or sets the revision number of the current version of the product</summary>
      public int? VersionRevision {
         get; set;
      }

      /// <summary>Gets the collection of activation keys of this license</summary>
      public ICollection<StandardActivationKey> ActivationKeys {
         get;
      }

      /// <summary>Initializes the collections of a new license</summary>
      protected BaseLicense() {
         RequiredEulas = new List<string>();
         AcceptedEulas = new List<string>();
         AvailableEmpowerments = new List<Empowerment>();
         ReportedEmpowerments = new List<ControlledEmpowerment>();
         ActivationKeys = new ActivationKeyCollection(this);
      }

      ~BaseLicense() {
         Dispose(false);
      }

      /// <summary>Disposes the current license object; remember to keep a reference to it for as long as you
      /// need to check licensing status!</summary>
      public void Dispose() {
         Dispose(true);
         GC.SuppressFinalize(this);
      }

      /// <summary>Releases the resources held by the license</summary>
      protected virtual void Dispose(bool disposing) {
      }
   }
}
