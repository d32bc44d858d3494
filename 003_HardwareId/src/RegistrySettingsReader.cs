/*
 * Reads one string value named SystemComponents from the registry, under a key path built from the
 * given assembly's company and product attributes. ReadValue opens the root key for Hive, which
 * the constructor fixes to CurrentUser. It then builds the path with GetKeyPath, opens that subkey
 * and reads the value. The result is null when the subkey does not exist or the value is not a
 * string.
 */
using System.Reflection;

using Microsoft.Win32;

internal sealed class RegistrySettingsReader
{
    private static string valueName = "SystemComponents";

    private Microsoft.Win32.RegistryHive hive;

    public Microsoft.Win32.RegistryHive Hive
    {
        get
        {
            return hive;
        }
    }

    public RegistrySettingsReader()
    {
        hive = Microsoft.Win32.RegistryHive.CurrentUser;
    }

    public string ReadValue(Assembly assembly)
    {
        Microsoft.Win32.RegistryKey baseKey = OpenBaseKey(Hive);
        string keyPath = GetKeyPath(assembly);

        // OpenSubKey with one argument opens the key read-only and returns null when the path is
        // missing; the next line turns that null into a null result.
        Microsoft.Win32.RegistryKey key = baseKey.OpenSubKey(keyPath);

        return (key == null) ? null : key.GetValue(valueName) as string;
    }

    protected string GetKeyPath(Assembly assembly)
    {
        // Each attribute appends one segment, so a company of X and a product of Y give
        // SOFTWARE\X\Y. An empty company is skipped, but the product is appended even when it is
        // empty.
        string keyPath = "SOFTWARE";

        var companyAttributes = assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
        if (companyAttributes.Length > 0)
        {
            var company = (AssemblyCompanyAttribute)companyAttributes[0];
            if (company != null)
            {
                if (!string.IsNullOrEmpty(company.Company))
                {
                    keyPath += "\\" + company.Company;
                }
            }
        }

        var productAttributes = assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
        if (productAttributes.Length > 0)
        {
            var product = (AssemblyProductAttribute)productAttributes[0];
            if (product != null)
            {
                keyPath += "\\" + product.Product;
            }
        }

        if (string.IsNullOrEmpty(keyPath))
        {
            var assemblyName = assembly.GetName();
            keyPath = "\\" + assemblyName.Name;
        }

        return keyPath;
    }

    private static Microsoft.Win32.RegistryKey OpenBaseKey(RegistryHive hive)
    {
        // Maps each listed hive to a predefined root key, and any value not listed falls back to
        // CurrentUser.
        switch (hive)
        {
            case Microsoft.Win32.RegistryHive.ClassesRoot:
                return Microsoft.Win32.Registry.ClassesRoot;
            case Microsoft.Win32.RegistryHive.CurrentUser:
                return Microsoft.Win32.Registry.CurrentUser;
            case Microsoft.Win32.RegistryHive.LocalMachine:
                return Microsoft.Win32.Registry.LocalMachine;
            case Microsoft.Win32.RegistryHive.Users:
                return Microsoft.Win32.Registry.Users;
            case Microsoft.Win32.RegistryHive.PerformanceData:
                return Microsoft.Win32.Registry.PerformanceData;
            case Microsoft.Win32.RegistryHive.CurrentConfig:
                return Microsoft.Win32.Registry.CurrentUser;

            default:
                return Microsoft.Win32.Registry.CurrentUser;
        }
    }
}
