/*
 * Adds an X-Api-Key header, made of a fixed prefix and the key given to the constructor, to every
 * blocking and asynchronous unary gRPC call made through this interceptor; other call kinds are
 * not overridden here. Each call gets a new interceptor context whose options carry a fresh
 * Metadata holding only this header.
 */
using Grpc.Core;
using Grpc.Core.Interceptors;

namespace Torsavex.Licensing.Server
{
    internal sealed class HttpClientWithActivationHeader : Interceptor
    {
        private string pActivationKey;

        public HttpClientWithActivationHeader(string mac)
        {
            pActivationKey = mac;
        }

        public override TResponse BlockingUnaryCall<TRequest, TResponse>(TRequest request, ClientInterceptorContext<TRequest, TResponse> context, BlockingUnaryCallContinuation<TRequest, TResponse> continuation)
        {
            var context2 = CreateNewContext(context);

            return base.BlockingUnaryCall(request, context2, continuation);
        }

        public override AsyncUnaryCall<TResponse> AsyncUnaryCall<TRequest, TResponse>(TRequest request, ClientInterceptorContext<TRequest, TResponse> context, AsyncUnaryCallContinuation<TRequest, TResponse> continuation)
        {
            var context2 = CreateNewContext(context);

            return base.AsyncUnaryCall(request, context2, continuation);
        }

        private ClientInterceptorContext<TRequest, TResponse> CreateNewContext<TRequest, TResponse>(ClientInterceptorContext<TRequest, TResponse> context)

            where TRequest : class
            where TResponse : class
        {
            var option = context.Options;
            var header = new Metadata();
            option = option.WithHeaders(header);

            // The header is added after WithHeaders and still reaches the call, because the
            // options refer to this same Metadata object.
            header.Add("X-Api-Key", "freewsd " + pActivationKey);

            return new ClientInterceptorContext<TRequest, TResponse>(context.Method, context.Host, option);
        }
    }
}
