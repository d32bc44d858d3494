/*
 * Reports facts about the running environment. Virtual-environment detection uses a platform
 * environment object created once per instance. A clock rollback check compares against a time
 * read from the registry. Application and process details come from kqbemoea, and the license
 * usage mode comes from a newly created platform on each call.
 */
using System;
using Torsavex.Licensing;

internal sealed class kqbemohg : IEnvironmentInformation
{
    private kqbemoei environment;

    public bool IsVirtualEnvironment
    {
        get
        {
            // True only when the cached environment object is a kqbemoej; null and every other
            // type give false.
            switch (syardsbh)
            {
                case null:
                    return false;
                
                case kqbemoej _:
                    return true;

                default:
                    return false;
            }
        }
    }
    
    public string VirtualEnvironment
    {
        get
        {
            return (syardsbh as kqbemoej)?.aseilovi();
        }
    }
    
    public bool IsSystemClockRollback
    {
        get
        {
            var keyName = isheDtbp.odymuoum(36707);
            var valueName = isheDtbp.odymuoum(36732);
            var registryHandler = new RegistryHandler();
            object value;
            // When the registry read fails, a value from cvelcrsy is used; otherwise the stored
            // value is converted with cvelcrsu, and either way the result is cast to DateTime.
            if (!registryHandler.anrrbxcq(keyName, valueName, out value, false, true))
                value = ulrw16ir.ljhdgkkh.cvelcrsy();
            else
                value = ulrw16ir.ljhdgkkh.cvelcrsu(value);
            var dateTime = (DateTime) value;
            var now = DateTime.Now;
            // Rollback is reported only when the current local time is earlier than the stored
            // time and pixekidb also holds for the pair.
            return now < dateTime && TimeIntervalExtensions.pixekidb(dateTime, now);
        }
    }

    public string ApplicationName => kqbemoea.aclodtsl;

    /// <summary>
    /// Returns the same value as ApplicationName.
    /// </summary>
    public string ProcessName => kqbemoea.aclodtsl;

    public int InstanceCount => kqbemoea.aclodtsn;

    public string ApplicationVersion => kqbemoea.aclodtsm;

    public bool Is64BitProcess => Environment.Is64BitProcess;

    internal kqbemoei syardsbh
    {
        get
        {
            // Created on first access and then reused by both virtual-environment properties.
            if (environment == null)
                environment = Platform.Create().GetEnvironment();
            return environment;
        }
    }

    public string GetLicenseUsageMode(ILicenseContext context)
    {
        return Platform.Create().GetLicenseUsageMode(new DefaultLicenseServerContext(context));
    }
}
