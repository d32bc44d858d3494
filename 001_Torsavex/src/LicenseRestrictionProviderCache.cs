/*
 * Finds a LicenseRestrictionProvider for a restriction type and asks it for a Restriction, caching
 * lookups in two static dictionaries that are created on first write. restrictionProviders maps
 * each restriction type already looked up to its provider. It also stores null when no provider
 * attribute was found, so the attribute lookup runs once per type. sharedProviders maps each
 * provider's runtime type to one instance, so restriction types that name the same provider type
 * reuse it. GetLicenseRestriction drives the lookup and then calls Register.
 */
using Torsavex.Licensing;

internal sealed class LicenseRestrictionProviderCache
{
    private static System.Collections.Generic.Dictionary<System.Type, System.Object> restrictionProviders;
    private static System.Collections.Generic.Dictionary<System.Type, Torsavex.Licensing.LicenseRestrictionProvider> sharedProviders;
    
    private static Torsavex.Licensing.LicenseRestrictionProvider GetRestrictionProvider(System.Type restrictionType)
    {
        System.Object provider;
        if (restrictionProviders != null && restrictionProviders.TryGetValue(restrictionType, out provider))
        {
            return ((Torsavex.Licensing.LicenseRestrictionProvider)(provider));
        }
        return null;
    }
    
    /// <summary>
    /// Tells a type cached with a null provider apart from a type never seen;
    /// GetRestrictionProvider returns null for both.
    /// </summary>
    private static bool IsRegistered(System.Type restrictionType)
    {
        return restrictionProviders != null 
                    && restrictionProviders.ContainsKey(restrictionType);
    }
    
    private static Torsavex.Licensing.LicenseRestrictionProvider GetSharedProvider(System.Type providerType)
    {
        Torsavex.Licensing.LicenseRestrictionProvider provider;
        if (sharedProviders != null && sharedProviders.TryGetValue(providerType, out provider))
        {
            return provider;
        }
        return null;
    }
    
    private static void Register(System.Type restrictionType, Torsavex.Licensing.LicenseRestrictionProvider provider)
    {
        if (restrictionProviders == null)
        {
            restrictionProviders = 
              new System.Collections.Generic.Dictionary<System.Type, System.Object>();
        }
        // Stored before the null check so a type without a provider is remembered and never
        // inspected again.
        restrictionProviders[restrictionType] = provider;
        if (provider == null)
        {
            return;
        }
        if (sharedProviders == null)
        {
            sharedProviders = 
              new System.Collections.Generic.Dictionary<System.Type, Torsavex.Licensing.LicenseRestrictionProvider>();
        }
        sharedProviders[provider.GetType()] = provider;
    }
    
    public static Torsavex.Licensing.Restriction GetLicenseRestriction(
      System.String name,
      Torsavex.Licensing.ILicenseContext context,
      System.Type restrictionType,
      System.Object instance)
    {
      Torsavex.Licensing.LicenseRestrictionProvider restrictionProvider = 
        LicenseRestrictionProviderCache.GetRestrictionProvider(restrictionType);
      // Only an unregistered type reaches the attribute lookup; a type registered with null skips
      // it and falls through to the null return at the end.
      if (restrictionProvider == null && !LicenseRestrictionProviderCache.IsRegistered(restrictionType))
      {
        Torsavex.Licensing.LicenseRestrictionProviderAttribute customAttribute1 = 
          (Torsavex.Licensing.LicenseRestrictionProviderAttribute) 
          ktxxmqur.yeepwuea(restrictionType, 
            typeof (Torsavex.Licensing.LicenseRestrictionProviderAttribute), 
            false);
        if (customAttribute1 != null)
        {
          System.Type providerType = customAttribute1.LicenseRestrictionProvider;
          restrictionProvider = LicenseRestrictionProviderCache.GetSharedProvider(providerType);
          // A new provider is built from providerType by ktxxmqur.yeepwudy only when no shared
          // instance of that type exists yet.
          if (restrictionProvider == null)
            restrictionProvider = (Torsavex.Licensing.LicenseRestrictionProvider) ktxxmqur.yeepwudy(providerType);
        }
        LicenseRestrictionProviderCache.Register(restrictionType, restrictionProvider);
      }
      if (restrictionProvider != null)
        return restrictionProvider.GetLicenseRestriction(name, restrictionType, instance);
      return (Torsavex.Licensing.Restriction) null;
    }
}
