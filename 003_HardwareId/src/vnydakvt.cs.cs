using System;
using System.Net.Http;
internal sealed class vnydakvt {
private HttpClientHandler handler;
public HttpClientHandler midaookf { get { return handler; } }
private TimeSpan? timeout;
public TimeSpan? midaookg { get { return timeout; } }
}
