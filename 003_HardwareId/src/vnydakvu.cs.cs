using System;
internal class vnydakvu {
private string clientName;
public string tbphqukb { get {
return clientName;
} }
private string clientId;
public string tbphqukc { get { return clientId; } set {
clientId = value;
} }
private string machineName;
public string tbphqukd { get { return machineName; } set {
machineName = value;
} }
private string instanceId;
public string tbphquke { get { return instanceId; } set {
instanceId = value;
} }
internal Action<vnydakvt> oawqbeoy;
}
