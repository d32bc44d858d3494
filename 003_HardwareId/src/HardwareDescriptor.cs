/*
 * Holds six strings describing one piece of hardware. Each property reads and writes its own
 * private field directly, with no validation, so any value, null included, is stored as given.
 */
using System;

internal sealed class HardwareDescriptor
{
    public string Identifier
    {
        get
        {
            return identifier;
        }
        set
        {
            identifier = value;
        }
    }

    public string Name
    {
        get
        {
            return name;
        }
        set
        {
            name = value;
        }
    }

    public string Vendor
    {
        get
        {
            return vendor;
        }
        set
        {
            vendor = value;
        }
    }

    public string Model
    {
        get
        {
            return model;
        }
        set
        {
            model = value;
        }
    }

    public string SerialNumber
    {
        get
        {
            return serialNumber;
        }
        set
        {
            serialNumber = value;
        }
    }

    public string Version
    {
        get
        {
            return version;
        }
        set
        {
            version = value;
        }
    }

    /// <summary>
    /// These fields start as null, so a property read before it is set returns null rather than an
    /// empty string.
    /// </summary>
    private string identifier;
    private string name;
    private string vendor;
    private string model;
    private string serialNumber;
    private string version;
}
