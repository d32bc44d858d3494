using System;
using System.Net.Http;
internal sealed class HttpClientOptions {
private HttpClientHandler handler;
public HttpClientHandler Handler { get { return handler; } }
private TimeSpan? timeout;
public TimeSpan? Timeout { get { return timeout; } }
}
