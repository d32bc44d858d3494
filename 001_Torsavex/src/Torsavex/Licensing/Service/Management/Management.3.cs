/*
 * Supplies deserialization methods for the request and response messages of the management
 * service, covering release assemblies and license templates, products, orders with their licenses
 * and products, product orders, resources, logs, log levels and server information. Every method
 * takes a Grpc.Core DeserializationContext and returns fenvidcu of its message type, called with
 * that type's generated static Parser. The only difference between the methods is therefore the
 * generic argument and the parser. The methods hold no state and can be called in any order; each
 * has the Func<DeserializationContext, T> shape that Grpc.Core marshallers accept as a contextual
 * deserializer.
 */
#pragma warning disable 1591

#region Designer generated code

using gix = global::Grpc.Core;
using trv = Google.Protobuf;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
namespace Torsavex.Licensing.Service.Management
{
    public static partial class Management
    {
        sealed partial class hd
        {
            /// <summary>
            /// Parser is a static property generated by Google.Protobuf for each message type, so
            /// no parser is created per call; the method itself does not read the context and only
            /// forwards it with the parser.
            /// </summary>
            internal GetProductReleaseAssembliesResponse iioyskez(gix::DeserializationContext context) { return fenvidcu<GetProductReleaseAssembliesResponse>(context, GetProductReleaseAssembliesResponse.Parser); }
            /// <summary>
            /// Both request and response types are covered: in gRPC a server deserializes requests
            /// and a client deserializes responses, so each side uses its own half of these
            /// methods.
            /// </summary>
            internal InsertProductReleaseAssemblyRequest iioyskfa(gix::DeserializationContext context) { return fenvidcu<InsertProductReleaseAssemblyRequest>(context, InsertProductReleaseAssemblyRequest.Parser); }
            internal InsertProductReleaseAssemblyResponse iioyskfb(gix::DeserializationContext context) { return fenvidcu<InsertProductReleaseAssemblyResponse>(context, InsertProductReleaseAssemblyResponse.Parser); }
            internal UpdateProductReleaseAssemblyRequest iioyskfc(gix::DeserializationContext context) { return fenvidcu<UpdateProductReleaseAssemblyRequest>(context, UpdateProductReleaseAssemblyRequest.Parser); }
            internal UpdateProductReleaseAssemblyResponse iioyskfd(gix::DeserializationContext context) { return fenvidcu<UpdateProductReleaseAssemblyResponse>(context, UpdateProductReleaseAssemblyResponse.Parser); }
            /// <summary>
            /// For each operation the request method comes first and its response method directly
            /// after it; the generic argument, the return type and the Parser on a line must all
            /// name the same message.
            /// </summary>
            internal DeleteProductReleaseAssemblyRequest iioyskfe(gix::DeserializationContext context) { return fenvidcu<DeleteProductReleaseAssemblyRequest>(context, DeleteProductReleaseAssemblyRequest.Parser); }
            internal DeleteProductReleaseAssemblyResponse iioyskff(gix::DeserializationContext context) { return fenvidcu<DeleteProductReleaseAssemblyResponse>(context, DeleteProductReleaseAssemblyResponse.Parser); }
            /// <summary>
            /// License templates have only a read pair here; their request and response are
            /// separate types with separate parsers.
            /// </summary>
            internal GetProductReleaseLicenseTemplatesRequest iioyskfg(gix::DeserializationContext context) { return fenvidcu<GetProductReleaseLicenseTemplatesRequest>(context, GetProductReleaseLicenseTemplatesRequest.Parser); }
            internal GetProductReleaseLicenseTemplatesResponse iioyskfh(gix::DeserializationContext context) { return fenvidcu<GetProductReleaseLicenseTemplatesResponse>(context, GetProductReleaseLicenseTemplatesResponse.Parser); }
            /// <summary>
            /// Products follow the same insert, update and delete order as release assemblies, with
            /// a request and a response method for each.
            /// </summary>
            internal InsertProductRequest iioyskfi(gix::DeserializationContext context) { return fenvidcu<InsertProductRequest>(context, InsertProductRequest.Parser); }
            internal InsertProductResponse iioyskfj(gix::DeserializationContext context) { return fenvidcu<InsertProductResponse>(context, InsertProductResponse.Parser); }
            internal UpdateProductRequest iioyskfk(gix::DeserializationContext context) { return fenvidcu<UpdateProductRequest>(context, UpdateProductRequest.Parser); }
            internal UpdateProductResponse iioyskfl(gix::DeserializationContext context) { return fenvidcu<UpdateProductResponse>(context, UpdateProductResponse.Parser); }
            internal DeleteProductRequest iioyskfm(gix::DeserializationContext context) { return fenvidcu<DeleteProductRequest>(context, DeleteProductRequest.Parser); }
            internal DeleteProductResponse iioyskfn(gix::DeserializationContext context) { return fenvidcu<DeleteProductResponse>(context, DeleteProductResponse.Parser); }
            /// <summary>
            /// Orders, order licenses and order products are read with three different message
            /// pairs, so each query gets its own parser even when the queries look alike.
            /// </summary>
            internal GetOrdersRequest iioyskfo(gix::DeserializationContext context) { return fenvidcu<GetOrdersRequest>(context, GetOrdersRequest.Parser); }
            internal GetOrdersResponse iioyskfp(gix::DeserializationContext context) { return fenvidcu<GetOrdersResponse>(context, GetOrdersResponse.Parser); }
            internal GetOrderLicensesRequest iioyskfq(gix::DeserializationContext context) { return fenvidcu<GetOrderLicensesRequest>(context, GetOrderLicensesRequest.Parser); }
            internal GetOrderLicensesResponse iioyskfr(gix::DeserializationContext context) { return fenvidcu<GetOrderLicensesResponse>(context, GetOrderLicensesResponse.Parser); }
            internal GetOrderProductsRequest iioyskfs(gix::DeserializationContext context) { return fenvidcu<GetOrderProductsRequest>(context, GetOrderProductsRequest.Parser); }
            internal GetOrderProductsResponse iioyskft(gix::DeserializationContext context) { return fenvidcu<GetOrderProductsResponse>(context, GetOrderProductsResponse.Parser); }
            /// <summary>
            /// Order insert, update and delete messages are separate from the product order ones
            /// further down, even though their names are close.
            /// </summary>
            internal InsertOrderRequest iioyskfu(gix::DeserializationContext context) { return fenvidcu<InsertOrderRequest>(context, InsertOrderRequest.Parser); }
            internal InsertOrderResponse iioyskfv(gix::DeserializationContext context) { return fenvidcu<InsertOrderResponse>(context, InsertOrderResponse.Parser); }
            internal UpdateOrderRequest iioyskfw(gix::DeserializationContext context) { return fenvidcu<UpdateOrderRequest>(context, UpdateOrderRequest.Parser); }
            internal UpdateOrderResponse iioyskfx(gix::DeserializationContext context) { return fenvidcu<UpdateOrderResponse>(context, UpdateOrderResponse.Parser); }
            internal DeleteOrderRequest iioyskfy(gix::DeserializationContext context) { return fenvidcu<DeleteOrderRequest>(context, DeleteOrderRequest.Parser); }
            internal DeleteOrderResponse iioyskfz(gix::DeserializationContext context) { return fenvidcu<DeleteOrderResponse>(context, DeleteOrderResponse.Parser); }
            /// <summary>
            /// A protobuf parser matches fields by number, not by type name, so swapping a product
            /// order method with an order method would not reliably raise an error; it could
            /// produce a wrongly filled message.
            /// </summary>
            internal InsertProductOrderRequest iioyskga(gix::DeserializationContext context) { return fenvidcu<InsertProductOrderRequest>(context, InsertProductOrderRequest.Parser); }
            internal InsertProductOrderResponse iioyskgb(gix::DeserializationContext context) { return fenvidcu<InsertProductOrderResponse>(context, InsertProductOrderResponse.Parser); }
            internal UpdateProductOrderRequest iioyskgc(gix::DeserializationContext context) { return fenvidcu<UpdateProductOrderRequest>(context, UpdateProductOrderRequest.Parser); }
            internal UpdateProductOrderResponse iioyskgd(gix::DeserializationContext context) { return fenvidcu<UpdateProductOrderResponse>(context, UpdateProductOrderResponse.Parser); }
            internal DeleteProductOrderRequest iioyskge(gix::DeserializationContext context) { return fenvidcu<DeleteProductOrderRequest>(context, DeleteProductOrderRequest.Parser); }
            internal DeleteProductOrderResponse iioyskgf(gix::DeserializationContext context) { return fenvidcu<DeleteProductOrderResponse>(context, DeleteProductOrderResponse.Parser); }
            /// <summary>
            /// Resources have four operations, get, insert, update and delete, giving eight methods
            /// that run through the delete response.
            /// </summary>
            internal GetResourcesRequest iioyskgg(gix::DeserializationContext context) { return fenvidcu<GetResourcesRequest>(context, GetResourcesRequest.Parser); }
            internal GetResourcesResponse iioyskgh(gix::DeserializationContext context) { return fenvidcu<GetResourcesResponse>(context, GetResourcesResponse.Parser); }
            internal InsertResourceRequest iioyskgi(gix::DeserializationContext context) { return fenvidcu<InsertResourceRequest>(context, InsertResourceRequest.Parser); }
            internal InsertResourceResponse iioyskgj(gix::DeserializationContext context) { return fenvidcu<InsertResourceResponse>(context, InsertResourceResponse.Parser); }
            internal UpdateResourceRequest iioyskgk(gix::DeserializationContext context) { return fenvidcu<UpdateResourceRequest>(context, UpdateResourceRequest.Parser); }
            internal UpdateResourceResponse iioyskgl(gix::DeserializationContext context) { return fenvidcu<UpdateResourceResponse>(context, UpdateResourceResponse.Parser); }
            internal DeleteResourceRequest iioyskgm(gix::DeserializationContext context) { return fenvidcu<DeleteResourceRequest>(context, DeleteResourceRequest.Parser); }
            internal DeleteResourceResponse iioyskgn(gix::DeserializationContext context) { return fenvidcu<DeleteResourceResponse>(context, DeleteResourceResponse.Parser); }
            /// <summary>
            /// Logs have only a get pair and a delete pair, each with its own request and response
            /// parser.
            /// </summary>
            internal GetLogRequest iioyskgo(gix::DeserializationContext context) { return fenvidcu<GetLogRequest>(context, GetLogRequest.Parser); }
            internal GetLogResponse iioyskgp(gix::DeserializationContext context) { return fenvidcu<GetLogResponse>(context, GetLogResponse.Parser); }
            internal DeleteLogRequest iioyskgq(gix::DeserializationContext context) { return fenvidcu<DeleteLogRequest>(context, DeleteLogRequest.Parser); }
            internal DeleteLogResponse iioyskgr(gix::DeserializationContext context) { return fenvidcu<DeleteLogResponse>(context, DeleteLogResponse.Parser); }
            /// <summary>
            /// Log levels have a get request and a get response.
            /// </summary>
            internal GetLogLevelsRequest iioyskgs(gix::DeserializationContext context) { return fenvidcu<GetLogLevelsRequest>(context, GetLogLevelsRequest.Parser); }
            internal GetLogLevelsResponse iioyskgt(gix::DeserializationContext context) { return fenvidcu<GetLogLevelsResponse>(context, GetLogLevelsResponse.Parser); }
            /// <summary>
            /// Server information is the last pair, a get request followed by its response, parsed
            /// with GetServerInfoRequest.Parser and GetServerInfoResponse.Parser respectively.
            /// </summary>
            internal GetServerInfoRequest iioyskgu(gix::DeserializationContext context) { return fenvidcu<GetServerInfoRequest>(context, GetServerInfoRequest.Parser); }
            internal GetServerInfoResponse iioyskgv(gix::DeserializationContext context) { return fenvidcu<GetServerInfoResponse>(context, GetServerInfoResponse.Parser); }
        }
    }
}
#endregion
