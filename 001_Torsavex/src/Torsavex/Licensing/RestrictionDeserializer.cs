/*
 * Builds Restriction objects from a license string. Deserialize is the only public entry, and
 * private static helpers create, detect and cache restriction providers per Type. Each method
 * packs its parameters into an object array and forwards it to kqbemosj.uivysoxr, and the private
 * helpers also pass their own MethodBase, resolved against RestrictionDeserializer. Provider state
 * lives in two static dictionaries shared by every caller in the process.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Torsavex.Licensing
{
    internal sealed class RestrictionDeserializer
    {
        /// <summary>
        /// Keyed by Type with untyped values, unlike platformProviders, which holds
        /// LicenseRestrictionProvider instances directly.
        /// </summary>
        private static Dictionary<Type, object> providerCache;
        private static Dictionary<Type, LicenseRestrictionProvider> platformProviders;

        private static LicenseRestrictionProvider CreatePlatformProvider(Type type)
        {
            var args = new object[] { type };
            return (LicenseRestrictionProvider)kqbemosj.uivysoxr(3361899, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(RestrictionDeserializer).TypeHandle), null, args);
        }

        private static bool IsObfuscatedType(Type type)
        {
            var args = new object[] { type };
            return (bool)kqbemosj.uivysoxr(3366473, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(RestrictionDeserializer).TypeHandle), null, args);
        }

        private static LicenseRestrictionProvider GetCachedProvider(Type type)
        {
            var args = new object[] { type };
            return (LicenseRestrictionProvider)kqbemosj.uivysoxr(3363754, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(RestrictionDeserializer).TypeHandle), null, args);
        }

        private static void CacheProvider(Type type, LicenseRestrictionProvider lrp)
        {
            var args = new object[] { type, lrp };
            kqbemosj.uivysoxr(3363408, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(RestrictionDeserializer).TypeHandle), null, args);
        }

        /// <summary>
        /// value, context, type and instance reach the callee in that order, and the reply is cast
        /// to Restriction.
        /// </summary>
        public static Restriction Deserialize(string value, ILicenseContext context, Type type, object instance)
        {
            var args = new object[] { value, context, type, instance };
            return (Restriction)kqbemosj.uivysoxr(3364807, null, null, args);
        }
    }
}
