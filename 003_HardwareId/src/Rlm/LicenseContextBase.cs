using System;
using System.Collections.Generic;

namespace Rlm {
   /// <summary>
   /// License context that keeps saved license keys per type for a limited time and forwards service requests
   /// </summary>
   internal abstract class LicenseContextBase : ILicenseContext, ILicenseKeyCache {
      private Dictionary<Type, string> savedKeys;
      private Dictionary<Type, DateTime> savedTimes;
      private CacheSettings settings;
      private object syncRoot;
      private ILicenseContext parent;

      /// <summary>Gets the name of this context</summary>
      public abstract string Name { get; }

      /// <summary>Gets or sets the context asked for services this one cannot provide</summary>
      public ILicenseContext Parent {
         get { return parent; }
         set { parent = value; }
      }

      /// <summary>Gets or sets how long saved license keys stay valid</summary>
      public CacheSettings Settings {
         get { return settings; }
         set { settings = value; }
      }

      public LicenseContextBase() {
         syncRoot = new object();
         savedKeys = new Dictionary<Type, string>();
         savedTimes = new Dictionary<Type, DateTime>();
         settings = new CacheSettings();
      }

      /// <summary>Gets the license key saved for the type, or null when none is saved or it has expired</summary>
      public virtual string GetSavedLicenseKey(Type type) {
         if (type == null)
            throw new ArgumentNullException(StringTable.Get("", 58535));
         lock (syncRoot) {
            if (IsCached(type)) {
               string key;
               if (savedKeys.TryGetValue(type, out key))
                  return key;
            }
            return null;
         }
      }

      /// <summary>Saves the license key for the type unless a saved key is still valid</summary>
      public virtual void SetSavedLicenseKey(Type type, string key) {
         if (type == null)
            throw new ArgumentNullException(StringTable.Get("", 62779));
         lock (syncRoot) {
            if (IsCached(type))
               return;
            savedKeys[type] = key;
            savedTimes[type] = DateTime.UtcNow;
         }
      }

      /// <summary>Gets a service from the global context, else from the parent context</summary>
      public virtual object GetService(Type type) {
         object service = GlobalLicenseContext.Instance.GetService(type);
         if (service != null)
            return service;
         ILicenseContext parentContext = Parent;
         if (parentContext != null)
            return parentContext.GetService(type);
         return null;
      }

      /// <summary>Tells whether a key saved for the type is still within its lifetime</summary>
      protected virtual bool IsCached(Type type) {
         CacheSettings cacheSettings = Settings;
         if (cacheSettings != null && cacheSettings.Lifetime.HasValue) {
            DateTime savedAt;
            if (savedTimes.TryGetValue(type, out savedAt))
               return savedAt.Add(cacheSettings.Lifetime.Value) > DateTime.UtcNow;
         }
         return false;
      }
   }
}
