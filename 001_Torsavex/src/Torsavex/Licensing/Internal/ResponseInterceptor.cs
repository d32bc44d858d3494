/*
 * A gRPC client interceptor for async unary calls that passes the request on unchanged and routes
 * only the response task through yphqfons. It uses the handler supplied at construction.
 */
using Grpc.Core;
using Grpc.Core.Interceptors;

namespace Torsavex.Licensing.Internal
{
	internal sealed partial class ResponseInterceptor : Interceptor
	{
		private yujlvful handler;

		public ResponseInterceptor(yujlvful handler)
		{
			this.handler = handler;
		}

		public override AsyncUnaryCall<TResponse> AsyncUnaryCall<TRequest, TResponse>(TRequest request, ClientInterceptorContext<TRequest, TResponse> context, AsyncUnaryCallContinuation<TRequest, TResponse> continuation)
		{
			AsyncUnaryCall<TResponse> call = continuation(request, context);
			// Headers, status, trailers and disposal are taken from the original call, so only the
			// response task differs.
			return new AsyncUnaryCall<TResponse>(yphqfons<TResponse>(call.ResponseAsync), call.ResponseHeadersAsync, call.GetStatus, call.GetTrailers, call.Dispose);
		}
	}
}
