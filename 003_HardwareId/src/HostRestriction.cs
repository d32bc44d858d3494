/*
 * A restriction with type id "0x0001" that stores a host name and an instance name. Reading either
 * one reports the access to its listeners first. It has no check of its own, so validation is only
 * the base expiration test.
 */
using System.Management;

internal sealed class HostRestriction : Restriction {
    private string hostName;

    private string instanceName;

    public override string TypeId {
        get {
            return "0x0001";
        }
    }

    public string HostName {
        get {
            // The member label reported here is "Name", not HostName, so usage records list this
            // access under "Name".
            NotifyAccess(TypeId, "Name");
            return hostName;
        }
        set {
            hostName = value;
        }
    }

    public string InstanceName {
        get {
            NotifyAccess(TypeId, "InstanceName");
            return instanceName;
        }
        set {
            instanceName = value;
        }
    }
}
