/*
 * Reads data through WMI and changes outgoing gRPC client calls. WmiQuery runs a WMI query with
 * System.Management and either joins chosen property values of each returned object into one
 * string, or yields each object's non-null properties as a name-to-value dictionary.
 * KeyHeaderInterceptor adds a header built from a stored key to every blocking and async unary
 * call. ResponseInterceptor lets the async unary call start, then swaps in the response task
 * returned by WrapResponseAsync and keeps the call's headers, status, trailers and disposal. The
 * classes share no state; each interceptor keeps only the value passed to its constructor.
 */
#pragma warning disable 1591
#nullable enable

#region Designer generated code

using gix = global::Grpc.Core;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using sc = global::System.Collections;
using Grpc.Core.Interceptors;
namespace Torsavex.Licensing.Service.Management
{
    /// <summary>
    /// SupportedOSPlatform makes the platform analyzer warn when these methods are called from code
    /// not guarded for Windows, because System.Management only works there.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows")]
    internal static class WmiQuery
    {
        /// <summary>
        /// Builds one string per returned object from the listed properties, in the order given;
        /// null values are skipped and an object whose string ends up empty adds nothing, so the
        /// array can be shorter than the number of matches.
        /// </summary>
        public static string[] QueryValues(string query, params string[] properties)
        {
            if (query == null)
            {
                throw new global::System.ArgumentNullException(global::ExternStrings.nxwgdicn(global::System.Runtime.InteropServices.RuntimeInformation.RuntimeIdentifier, 5390));
            }
            if (properties == null)
            {
                throw new global::System.ArgumentNullException(global::ExternStrings.nxwgdicn(query, 11006));
            }

            var result = new global::System.Collections.Generic.List<global::System.String>();

            using (var searcher = new global::System.Management.ManagementObjectSearcher(query))
            using (var collection = searcher.Get())
            {
                foreach (global::System.Management.ManagementObject managementObject in collection)
                {
                    // A ManagementException while reading one object drops that object's partial
                    // string and moves on to the next object, so one bad object does not fail the
                    // whole query.
                    try
                    {
                        var builder = new global::System.Text.StringBuilder();

                        // An index loop is used because the position decides whether a separator
                        // goes in front of the value.
                        for (var index = 0; index < properties.Length; index++)
                        {
                            if (managementObject.GetPropertyValue(properties[index]) is { } value)
                            {
                                var text = value.ToString();
                                // A separator goes before each non-empty value from the second
                                // listed property on; for example, properties Name and Version
                                // with values A and 1 give A, separator, 1, while an empty Version
                                // adds nothing at all.
                                if (index > 0 && text!.Length > 0)
                                {
                                    builder.Append(global::ExternStrings.xawpoeyn(index, 15830));
                                }
                                builder.Append(text);
                            }
                        }

                        var line = builder.ToString();
                        if (!string.IsNullOrEmpty(line))
                        {
                            result.Add(line);
                        }
                    }
                    catch (global::System.Management.ManagementException)
                    {
                    }
                }
            }

            // Copies the list into a new array; when nothing matched, the result is an empty
            // array, not null.
            return [.. result];
        }

        /// <summary>
        /// As an iterator, nothing runs until the first MoveNext, including the null check, and the
        /// searcher and collection stay open until enumeration ends or the enumerator is disposed.
        /// </summary>
        public static global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.Dictionary<string, object?>> QueryObjects(string query)
        {
            if (query is null)
            {
                throw new global::System.ArgumentNullException(global::ExternStrings.fukmlelx(query, 1588));
            }

            using (var searcher = new global::System.Management.ManagementObjectSearcher(query))
            using (var collection = searcher.Get())
            using (var enumerator = collection.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var managementObject = (global::System.Management.ManagementObject)enumerator.Current;
                    var values = new global::System.Collections.Generic.Dictionary<string, object?>();

                    try
                    {
                        // The property enumerator is disposed in the finally only if it implements
                        // IDisposable, which the as-cast checks.
                        var propertyEnumerator = managementObject.Properties.GetEnumerator();
                        try
                        {
                            while (propertyEnumerator.MoveNext())
                            {
                                var property = propertyEnumerator.Current;
                                // Null-valued properties are left out, so a missing key means
                                // either null or absent; the indexer assignment overwrites a
                                // repeated name instead of throwing.
                                if (property.Value is { } value)
                                {
                                    values[property.Name] = value;
                                }
                            }
                        }
                        finally { (propertyEnumerator as global::System.IDisposable)?.Dispose(); }

                    }
                    catch (global::System.Management.ManagementException)
                    {
                    }

                    // After a swallowed ManagementException, the dictionary filled so far is still
                    // yielded, even if it is empty.
                    yield return values;
                }
            }
        }
    }
}
namespace Torsavex.Licensing.Service.Management
{
    /// <summary>
    /// Only unary calls are overridden; streaming calls go through Interceptor's default behaviour
    /// unchanged.
    /// </summary>
    sealed class KeyHeaderInterceptor : Interceptor
    {
        readonly string key;

        public KeyHeaderInterceptor(string key)
        {
            this.key = key;
        }

        public override TResponse BlockingUnaryCall<TRequest, TResponse>(TRequest request, ClientInterceptorContext<TRequest, TResponse> context, BlockingUnaryCallContinuation<TRequest, TResponse> continuation)
        {
            var newContext = AddKeyHeader(context);
            // The base implementation calls the continuation with the context that now carries the
            // header.
            return base.BlockingUnaryCall(request, newContext, continuation);
        }

        public override gix::AsyncUnaryCall<TResponse> AsyncUnaryCall<TRequest, TResponse>(TRequest request, ClientInterceptorContext<TRequest, TResponse> context, AsyncUnaryCallContinuation<TRequest, TResponse> continuation)
        {
            var newContext = AddKeyHeader(context);
            return base.AsyncUnaryCall(request, newContext, continuation);
        }

        ClientInterceptorContext<TRequest, TResponse> AddKeyHeader<TRequest, TResponse>(ClientInterceptorContext<TRequest, TResponse> context)
            where TRequest : class
            where TResponse : class
        {
            var options = context.Options;
            var metadata = new gix::Metadata();

            // The header value is a fixed prefix followed by key; a null key adds nothing, because
            // string concatenation treats null as empty.
            metadata.Add(global::ExternStrings.csdwayet(174).nicivaxd<string>(162, 0), global::ExternStrings.hakqhsxu(259647) + key);
            // WithHeaders sets the headers to this new Metadata object instead of merging, so the
            // outgoing headers are just the one entry added here.
            options = options.WithHeaders(metadata);

            // ClientInterceptorContext cannot be changed, so a new one is built with the same
            // method and host and the updated options.
            return new ClientInterceptorContext<TRequest, TResponse>(context.Method, context.Host, options);
        }
    }
}
namespace Torsavex.Licensing.Service.Management
{
    sealed partial class ResponseInterceptor : Interceptor
    {
        efcrdmbw handler;

        public ResponseInterceptor(efcrdmbw handler)
        {
            this.handler = handler;
        }

        public override gix::AsyncUnaryCall<TResponse> AsyncUnaryCall<TRequest, TResponse>(TRequest request, ClientInterceptorContext<TRequest, TResponse> context,
            AsyncUnaryCallContinuation<TRequest, TResponse> continuation)
        {
            // The continuation runs first, so the call is already started before its response task
            // is wrapped.
            var call = continuation(request, context);
            // Only ResponseAsync is replaced; the header task, status, trailers and dispose
            // delegates of the original call are passed through as they are.
            return new gix::AsyncUnaryCall<TResponse>(WrapResponseAsync(call.ResponseAsync), call.ResponseHeadersAsync, call.GetStatus, call.GetTrailers, call.Dispose);
        }
    }
}
#endregion
