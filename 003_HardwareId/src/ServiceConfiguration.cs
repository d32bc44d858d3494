using System;
internal class ServiceConfiguration {
private string serviceUrl;
public string ServiceUrl { get {
return serviceUrl;
} }
private string clientId;
public string ClientId { get { return clientId; } set {
clientId = value;
} }
private string machineName;
public string MachineName { get { return machineName; } set {
machineName = value;
} }
private string instanceId;
public string InstanceId { get { return instanceId; } set {
instanceId = value;
} }
internal Action<HttpClientOptions> ConfigureHttpClient;
}
