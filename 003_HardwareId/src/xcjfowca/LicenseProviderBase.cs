/*
 * Adapts System.ComponentModel's LicenseProvider to the xcjfowdu overload. It wraps the
 * LicenseContext in xcjfowdd and sets its teycnsgj before the call. The result is converted to a
 * License, either by cast or by wrapping in xcjfowal. A null context returns null. Failures become
 * LicenseException only when allowExceptions is true, and otherwise yield null.
 */
using System;
using System.ComponentModel;

namespace xcjfowca
{
    internal abstract class LicenseProviderBase : LicenseProvider, xcjfowdu
    {
        public abstract xcjfowbz GetLicense(xcjfowcg context, Type type, object instance);
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            xcjfowbz license = default;
            if (context == null)
            {
                return null;
            }

            try
            {
                xcjfowdd contextWrapper = new xcjfowdd(context);
                contextWrapper.teycnsgj = xcjfowcz.qtebpicz.evqmvgaz;
                license = GetLicense(contextWrapper, type, instance);
                if (license != null)
                {
                    return (license is License) ? (License)(object)license : new xcjfowal(license);
                }
            }
            catch (Exception ex)
            {
                if (allowExceptions)
                {
                    throw new LicenseException(type, instance, ex.Message, ex);
                }
            }

            return null;
        }
    }
}
