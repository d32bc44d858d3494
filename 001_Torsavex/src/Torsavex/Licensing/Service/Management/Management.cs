/*
 * Declares the License.Management gRPC service as static data and contains no call logic of its
 * own. The first block of fields builds one protobuf marshaller for each request and response
 * message type. Each marshaller pairs the shared __Helper_SerializeMessage serializer with a
 * lambda that parses incoming bytes through that type's static Parser. The second block builds one
 * descriptor per call, 77 in all and every one unary, joining __ServiceName, the call's wire name
 * and its two marshallers. Static readonly fields are assigned in the order they appear, so the
 * service name and each marshaller must stay above any descriptor that reads them.
 */
#pragma warning disable 0414, 1591, 8981
#region Designer generated code
using grpc = global::Grpc.Core;
namespace Torsavex.Licensing.Service.Management {
  public static partial class Management
  {
    /// <summary>
    /// Every descriptor below uses this string as the service part of its path, so the call named
    /// GetUsers goes over the wire as /License.Management/GetUsers. The peer matches the value
    /// exactly and case-sensitively. It does not depend on the C# namespace: renaming the namespace
    /// leaves the wire path unchanged, but editing this string moves every call of the service at
    /// once and cuts off peers that still use the old name. It must also stay above the
    /// descriptors, because they read it while the class initializes.
    /// </summary>
    static readonly string __ServiceName = "License.Management";

    /// <summary>
    /// The request marshaller for GetLicenseTemplates. Outgoing messages go through
    /// __Helper_SerializeMessage. Incoming bytes reach the type's static Parser as a
    /// ReadOnlySequence, so a payload held in several buffer segments can be parsed without first
    /// being joined into one array. Only __Method_GetLicenseTemplates reads this field.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetLicenseTemplatesRequest> __Marshaller_GetLicenseTemplatesRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetLicenseTemplatesRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// On the client this parses the reply to GetLicenseTemplates. An empty payload is valid
    /// protobuf and yields a response whose fields are all at their defaults, not null, so an empty
    /// reply looks the same as one whose fields were all sent with default values.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetLicenseTemplatesResponse> __Marshaller_GetLicenseTemplatesResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetLicenseTemplatesResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// If the request bytes for GetLicenseTemplateLicenses are malformed, ParseFrom throws
    /// InvalidProtocolBufferException inside this lambda. The call then fails and never receives a
    /// partly filled message.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetLicenseTemplateLicensesRequest> __Marshaller_GetLicenseTemplateLicensesRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetLicenseTemplateLicensesRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for GetLicenseTemplateLicenses, read only by
    /// __Method_GetLicenseTemplateLicenses as its second marshaller argument.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetLicenseTemplateLicensesResponse> __Marshaller_GetLicenseTemplateLicensesResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetLicenseTemplateLicensesResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The marshaller must be assigned before __Method_InsertLicenseTemplate reads it. If the
    /// descriptor were moved above this line, it would see null here, the constructor would reject
    /// it, and the first use of the class would throw a TypeInitializationException.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.InsertLicenseTemplateRequest> __Marshaller_InsertLicenseTemplateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.InsertLicenseTemplateRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The parser applies protobuf's rules for repeated input. If a singular field appears twice in
    /// one payload, the last value wins. Entries of a repeated field accumulate in the order they
    /// arrive.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.InsertLicenseTemplateResponse> __Marshaller_InsertLicenseTemplateResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.InsertLicenseTemplateResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// Fields in the incoming bytes that UpdateLicenseTemplateRequest does not define are skipped
    /// and do not fail the parse. Because of this, a peer built from a newer message definition can
    /// still reach this call.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.UpdateLicenseTemplateRequest> __Marshaller_UpdateLicenseTemplateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.UpdateLicenseTemplateRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply type for UpdateLicenseTemplate. Its marshaller is built once when the class
    /// initializes and is then reused by every call.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.UpdateLicenseTemplateResponse> __Marshaller_UpdateLicenseTemplateResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.UpdateLicenseTemplateResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The compiler checks the generic argument of this marshaller against the Method constructor.
    /// Passing it as the response marshaller of __Method_DeleteLicenseTemplate, or passing another
    /// call's marshaller, therefore fails the build instead of failing at run time.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.DeleteLicenseTemplateRequest> __Marshaller_DeleteLicenseTemplateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.DeleteLicenseTemplateRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// Pairs with the request marshaller on the line above. Swapping the two in the descriptor
    /// would not compile, because the request and response types differ.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.DeleteLicenseTemplateResponse> __Marshaller_DeleteLicenseTemplateResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.DeleteLicenseTemplateResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The direction depends on the side. On the client this marshaller serializes the outgoing
    /// GetCustomersRequest; on the server it parses the incoming one. The response marshaller on
    /// the next line works the other way round.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetCustomersRequest> __Marshaller_GetCustomersRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetCustomersRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for GetCustomers. An empty reply parses to a response whose collections
    /// are empty and whose scalar fields are at their defaults.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetCustomersResponse> __Marshaller_GetCustomersResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetCustomersResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// Marshallers.Create only stores the two delegates, so no bytes are parsed until a call
    /// actually carries a GetCustomerContactsRequest, and initializing the class does no I/O.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetCustomerContactsRequest> __Marshaller_GetCustomerContactsRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetCustomerContactsRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for GetCustomerContacts. Only its deserializing lambda names the
    /// concrete type; the serializer delegate is the same for every message.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetCustomerContactsResponse> __Marshaller_GetCustomerContactsResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetCustomerContactsResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// Deserializes GetCustomerOrdersRequest. This type is separate from
    /// GetCustomerOrdersByCodeRequest, so changing one message leaves the marshaller of the other
    /// unchanged.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetCustomerOrdersRequest> __Marshaller_GetCustomerOrdersRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetCustomerOrdersRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for GetCustomerOrders, used as the second marshaller of
    /// __Method_GetCustomerOrders.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetCustomerOrdersResponse> __Marshaller_GetCustomerOrdersResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetCustomerOrdersResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for GetCustomerLicenses. It is kept apart from the ByCode variant,
    /// and each has its own Parser.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetCustomerLicensesRequest> __Marshaller_GetCustomerLicensesRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetCustomerLicensesRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply for GetCustomerLicenses. A malformed reply makes ParseFrom throw on the client, so
    /// the caller gets a failed call instead of a result.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetCustomerLicensesResponse> __Marshaller_GetCustomerLicensesResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetCustomerLicensesResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// Renaming this field requires the same rename in the argument list of
    /// __Method_InsertCustomer, because that descriptor is the only place it is referenced.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.InsertCustomerRequest> __Marshaller_InsertCustomerRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.InsertCustomerRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for InsertCustomer. Like every other marshaller here, it is private,
    /// static and readonly, so it cannot be replaced after the class initializes.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.InsertCustomerResponse> __Marshaller_InsertCustomerResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.InsertCustomerResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for UpdateCustomer. Fields left unset by the sender parse to their
    /// defaults, so absent values and default values read the same on the receiving side.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.UpdateCustomerRequest> __Marshaller_UpdateCustomerRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.UpdateCustomerRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for UpdateCustomer, read only by __Method_UpdateCustomer.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.UpdateCustomerResponse> __Marshaller_UpdateCustomerResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.UpdateCustomerResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for DeleteCustomer. Its position above the descriptor block is what
    /// guarantees it is assigned before __Method_DeleteCustomer is constructed.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.DeleteCustomerRequest> __Marshaller_DeleteCustomerRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.DeleteCustomerRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for DeleteCustomer. An empty payload is accepted and yields a
    /// default-valued message.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.DeleteCustomerResponse> __Marshaller_DeleteCustomerResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.DeleteCustomerResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for GetContacts. This message type is separate from
    /// GetCustomerContactsRequest, so the two calls can change independently.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetContactsRequest> __Marshaller_GetContactsRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetContactsRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for GetContacts.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetContactsResponse> __Marshaller_GetContactsResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetContactsResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for InsertContact. Bytes from a sender that use field numbers this
    /// type does not define are skipped without error.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.InsertContactRequest> __Marshaller_InsertContactRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.InsertContactRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for InsertContact, passed as the response argument to
    /// __Method_InsertContact.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.InsertContactResponse> __Marshaller_InsertContactResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.InsertContactResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for UpdateContact. If a field is repeated in the payload, the parser
    /// keeps the last value for singular fields and all entries for repeated fields.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.UpdateContactRequest> __Marshaller_UpdateContactRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.UpdateContactRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for UpdateContact.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.UpdateContactResponse> __Marshaller_UpdateContactResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.UpdateContactResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for DeleteContact. The compiler ties its generic type to the first
    /// type argument of __Method_DeleteContact.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.DeleteContactRequest> __Marshaller_DeleteContactRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.DeleteContactRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for DeleteContact.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.DeleteContactResponse> __Marshaller_DeleteContactResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.DeleteContactResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The first of five ByCode request types. Each has its own marshaller, so none of them shares
    /// parsing with the corresponding non-ByCode call.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetCustomerByCodeRequest> __Marshaller_GetCustomerByCodeRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetCustomerByCodeRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for GetCustomerByCode. A malformed reply surfaces on the client as an
    /// InvalidProtocolBufferException from ParseFrom.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetCustomerByCodeResponse> __Marshaller_GetCustomerByCodeResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetCustomerByCodeResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for UpdateCustomerByCode. It is separate from the UpdateCustomer
    /// marshaller even though both calls sit in this one service.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.UpdateCustomerByCodeRequest> __Marshaller_UpdateCustomerByCodeRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.UpdateCustomerByCodeRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for UpdateCustomerByCode.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.UpdateCustomerByCodeResponse> __Marshaller_UpdateCustomerByCodeResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.UpdateCustomerByCodeResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for GetCustomerProductsByCode. No call without the ByCode suffix for
    /// customer products appears in this service, so this is the only marshaller for that request
    /// shape.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetCustomerProductsByCodeRequest> __Marshaller_GetCustomerProductsByCodeRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetCustomerProductsByCodeRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for GetCustomerProductsByCode.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetCustomerProductsByCodeResponse> __Marshaller_GetCustomerProductsByCodeResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetCustomerProductsByCodeResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for GetCustomerLicensesByCode, parsed independently of
    /// GetCustomerLicensesRequest.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetCustomerLicensesByCodeRequest> __Marshaller_GetCustomerLicensesByCodeRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetCustomerLicensesByCodeRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for GetCustomerLicensesByCode.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetCustomerLicensesByCodeResponse> __Marshaller_GetCustomerLicensesByCodeResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetCustomerLicensesByCodeResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for GetCustomerOrdersByCode, the last of the ByCode group.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetCustomerOrdersByCodeRequest> __Marshaller_GetCustomerOrdersByCodeRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetCustomerOrdersByCodeRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for GetCustomerOrdersByCode.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetCustomerOrdersByCodeResponse> __Marshaller_GetCustomerOrdersByCodeResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetCustomerOrdersByCodeResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for GetProducts. Parsing reads the payload sequence inside the
    /// lambda, which is the only point where the deserialization context is handed over.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetProductsRequest> __Marshaller_GetProductsRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetProductsRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for GetProducts.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetProductsResponse> __Marshaller_GetProductsResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetProductsResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for GetProductOrders. This type differs from the one used by
    /// GetCustomerOrders and GetOrders.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetProductOrdersRequest> __Marshaller_GetProductOrdersRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetProductOrdersRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for GetProductOrders.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetProductOrdersResponse> __Marshaller_GetProductOrdersResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetProductOrdersResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for GetProductReleases, the read call of the release group whose
    /// insert, update and delete marshallers follow.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetProductReleasesRequest> __Marshaller_GetProductReleasesRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetProductReleasesRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for GetProductReleases.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetProductReleasesResponse> __Marshaller_GetProductReleasesResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetProductReleasesResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for InsertProductRelease. Like every marshaller above the descriptor
    /// block, it must remain declared before the descriptor that uses it.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.InsertProductReleaseRequest> __Marshaller_InsertProductReleaseRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.InsertProductReleaseRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for InsertProductRelease.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.InsertProductReleaseResponse> __Marshaller_InsertProductReleaseResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.InsertProductReleaseResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for UpdateProductRelease.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.UpdateProductReleaseRequest> __Marshaller_UpdateProductReleaseRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.UpdateProductReleaseRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for UpdateProductRelease. An empty reply parses to a default-valued
    /// message rather than null.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.UpdateProductReleaseResponse> __Marshaller_UpdateProductReleaseResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.UpdateProductReleaseResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for DeleteProductRelease.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.DeleteProductReleaseRequest> __Marshaller_DeleteProductReleaseRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.DeleteProductReleaseRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for DeleteProductRelease.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.DeleteProductReleaseResponse> __Marshaller_DeleteProductReleaseResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.DeleteProductReleaseResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for GetProductReleaseAssemblies. It is separate from
    /// GetAssembliesRequest, so each call keeps its own request shape.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetProductReleaseAssembliesRequest> __Marshaller_GetProductReleaseAssembliesRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetProductReleaseAssembliesRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for GetProductReleaseAssemblies.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetProductReleaseAssembliesResponse> __Marshaller_GetProductReleaseAssembliesResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetProductReleaseAssembliesResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for InsertProductReleaseAssembly.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.InsertProductReleaseAssemblyRequest> __Marshaller_InsertProductReleaseAssemblyRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.InsertProductReleaseAssemblyRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for InsertProductReleaseAssembly.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.InsertProductReleaseAssemblyResponse> __Marshaller_InsertProductReleaseAssemblyResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.InsertProductReleaseAssemblyResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for UpdateProductReleaseAssembly. Malformed bytes fail the call
    /// inside ParseFrom before any handler sees them.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.UpdateProductReleaseAssemblyRequest> __Marshaller_UpdateProductReleaseAssemblyRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.UpdateProductReleaseAssemblyRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for UpdateProductReleaseAssembly.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.UpdateProductReleaseAssemblyResponse> __Marshaller_UpdateProductReleaseAssemblyResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.UpdateProductReleaseAssemblyResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for DeleteProductReleaseAssembly.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.DeleteProductReleaseAssemblyRequest> __Marshaller_DeleteProductReleaseAssemblyRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.DeleteProductReleaseAssemblyRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for DeleteProductReleaseAssembly.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.DeleteProductReleaseAssemblyResponse> __Marshaller_DeleteProductReleaseAssemblyResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.DeleteProductReleaseAssemblyResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for GetProductReleaseLicenseTemplates. This message type is distinct
    /// from GetLicenseTemplatesRequest.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetProductReleaseLicenseTemplatesRequest> __Marshaller_GetProductReleaseLicenseTemplatesRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetProductReleaseLicenseTemplatesRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for GetProductReleaseLicenseTemplates.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetProductReleaseLicenseTemplatesResponse> __Marshaller_GetProductReleaseLicenseTemplatesResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetProductReleaseLicenseTemplatesResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for InsertProduct. Its declaration comes after the release
    /// marshallers, but only its position relative to __Method_InsertProduct matters for
    /// initialization.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.InsertProductRequest> __Marshaller_InsertProductRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.InsertProductRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for InsertProduct.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.InsertProductResponse> __Marshaller_InsertProductResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.InsertProductResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for UpdateProduct.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.UpdateProductRequest> __Marshaller_UpdateProductRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.UpdateProductRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for UpdateProduct.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.UpdateProductResponse> __Marshaller_UpdateProductResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.UpdateProductResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for DeleteProduct.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.DeleteProductRequest> __Marshaller_DeleteProductRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.DeleteProductRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for DeleteProduct.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.DeleteProductResponse> __Marshaller_DeleteProductResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.DeleteProductResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for GetOrders. It is not shared with GetCustomerOrders or
    /// GetProductOrders, which declare their own request types.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetOrdersRequest> __Marshaller_GetOrdersRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetOrdersRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for GetOrders.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetOrdersResponse> __Marshaller_GetOrdersResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetOrdersResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for GetOrderLicenses.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetOrderLicensesRequest> __Marshaller_GetOrderLicensesRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetOrderLicensesRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for GetOrderLicenses.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetOrderLicensesResponse> __Marshaller_GetOrderLicensesResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetOrderLicensesResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for GetOrderProducts.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetOrderProductsRequest> __Marshaller_GetOrderProductsRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetOrderProductsRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for GetOrderProducts.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetOrderProductsResponse> __Marshaller_GetOrderProductsResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetOrderProductsResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for InsertOrder. Unknown field numbers in the payload are skipped
    /// rather than rejected.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.InsertOrderRequest> __Marshaller_InsertOrderRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.InsertOrderRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for InsertOrder.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.InsertOrderResponse> __Marshaller_InsertOrderResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.InsertOrderResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for UpdateOrder.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.UpdateOrderRequest> __Marshaller_UpdateOrderRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.UpdateOrderRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for UpdateOrder.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.UpdateOrderResponse> __Marshaller_UpdateOrderResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.UpdateOrderResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for DeleteOrder.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.DeleteOrderRequest> __Marshaller_DeleteOrderRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.DeleteOrderRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for DeleteOrder.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.DeleteOrderResponse> __Marshaller_DeleteOrderResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.DeleteOrderResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for InsertProductOrder. It is separate from InsertOrderRequest, so
    /// the two insert calls parse different message types.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.InsertProductOrderRequest> __Marshaller_InsertProductOrderRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.InsertProductOrderRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for InsertProductOrder.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.InsertProductOrderResponse> __Marshaller_InsertProductOrderResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.InsertProductOrderResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for UpdateProductOrder.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.UpdateProductOrderRequest> __Marshaller_UpdateProductOrderRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.UpdateProductOrderRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for UpdateProductOrder.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.UpdateProductOrderResponse> __Marshaller_UpdateProductOrderResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.UpdateProductOrderResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for DeleteProductOrder.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.DeleteProductOrderRequest> __Marshaller_DeleteProductOrderRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.DeleteProductOrderRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for DeleteProductOrder.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.DeleteProductOrderResponse> __Marshaller_DeleteProductOrderResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.DeleteProductOrderResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for GetResources, the first of four resource calls that follow the
    /// same get, insert, update and delete pattern.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetResourcesRequest> __Marshaller_GetResourcesRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetResourcesRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for GetResources.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetResourcesResponse> __Marshaller_GetResourcesResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetResourcesResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for InsertResource.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.InsertResourceRequest> __Marshaller_InsertResourceRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.InsertResourceRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for InsertResource.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.InsertResourceResponse> __Marshaller_InsertResourceResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.InsertResourceResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for UpdateResource.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.UpdateResourceRequest> __Marshaller_UpdateResourceRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.UpdateResourceRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for UpdateResource.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.UpdateResourceResponse> __Marshaller_UpdateResourceResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.UpdateResourceResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for DeleteResource.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.DeleteResourceRequest> __Marshaller_DeleteResourceRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.DeleteResourceRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for DeleteResource.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.DeleteResourceResponse> __Marshaller_DeleteResourceResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.DeleteResourceResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for GetLog. The log group declares only get, delete and a levels
    /// query, so three request types cover it.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetLogRequest> __Marshaller_GetLogRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetLogRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for GetLog. A reply with no entries parses to an empty repeated
    /// collection, not null.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetLogResponse> __Marshaller_GetLogResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetLogResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for DeleteLog.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.DeleteLogRequest> __Marshaller_DeleteLogRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.DeleteLogRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for DeleteLog.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.DeleteLogResponse> __Marshaller_DeleteLogResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.DeleteLogResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for GetLogLevels. An empty payload is a valid request and parses to a
    /// message with every field at its default.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetLogLevelsRequest> __Marshaller_GetLogLevelsRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetLogLevelsRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for GetLogLevels.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetLogLevelsResponse> __Marshaller_GetLogLevelsResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetLogLevelsResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for GetServerInfo, the only call in its group.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetServerInfoRequest> __Marshaller_GetServerInfoRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetServerInfoRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for GetServerInfo.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetServerInfoResponse> __Marshaller_GetServerInfoResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetServerInfoResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for GetApiKeys.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetApiKeysRequest> __Marshaller_GetApiKeysRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetApiKeysRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for GetApiKeys.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetApiKeysResponse> __Marshaller_GetApiKeysResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetApiKeysResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for InsertApiKey.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.InsertApiKeyRequest> __Marshaller_InsertApiKeyRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.InsertApiKeyRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for InsertApiKey.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.InsertApiKeyResponse> __Marshaller_InsertApiKeyResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.InsertApiKeyResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for UpdateApiKey.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.UpdateApiKeyRequest> __Marshaller_UpdateApiKeyRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.UpdateApiKeyRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for UpdateApiKey.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.UpdateApiKeyResponse> __Marshaller_UpdateApiKeyResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.UpdateApiKeyResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for DeleteApiKey.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.DeleteApiKeyRequest> __Marshaller_DeleteApiKeyRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.DeleteApiKeyRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for DeleteApiKey.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.DeleteApiKeyResponse> __Marshaller_DeleteApiKeyResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.DeleteApiKeyResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for GetUsers.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetUsersRequest> __Marshaller_GetUsersRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetUsersRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for GetUsers.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetUsersResponse> __Marshaller_GetUsersResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetUsersResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for InsertUser.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.InsertUserRequest> __Marshaller_InsertUserRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.InsertUserRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for InsertUser.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.InsertUserResponse> __Marshaller_InsertUserResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.InsertUserResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for UpdateUser.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.UpdateUserRequest> __Marshaller_UpdateUserRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.UpdateUserRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for UpdateUser.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.UpdateUserResponse> __Marshaller_UpdateUserResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.UpdateUserResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for DeleteUser.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.DeleteUserRequest> __Marshaller_DeleteUserRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.DeleteUserRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for DeleteUser.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.DeleteUserResponse> __Marshaller_DeleteUserResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.DeleteUserResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for GetRoles. The role group has no insert or delete of roles; it
    /// lists roles and changes users' membership through the calls below.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetRolesRequest> __Marshaller_GetRolesRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetRolesRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for GetRoles.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetRolesResponse> __Marshaller_GetRolesResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetRolesResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for GetUserRoles.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetUserRolesRequest> __Marshaller_GetUserRolesRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetUserRolesRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for GetUserRoles.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetUserRolesResponse> __Marshaller_GetUserRolesResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetUserRolesResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for AddUserToRole. It is one of two request types here not named with
    /// a Get, Insert, Update or Delete prefix.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.AddUserToRoleRequest> __Marshaller_AddUserToRoleRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.AddUserToRoleRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for AddUserToRole.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.AddUserToRoleResponse> __Marshaller_AddUserToRoleResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.AddUserToRoleResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for RemoveUserFromRole.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.RemoveUserFromRoleRequest> __Marshaller_RemoveUserFromRoleRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.RemoveUserFromRoleRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for RemoveUserFromRole.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.RemoveUserFromRoleResponse> __Marshaller_RemoveUserFromRoleResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.RemoveUserFromRoleResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for GetAssemblies. It is separate from
    /// GetProductReleaseAssembliesRequest.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetAssembliesRequest> __Marshaller_GetAssembliesRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetAssembliesRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for GetAssemblies.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetAssembliesResponse> __Marshaller_GetAssembliesResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetAssembliesResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for InsertAssembly.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.InsertAssemblyRequest> __Marshaller_InsertAssemblyRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.InsertAssemblyRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for InsertAssembly.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.InsertAssemblyResponse> __Marshaller_InsertAssemblyResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.InsertAssemblyResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for UpdateAssembly.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.UpdateAssemblyRequest> __Marshaller_UpdateAssemblyRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.UpdateAssemblyRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for UpdateAssembly.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.UpdateAssemblyResponse> __Marshaller_UpdateAssemblyResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.UpdateAssemblyResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for DeleteAssembly.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.DeleteAssemblyRequest> __Marshaller_DeleteAssemblyRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.DeleteAssemblyRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for DeleteAssembly.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.DeleteAssemblyResponse> __Marshaller_DeleteAssemblyResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.DeleteAssemblyResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for GetLicenses. It is distinct from the customer, order and template
    /// license queries, each of which has its own request type.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetLicensesRequest> __Marshaller_GetLicensesRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetLicensesRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for GetLicenses.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetLicensesResponse> __Marshaller_GetLicensesResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetLicensesResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for InsertLicense.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.InsertLicenseRequest> __Marshaller_InsertLicenseRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.InsertLicenseRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for InsertLicense.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.InsertLicenseResponse> __Marshaller_InsertLicenseResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.InsertLicenseResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for UpdateLicense.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.UpdateLicenseRequest> __Marshaller_UpdateLicenseRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.UpdateLicenseRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for UpdateLicense.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.UpdateLicenseResponse> __Marshaller_UpdateLicenseResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.UpdateLicenseResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for DeleteLicense.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.DeleteLicenseRequest> __Marshaller_DeleteLicenseRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.DeleteLicenseRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for DeleteLicense.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.DeleteLicenseResponse> __Marshaller_DeleteLicenseResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.DeleteLicenseResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for GetLicenseTokens. The token group declares get, insert and
    /// delete, so three request types serve it.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetLicenseTokensRequest> __Marshaller_GetLicenseTokensRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetLicenseTokensRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for GetLicenseTokens.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetLicenseTokensResponse> __Marshaller_GetLicenseTokensResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetLicenseTokensResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for InsertLicenseToken.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.InsertLicenseTokenRequest> __Marshaller_InsertLicenseTokenRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.InsertLicenseTokenRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for InsertLicenseToken.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.InsertLicenseTokenResponse> __Marshaller_InsertLicenseTokenResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.InsertLicenseTokenResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for DeleteLicenseToken.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.DeleteLicenseTokenRequest> __Marshaller_DeleteLicenseTokenRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.DeleteLicenseTokenRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for DeleteLicenseToken.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.DeleteLicenseTokenResponse> __Marshaller_DeleteLicenseTokenResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.DeleteLicenseTokenResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for GetLicenseTraces. Traces declare only get and delete.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetLicenseTracesRequest> __Marshaller_GetLicenseTracesRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetLicenseTracesRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for GetLicenseTraces.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.GetLicenseTracesResponse> __Marshaller_GetLicenseTracesResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.GetLicenseTracesResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The request marshaller for DeleteLicenseTrace, the last request type declared. Its
    /// descriptor at the end of the file still comes after it, so the initialization order holds.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.DeleteLicenseTraceRequest> __Marshaller_DeleteLicenseTraceRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.DeleteLicenseTraceRequest.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));
    /// <summary>
    /// The reply marshaller for DeleteLicenseTrace, the last marshaller. Every descriptor below can
    /// now read an assigned field.
    /// </summary>
    static readonly grpc::Marshaller<global::Torsavex.Licensing.DeleteLicenseTraceResponse> __Marshaller_DeleteLicenseTraceResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => global::Torsavex.Licensing.DeleteLicenseTraceResponse.Parser.ParseFrom(context.PayloadAsReadOnlySequence()));

    /// <summary>
    /// The first descriptor. Method joins the service name and the call name into the full name
    /// /License.Management/GetLicenseTemplates. The call name string, not the C# field name, must
    /// match the peer, so renaming the field is harmless but editing the string is not.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.GetLicenseTemplatesRequest, global::Torsavex.Licensing.GetLicenseTemplatesResponse> __Method_GetLicenseTemplates = new grpc::Method<global::Torsavex.Licensing.GetLicenseTemplatesRequest, global::Torsavex.Licensing.GetLicenseTemplatesResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetLicenseTemplates",
        __Marshaller_GetLicenseTemplatesRequest,
        __Marshaller_GetLicenseTemplatesResponse);

    /// <summary>
    /// The full name is /License.Management/GetLicenseTemplateLicenses. MethodType.Unary means
    /// exactly one request message goes out and one response comes back, so a peer that declares
    /// this call as streaming cannot talk to it.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.GetLicenseTemplateLicensesRequest, global::Torsavex.Licensing.GetLicenseTemplateLicensesResponse> __Method_GetLicenseTemplateLicenses = new grpc::Method<global::Torsavex.Licensing.GetLicenseTemplateLicensesRequest, global::Torsavex.Licensing.GetLicenseTemplateLicensesResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetLicenseTemplateLicenses",
        __Marshaller_GetLicenseTemplateLicensesRequest,
        __Marshaller_GetLicenseTemplateLicensesResponse);

    /// <summary>
    /// The full name is /License.Management/InsertLicenseTemplate. The marshallers are passed
    /// request first, then response, matching the two type arguments of Method.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.InsertLicenseTemplateRequest, global::Torsavex.Licensing.InsertLicenseTemplateResponse> __Method_InsertLicenseTemplate = new grpc::Method<global::Torsavex.Licensing.InsertLicenseTemplateRequest, global::Torsavex.Licensing.InsertLicenseTemplateResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "InsertLicenseTemplate",
        __Marshaller_InsertLicenseTemplateRequest,
        __Marshaller_InsertLicenseTemplateResponse);

    /// <summary>
    /// The full name is /License.Management/UpdateLicenseTemplate. The Method constructor checks
    /// its arguments for null, so a marshaller not yet assigned would make class initialization
    /// throw.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.UpdateLicenseTemplateRequest, global::Torsavex.Licensing.UpdateLicenseTemplateResponse> __Method_UpdateLicenseTemplate = new grpc::Method<global::Torsavex.Licensing.UpdateLicenseTemplateRequest, global::Torsavex.Licensing.UpdateLicenseTemplateResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "UpdateLicenseTemplate",
        __Marshaller_UpdateLicenseTemplateRequest,
        __Marshaller_UpdateLicenseTemplateResponse);

    /// <summary>
    /// The full name is /License.Management/DeleteLicenseTemplate. This ends the license template
    /// group of five calls.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.DeleteLicenseTemplateRequest, global::Torsavex.Licensing.DeleteLicenseTemplateResponse> __Method_DeleteLicenseTemplate = new grpc::Method<global::Torsavex.Licensing.DeleteLicenseTemplateRequest, global::Torsavex.Licensing.DeleteLicenseTemplateResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "DeleteLicenseTemplate",
        __Marshaller_DeleteLicenseTemplateRequest,
        __Marshaller_DeleteLicenseTemplateResponse);

    /// <summary>
    /// The full name is /License.Management/GetCustomers. It is the first of seven calls that take
    /// customer messages by their plain names, before the separate contact and ByCode groups.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.GetCustomersRequest, global::Torsavex.Licensing.GetCustomersResponse> __Method_GetCustomers = new grpc::Method<global::Torsavex.Licensing.GetCustomersRequest, global::Torsavex.Licensing.GetCustomersResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetCustomers",
        __Marshaller_GetCustomersRequest,
        __Marshaller_GetCustomersResponse);

    /// <summary>
    /// The full name is /License.Management/GetCustomerContacts. It uses its own message types,
    /// which are separate from those of GetContacts further down.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.GetCustomerContactsRequest, global::Torsavex.Licensing.GetCustomerContactsResponse> __Method_GetCustomerContacts = new grpc::Method<global::Torsavex.Licensing.GetCustomerContactsRequest, global::Torsavex.Licensing.GetCustomerContactsResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetCustomerContacts",
        __Marshaller_GetCustomerContactsRequest,
        __Marshaller_GetCustomerContactsResponse);

    /// <summary>
    /// The full name is /License.Management/GetCustomerOrders. Its name and types differ from
    /// GetCustomerOrdersByCode, so the two are separate calls on the wire.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.GetCustomerOrdersRequest, global::Torsavex.Licensing.GetCustomerOrdersResponse> __Method_GetCustomerOrders = new grpc::Method<global::Torsavex.Licensing.GetCustomerOrdersRequest, global::Torsavex.Licensing.GetCustomerOrdersResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetCustomerOrders",
        __Marshaller_GetCustomerOrdersRequest,
        __Marshaller_GetCustomerOrdersResponse);

    /// <summary>
    /// The full name is /License.Management/GetCustomerLicenses. The peer looks it up by this exact
    /// string, and a mismatch in letter case makes it a different, unknown call.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.GetCustomerLicensesRequest, global::Torsavex.Licensing.GetCustomerLicensesResponse> __Method_GetCustomerLicenses = new grpc::Method<global::Torsavex.Licensing.GetCustomerLicensesRequest, global::Torsavex.Licensing.GetCustomerLicensesResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetCustomerLicenses",
        __Marshaller_GetCustomerLicensesRequest,
        __Marshaller_GetCustomerLicensesResponse);

    /// <summary>
    /// The full name is /License.Management/InsertCustomer.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.InsertCustomerRequest, global::Torsavex.Licensing.InsertCustomerResponse> __Method_InsertCustomer = new grpc::Method<global::Torsavex.Licensing.InsertCustomerRequest, global::Torsavex.Licensing.InsertCustomerResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "InsertCustomer",
        __Marshaller_InsertCustomerRequest,
        __Marshaller_InsertCustomerResponse);

    /// <summary>
    /// The full name is /License.Management/UpdateCustomer. It is distinct from
    /// UpdateCustomerByCode and uses different request and response types.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.UpdateCustomerRequest, global::Torsavex.Licensing.UpdateCustomerResponse> __Method_UpdateCustomer = new grpc::Method<global::Torsavex.Licensing.UpdateCustomerRequest, global::Torsavex.Licensing.UpdateCustomerResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "UpdateCustomer",
        __Marshaller_UpdateCustomerRequest,
        __Marshaller_UpdateCustomerResponse);

    /// <summary>
    /// The full name is /License.Management/DeleteCustomer.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.DeleteCustomerRequest, global::Torsavex.Licensing.DeleteCustomerResponse> __Method_DeleteCustomer = new grpc::Method<global::Torsavex.Licensing.DeleteCustomerRequest, global::Torsavex.Licensing.DeleteCustomerResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "DeleteCustomer",
        __Marshaller_DeleteCustomerRequest,
        __Marshaller_DeleteCustomerResponse);

    /// <summary>
    /// The full name is /License.Management/GetContacts. It starts the contact group, which keeps
    /// the same read, insert, update and delete shape as the customer group.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.GetContactsRequest, global::Torsavex.Licensing.GetContactsResponse> __Method_GetContacts = new grpc::Method<global::Torsavex.Licensing.GetContactsRequest, global::Torsavex.Licensing.GetContactsResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetContacts",
        __Marshaller_GetContactsRequest,
        __Marshaller_GetContactsResponse);

    /// <summary>
    /// The full name is /License.Management/InsertContact.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.InsertContactRequest, global::Torsavex.Licensing.InsertContactResponse> __Method_InsertContact = new grpc::Method<global::Torsavex.Licensing.InsertContactRequest, global::Torsavex.Licensing.InsertContactResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "InsertContact",
        __Marshaller_InsertContactRequest,
        __Marshaller_InsertContactResponse);

    /// <summary>
    /// The full name is /License.Management/UpdateContact.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.UpdateContactRequest, global::Torsavex.Licensing.UpdateContactResponse> __Method_UpdateContact = new grpc::Method<global::Torsavex.Licensing.UpdateContactRequest, global::Torsavex.Licensing.UpdateContactResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "UpdateContact",
        __Marshaller_UpdateContactRequest,
        __Marshaller_UpdateContactResponse);

    /// <summary>
    /// The full name is /License.Management/DeleteContact.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.DeleteContactRequest, global::Torsavex.Licensing.DeleteContactResponse> __Method_DeleteContact = new grpc::Method<global::Torsavex.Licensing.DeleteContactRequest, global::Torsavex.Licensing.DeleteContactResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "DeleteContact",
        __Marshaller_DeleteContactRequest,
        __Marshaller_DeleteContactResponse);

    /// <summary>
    /// The full name is /License.Management/GetCustomerByCode. It starts the five ByCode calls,
    /// each with its own pair of messages.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.GetCustomerByCodeRequest, global::Torsavex.Licensing.GetCustomerByCodeResponse> __Method_GetCustomerByCode = new grpc::Method<global::Torsavex.Licensing.GetCustomerByCodeRequest, global::Torsavex.Licensing.GetCustomerByCodeResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetCustomerByCode",
        __Marshaller_GetCustomerByCodeRequest,
        __Marshaller_GetCustomerByCodeResponse);

    /// <summary>
    /// The full name is /License.Management/UpdateCustomerByCode.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.UpdateCustomerByCodeRequest, global::Torsavex.Licensing.UpdateCustomerByCodeResponse> __Method_UpdateCustomerByCode = new grpc::Method<global::Torsavex.Licensing.UpdateCustomerByCodeRequest, global::Torsavex.Licensing.UpdateCustomerByCodeResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "UpdateCustomerByCode",
        __Marshaller_UpdateCustomerByCodeRequest,
        __Marshaller_UpdateCustomerByCodeResponse);

    /// <summary>
    /// The full name is /License.Management/GetCustomerProductsByCode. It is the only call in this
    /// service whose name carries both Customer and Products.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.GetCustomerProductsByCodeRequest, global::Torsavex.Licensing.GetCustomerProductsByCodeResponse> __Method_GetCustomerProductsByCode = new grpc::Method<global::Torsavex.Licensing.GetCustomerProductsByCodeRequest, global::Torsavex.Licensing.GetCustomerProductsByCodeResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetCustomerProductsByCode",
        __Marshaller_GetCustomerProductsByCodeRequest,
        __Marshaller_GetCustomerProductsByCodeResponse);

    /// <summary>
    /// The full name is /License.Management/GetCustomerLicensesByCode.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.GetCustomerLicensesByCodeRequest, global::Torsavex.Licensing.GetCustomerLicensesByCodeResponse> __Method_GetCustomerLicensesByCode = new grpc::Method<global::Torsavex.Licensing.GetCustomerLicensesByCodeRequest, global::Torsavex.Licensing.GetCustomerLicensesByCodeResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetCustomerLicensesByCode",
        __Marshaller_GetCustomerLicensesByCodeRequest,
        __Marshaller_GetCustomerLicensesByCodeResponse);

    /// <summary>
    /// The full name is /License.Management/GetCustomerOrdersByCode, the last ByCode call.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.GetCustomerOrdersByCodeRequest, global::Torsavex.Licensing.GetCustomerOrdersByCodeResponse> __Method_GetCustomerOrdersByCode = new grpc::Method<global::Torsavex.Licensing.GetCustomerOrdersByCodeRequest, global::Torsavex.Licensing.GetCustomerOrdersByCodeResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetCustomerOrdersByCode",
        __Marshaller_GetCustomerOrdersByCodeRequest,
        __Marshaller_GetCustomerOrdersByCodeResponse);

    /// <summary>
    /// The full name is /License.Management/GetProducts. The product calls are split: reads and
    /// release calls come first, and InsertProduct, UpdateProduct and DeleteProduct follow the
    /// release groups.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.GetProductsRequest, global::Torsavex.Licensing.GetProductsResponse> __Method_GetProducts = new grpc::Method<global::Torsavex.Licensing.GetProductsRequest, global::Torsavex.Licensing.GetProductsResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetProducts",
        __Marshaller_GetProductsRequest,
        __Marshaller_GetProductsResponse);

    /// <summary>
    /// The full name is /License.Management/GetProductOrders.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.GetProductOrdersRequest, global::Torsavex.Licensing.GetProductOrdersResponse> __Method_GetProductOrders = new grpc::Method<global::Torsavex.Licensing.GetProductOrdersRequest, global::Torsavex.Licensing.GetProductOrdersResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetProductOrders",
        __Marshaller_GetProductOrdersRequest,
        __Marshaller_GetProductOrdersResponse);

    /// <summary>
    /// The full name is /License.Management/GetProductReleases.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.GetProductReleasesRequest, global::Torsavex.Licensing.GetProductReleasesResponse> __Method_GetProductReleases = new grpc::Method<global::Torsavex.Licensing.GetProductReleasesRequest, global::Torsavex.Licensing.GetProductReleasesResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetProductReleases",
        __Marshaller_GetProductReleasesRequest,
        __Marshaller_GetProductReleasesResponse);

    /// <summary>
    /// The full name is /License.Management/InsertProductRelease.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.InsertProductReleaseRequest, global::Torsavex.Licensing.InsertProductReleaseResponse> __Method_InsertProductRelease = new grpc::Method<global::Torsavex.Licensing.InsertProductReleaseRequest, global::Torsavex.Licensing.InsertProductReleaseResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "InsertProductRelease",
        __Marshaller_InsertProductReleaseRequest,
        __Marshaller_InsertProductReleaseResponse);

    /// <summary>
    /// The full name is /License.Management/UpdateProductRelease.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.UpdateProductReleaseRequest, global::Torsavex.Licensing.UpdateProductReleaseResponse> __Method_UpdateProductRelease = new grpc::Method<global::Torsavex.Licensing.UpdateProductReleaseRequest, global::Torsavex.Licensing.UpdateProductReleaseResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "UpdateProductRelease",
        __Marshaller_UpdateProductReleaseRequest,
        __Marshaller_UpdateProductReleaseResponse);

    /// <summary>
    /// The full name is /License.Management/DeleteProductRelease.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.DeleteProductReleaseRequest, global::Torsavex.Licensing.DeleteProductReleaseResponse> __Method_DeleteProductRelease = new grpc::Method<global::Torsavex.Licensing.DeleteProductReleaseRequest, global::Torsavex.Licensing.DeleteProductReleaseResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "DeleteProductRelease",
        __Marshaller_DeleteProductReleaseRequest,
        __Marshaller_DeleteProductReleaseResponse);

    /// <summary>
    /// The full name is /License.Management/GetProductReleaseAssemblies. It is a separate call from
    /// GetAssemblies, with separate message types.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.GetProductReleaseAssembliesRequest, global::Torsavex.Licensing.GetProductReleaseAssembliesResponse> __Method_GetProductReleaseAssemblies = new grpc::Method<global::Torsavex.Licensing.GetProductReleaseAssembliesRequest, global::Torsavex.Licensing.GetProductReleaseAssembliesResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetProductReleaseAssemblies",
        __Marshaller_GetProductReleaseAssembliesRequest,
        __Marshaller_GetProductReleaseAssembliesResponse);

    /// <summary>
    /// The full name is /License.Management/InsertProductReleaseAssembly.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.InsertProductReleaseAssemblyRequest, global::Torsavex.Licensing.InsertProductReleaseAssemblyResponse> __Method_InsertProductReleaseAssembly = new grpc::Method<global::Torsavex.Licensing.InsertProductReleaseAssemblyRequest, global::Torsavex.Licensing.InsertProductReleaseAssemblyResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "InsertProductReleaseAssembly",
        __Marshaller_InsertProductReleaseAssemblyRequest,
        __Marshaller_InsertProductReleaseAssemblyResponse);

    /// <summary>
    /// The full name is /License.Management/UpdateProductReleaseAssembly.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.UpdateProductReleaseAssemblyRequest, global::Torsavex.Licensing.UpdateProductReleaseAssemblyResponse> __Method_UpdateProductReleaseAssembly = new grpc::Method<global::Torsavex.Licensing.UpdateProductReleaseAssemblyRequest, global::Torsavex.Licensing.UpdateProductReleaseAssemblyResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "UpdateProductReleaseAssembly",
        __Marshaller_UpdateProductReleaseAssemblyRequest,
        __Marshaller_UpdateProductReleaseAssemblyResponse);

    /// <summary>
    /// The full name is /License.Management/DeleteProductReleaseAssembly.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.DeleteProductReleaseAssemblyRequest, global::Torsavex.Licensing.DeleteProductReleaseAssemblyResponse> __Method_DeleteProductReleaseAssembly = new grpc::Method<global::Torsavex.Licensing.DeleteProductReleaseAssemblyRequest, global::Torsavex.Licensing.DeleteProductReleaseAssemblyResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "DeleteProductReleaseAssembly",
        __Marshaller_DeleteProductReleaseAssemblyRequest,
        __Marshaller_DeleteProductReleaseAssemblyResponse);

    /// <summary>
    /// The full name is /License.Management/GetProductReleaseLicenseTemplates. It has no insert,
    /// update or delete companion in this service.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.GetProductReleaseLicenseTemplatesRequest, global::Torsavex.Licensing.GetProductReleaseLicenseTemplatesResponse> __Method_GetProductReleaseLicenseTemplates = new grpc::Method<global::Torsavex.Licensing.GetProductReleaseLicenseTemplatesRequest, global::Torsavex.Licensing.GetProductReleaseLicenseTemplatesResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetProductReleaseLicenseTemplates",
        __Marshaller_GetProductReleaseLicenseTemplatesRequest,
        __Marshaller_GetProductReleaseLicenseTemplatesResponse);

    /// <summary>
    /// The full name is /License.Management/InsertProduct. The declaration order of descriptors
    /// does not affect the wire, because each one is found by its name string.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.InsertProductRequest, global::Torsavex.Licensing.InsertProductResponse> __Method_InsertProduct = new grpc::Method<global::Torsavex.Licensing.InsertProductRequest, global::Torsavex.Licensing.InsertProductResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "InsertProduct",
        __Marshaller_InsertProductRequest,
        __Marshaller_InsertProductResponse);

    /// <summary>
    /// The full name is /License.Management/UpdateProduct.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.UpdateProductRequest, global::Torsavex.Licensing.UpdateProductResponse> __Method_UpdateProduct = new grpc::Method<global::Torsavex.Licensing.UpdateProductRequest, global::Torsavex.Licensing.UpdateProductResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "UpdateProduct",
        __Marshaller_UpdateProductRequest,
        __Marshaller_UpdateProductResponse);

    /// <summary>
    /// The full name is /License.Management/DeleteProduct.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.DeleteProductRequest, global::Torsavex.Licensing.DeleteProductResponse> __Method_DeleteProduct = new grpc::Method<global::Torsavex.Licensing.DeleteProductRequest, global::Torsavex.Licensing.DeleteProductResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "DeleteProduct",
        __Marshaller_DeleteProductRequest,
        __Marshaller_DeleteProductResponse);

    /// <summary>
    /// The full name is /License.Management/GetOrders. It starts the order group, which the product
    /// order calls follow.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.GetOrdersRequest, global::Torsavex.Licensing.GetOrdersResponse> __Method_GetOrders = new grpc::Method<global::Torsavex.Licensing.GetOrdersRequest, global::Torsavex.Licensing.GetOrdersResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetOrders",
        __Marshaller_GetOrdersRequest,
        __Marshaller_GetOrdersResponse);

    /// <summary>
    /// The full name is /License.Management/GetOrderLicenses.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.GetOrderLicensesRequest, global::Torsavex.Licensing.GetOrderLicensesResponse> __Method_GetOrderLicenses = new grpc::Method<global::Torsavex.Licensing.GetOrderLicensesRequest, global::Torsavex.Licensing.GetOrderLicensesResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetOrderLicenses",
        __Marshaller_GetOrderLicensesRequest,
        __Marshaller_GetOrderLicensesResponse);

    /// <summary>
    /// The full name is /License.Management/GetOrderProducts.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.GetOrderProductsRequest, global::Torsavex.Licensing.GetOrderProductsResponse> __Method_GetOrderProducts = new grpc::Method<global::Torsavex.Licensing.GetOrderProductsRequest, global::Torsavex.Licensing.GetOrderProductsResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetOrderProducts",
        __Marshaller_GetOrderProductsRequest,
        __Marshaller_GetOrderProductsResponse);

    /// <summary>
    /// The full name is /License.Management/InsertOrder.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.InsertOrderRequest, global::Torsavex.Licensing.InsertOrderResponse> __Method_InsertOrder = new grpc::Method<global::Torsavex.Licensing.InsertOrderRequest, global::Torsavex.Licensing.InsertOrderResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "InsertOrder",
        __Marshaller_InsertOrderRequest,
        __Marshaller_InsertOrderResponse);

    /// <summary>
    /// The full name is /License.Management/UpdateOrder.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.UpdateOrderRequest, global::Torsavex.Licensing.UpdateOrderResponse> __Method_UpdateOrder = new grpc::Method<global::Torsavex.Licensing.UpdateOrderRequest, global::Torsavex.Licensing.UpdateOrderResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "UpdateOrder",
        __Marshaller_UpdateOrderRequest,
        __Marshaller_UpdateOrderResponse);

    /// <summary>
    /// The full name is /License.Management/DeleteOrder.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.DeleteOrderRequest, global::Torsavex.Licensing.DeleteOrderResponse> __Method_DeleteOrder = new grpc::Method<global::Torsavex.Licensing.DeleteOrderRequest, global::Torsavex.Licensing.DeleteOrderResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "DeleteOrder",
        __Marshaller_DeleteOrderRequest,
        __Marshaller_DeleteOrderResponse);

    /// <summary>
    /// The full name is /License.Management/InsertProductOrder. It is separate from InsertOrder:
    /// its request and response types differ, and so does its path.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.InsertProductOrderRequest, global::Torsavex.Licensing.InsertProductOrderResponse> __Method_InsertProductOrder = new grpc::Method<global::Torsavex.Licensing.InsertProductOrderRequest, global::Torsavex.Licensing.InsertProductOrderResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "InsertProductOrder",
        __Marshaller_InsertProductOrderRequest,
        __Marshaller_InsertProductOrderResponse);

    /// <summary>
    /// The full name is /License.Management/UpdateProductOrder.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.UpdateProductOrderRequest, global::Torsavex.Licensing.UpdateProductOrderResponse> __Method_UpdateProductOrder = new grpc::Method<global::Torsavex.Licensing.UpdateProductOrderRequest, global::Torsavex.Licensing.UpdateProductOrderResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "UpdateProductOrder",
        __Marshaller_UpdateProductOrderRequest,
        __Marshaller_UpdateProductOrderResponse);

    /// <summary>
    /// The full name is /License.Management/DeleteProductOrder.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.DeleteProductOrderRequest, global::Torsavex.Licensing.DeleteProductOrderResponse> __Method_DeleteProductOrder = new grpc::Method<global::Torsavex.Licensing.DeleteProductOrderRequest, global::Torsavex.Licensing.DeleteProductOrderResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "DeleteProductOrder",
        __Marshaller_DeleteProductOrderRequest,
        __Marshaller_DeleteProductOrderResponse);

    /// <summary>
    /// The full name is /License.Management/GetResources.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.GetResourcesRequest, global::Torsavex.Licensing.GetResourcesResponse> __Method_GetResources = new grpc::Method<global::Torsavex.Licensing.GetResourcesRequest, global::Torsavex.Licensing.GetResourcesResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetResources",
        __Marshaller_GetResourcesRequest,
        __Marshaller_GetResourcesResponse);

    /// <summary>
    /// The full name is /License.Management/InsertResource.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.InsertResourceRequest, global::Torsavex.Licensing.InsertResourceResponse> __Method_InsertResource = new grpc::Method<global::Torsavex.Licensing.InsertResourceRequest, global::Torsavex.Licensing.InsertResourceResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "InsertResource",
        __Marshaller_InsertResourceRequest,
        __Marshaller_InsertResourceResponse);

    /// <summary>
    /// The full name is /License.Management/UpdateResource.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.UpdateResourceRequest, global::Torsavex.Licensing.UpdateResourceResponse> __Method_UpdateResource = new grpc::Method<global::Torsavex.Licensing.UpdateResourceRequest, global::Torsavex.Licensing.UpdateResourceResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "UpdateResource",
        __Marshaller_UpdateResourceRequest,
        __Marshaller_UpdateResourceResponse);

    /// <summary>
    /// The full name is /License.Management/DeleteResource.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.DeleteResourceRequest, global::Torsavex.Licensing.DeleteResourceResponse> __Method_DeleteResource = new grpc::Method<global::Torsavex.Licensing.DeleteResourceRequest, global::Torsavex.Licensing.DeleteResourceResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "DeleteResource",
        __Marshaller_DeleteResourceRequest,
        __Marshaller_DeleteResourceResponse);

    /// <summary>
    /// The full name is /License.Management/GetLog. The call name is singular, so a peer using
    /// GetLogs would not reach it.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.GetLogRequest, global::Torsavex.Licensing.GetLogResponse> __Method_GetLog = new grpc::Method<global::Torsavex.Licensing.GetLogRequest, global::Torsavex.Licensing.GetLogResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetLog",
        __Marshaller_GetLogRequest,
        __Marshaller_GetLogResponse);

    /// <summary>
    /// The full name is /License.Management/DeleteLog.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.DeleteLogRequest, global::Torsavex.Licensing.DeleteLogResponse> __Method_DeleteLog = new grpc::Method<global::Torsavex.Licensing.DeleteLogRequest, global::Torsavex.Licensing.DeleteLogResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "DeleteLog",
        __Marshaller_DeleteLogRequest,
        __Marshaller_DeleteLogResponse);

    /// <summary>
    /// The full name is /License.Management/GetLogLevels.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.GetLogLevelsRequest, global::Torsavex.Licensing.GetLogLevelsResponse> __Method_GetLogLevels = new grpc::Method<global::Torsavex.Licensing.GetLogLevelsRequest, global::Torsavex.Licensing.GetLogLevelsResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetLogLevels",
        __Marshaller_GetLogLevelsRequest,
        __Marshaller_GetLogLevelsResponse);

    /// <summary>
    /// The full name is /License.Management/GetServerInfo. Like every call here, it is unary even
    /// though it may need no input fields.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.GetServerInfoRequest, global::Torsavex.Licensing.GetServerInfoResponse> __Method_GetServerInfo = new grpc::Method<global::Torsavex.Licensing.GetServerInfoRequest, global::Torsavex.Licensing.GetServerInfoResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetServerInfo",
        __Marshaller_GetServerInfoRequest,
        __Marshaller_GetServerInfoResponse);

    /// <summary>
    /// The full name is /License.Management/GetApiKeys.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.GetApiKeysRequest, global::Torsavex.Licensing.GetApiKeysResponse> __Method_GetApiKeys = new grpc::Method<global::Torsavex.Licensing.GetApiKeysRequest, global::Torsavex.Licensing.GetApiKeysResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetApiKeys",
        __Marshaller_GetApiKeysRequest,
        __Marshaller_GetApiKeysResponse);

    /// <summary>
    /// The full name is /License.Management/InsertApiKey.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.InsertApiKeyRequest, global::Torsavex.Licensing.InsertApiKeyResponse> __Method_InsertApiKey = new grpc::Method<global::Torsavex.Licensing.InsertApiKeyRequest, global::Torsavex.Licensing.InsertApiKeyResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "InsertApiKey",
        __Marshaller_InsertApiKeyRequest,
        __Marshaller_InsertApiKeyResponse);

    /// <summary>
    /// The full name is /License.Management/UpdateApiKey.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.UpdateApiKeyRequest, global::Torsavex.Licensing.UpdateApiKeyResponse> __Method_UpdateApiKey = new grpc::Method<global::Torsavex.Licensing.UpdateApiKeyRequest, global::Torsavex.Licensing.UpdateApiKeyResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "UpdateApiKey",
        __Marshaller_UpdateApiKeyRequest,
        __Marshaller_UpdateApiKeyResponse);

    /// <summary>
    /// The full name is /License.Management/DeleteApiKey.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.DeleteApiKeyRequest, global::Torsavex.Licensing.DeleteApiKeyResponse> __Method_DeleteApiKey = new grpc::Method<global::Torsavex.Licensing.DeleteApiKeyRequest, global::Torsavex.Licensing.DeleteApiKeyResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "DeleteApiKey",
        __Marshaller_DeleteApiKeyRequest,
        __Marshaller_DeleteApiKeyResponse);

    /// <summary>
    /// The full name is /License.Management/GetUsers.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.GetUsersRequest, global::Torsavex.Licensing.GetUsersResponse> __Method_GetUsers = new grpc::Method<global::Torsavex.Licensing.GetUsersRequest, global::Torsavex.Licensing.GetUsersResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetUsers",
        __Marshaller_GetUsersRequest,
        __Marshaller_GetUsersResponse);

    /// <summary>
    /// The full name is /License.Management/InsertUser.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.InsertUserRequest, global::Torsavex.Licensing.InsertUserResponse> __Method_InsertUser = new grpc::Method<global::Torsavex.Licensing.InsertUserRequest, global::Torsavex.Licensing.InsertUserResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "InsertUser",
        __Marshaller_InsertUserRequest,
        __Marshaller_InsertUserResponse);

    /// <summary>
    /// The full name is /License.Management/UpdateUser.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.UpdateUserRequest, global::Torsavex.Licensing.UpdateUserResponse> __Method_UpdateUser = new grpc::Method<global::Torsavex.Licensing.UpdateUserRequest, global::Torsavex.Licensing.UpdateUserResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "UpdateUser",
        __Marshaller_UpdateUserRequest,
        __Marshaller_UpdateUserResponse);

    /// <summary>
    /// The full name is /License.Management/DeleteUser.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.DeleteUserRequest, global::Torsavex.Licensing.DeleteUserResponse> __Method_DeleteUser = new grpc::Method<global::Torsavex.Licensing.DeleteUserRequest, global::Torsavex.Licensing.DeleteUserResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "DeleteUser",
        __Marshaller_DeleteUserRequest,
        __Marshaller_DeleteUserResponse);

    /// <summary>
    /// The full name is /License.Management/GetRoles.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.GetRolesRequest, global::Torsavex.Licensing.GetRolesResponse> __Method_GetRoles = new grpc::Method<global::Torsavex.Licensing.GetRolesRequest, global::Torsavex.Licensing.GetRolesResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetRoles",
        __Marshaller_GetRolesRequest,
        __Marshaller_GetRolesResponse);

    /// <summary>
    /// The full name is /License.Management/GetUserRoles.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.GetUserRolesRequest, global::Torsavex.Licensing.GetUserRolesResponse> __Method_GetUserRoles = new grpc::Method<global::Torsavex.Licensing.GetUserRolesRequest, global::Torsavex.Licensing.GetUserRolesResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetUserRoles",
        __Marshaller_GetUserRolesRequest,
        __Marshaller_GetUserRolesResponse);

    /// <summary>
    /// The full name is /License.Management/AddUserToRole. Its name breaks the Get, Insert, Update
    /// and Delete pattern, but it is built the same way as the others.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.AddUserToRoleRequest, global::Torsavex.Licensing.AddUserToRoleResponse> __Method_AddUserToRole = new grpc::Method<global::Torsavex.Licensing.AddUserToRoleRequest, global::Torsavex.Licensing.AddUserToRoleResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "AddUserToRole",
        __Marshaller_AddUserToRoleRequest,
        __Marshaller_AddUserToRoleResponse);

    /// <summary>
    /// The full name is /License.Management/RemoveUserFromRole, the counterpart of AddUserToRole
    /// with its own message types.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.RemoveUserFromRoleRequest, global::Torsavex.Licensing.RemoveUserFromRoleResponse> __Method_RemoveUserFromRole = new grpc::Method<global::Torsavex.Licensing.RemoveUserFromRoleRequest, global::Torsavex.Licensing.RemoveUserFromRoleResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "RemoveUserFromRole",
        __Marshaller_RemoveUserFromRoleRequest,
        __Marshaller_RemoveUserFromRoleResponse);

    /// <summary>
    /// The full name is /License.Management/GetAssemblies.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.GetAssembliesRequest, global::Torsavex.Licensing.GetAssembliesResponse> __Method_GetAssemblies = new grpc::Method<global::Torsavex.Licensing.GetAssembliesRequest, global::Torsavex.Licensing.GetAssembliesResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetAssemblies",
        __Marshaller_GetAssembliesRequest,
        __Marshaller_GetAssembliesResponse);

    /// <summary>
    /// The full name is /License.Management/InsertAssembly.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.InsertAssemblyRequest, global::Torsavex.Licensing.InsertAssemblyResponse> __Method_InsertAssembly = new grpc::Method<global::Torsavex.Licensing.InsertAssemblyRequest, global::Torsavex.Licensing.InsertAssemblyResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "InsertAssembly",
        __Marshaller_InsertAssemblyRequest,
        __Marshaller_InsertAssemblyResponse);

    /// <summary>
    /// The full name is /License.Management/UpdateAssembly.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.UpdateAssemblyRequest, global::Torsavex.Licensing.UpdateAssemblyResponse> __Method_UpdateAssembly = new grpc::Method<global::Torsavex.Licensing.UpdateAssemblyRequest, global::Torsavex.Licensing.UpdateAssemblyResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "UpdateAssembly",
        __Marshaller_UpdateAssemblyRequest,
        __Marshaller_UpdateAssemblyResponse);

    /// <summary>
    /// The full name is /License.Management/DeleteAssembly.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.DeleteAssemblyRequest, global::Torsavex.Licensing.DeleteAssemblyResponse> __Method_DeleteAssembly = new grpc::Method<global::Torsavex.Licensing.DeleteAssemblyRequest, global::Torsavex.Licensing.DeleteAssemblyResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "DeleteAssembly",
        __Marshaller_DeleteAssemblyRequest,
        __Marshaller_DeleteAssemblyResponse);

    /// <summary>
    /// The full name is /License.Management/GetLicenses.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.GetLicensesRequest, global::Torsavex.Licensing.GetLicensesResponse> __Method_GetLicenses = new grpc::Method<global::Torsavex.Licensing.GetLicensesRequest, global::Torsavex.Licensing.GetLicensesResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetLicenses",
        __Marshaller_GetLicensesRequest,
        __Marshaller_GetLicensesResponse);

    /// <summary>
    /// The full name is /License.Management/InsertLicense.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.InsertLicenseRequest, global::Torsavex.Licensing.InsertLicenseResponse> __Method_InsertLicense = new grpc::Method<global::Torsavex.Licensing.InsertLicenseRequest, global::Torsavex.Licensing.InsertLicenseResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "InsertLicense",
        __Marshaller_InsertLicenseRequest,
        __Marshaller_InsertLicenseResponse);

    /// <summary>
    /// The full name is /License.Management/UpdateLicense.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.UpdateLicenseRequest, global::Torsavex.Licensing.UpdateLicenseResponse> __Method_UpdateLicense = new grpc::Method<global::Torsavex.Licensing.UpdateLicenseRequest, global::Torsavex.Licensing.UpdateLicenseResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "UpdateLicense",
        __Marshaller_UpdateLicenseRequest,
        __Marshaller_UpdateLicenseResponse);

    /// <summary>
    /// The full name is /License.Management/DeleteLicense.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.DeleteLicenseRequest, global::Torsavex.Licensing.DeleteLicenseResponse> __Method_DeleteLicense = new grpc::Method<global::Torsavex.Licensing.DeleteLicenseRequest, global::Torsavex.Licensing.DeleteLicenseResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "DeleteLicense",
        __Marshaller_DeleteLicenseRequest,
        __Marshaller_DeleteLicenseResponse);

    /// <summary>
    /// The full name is /License.Management/GetLicenseTokens.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.GetLicenseTokensRequest, global::Torsavex.Licensing.GetLicenseTokensResponse> __Method_GetLicenseTokens = new grpc::Method<global::Torsavex.Licensing.GetLicenseTokensRequest, global::Torsavex.Licensing.GetLicenseTokensResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetLicenseTokens",
        __Marshaller_GetLicenseTokensRequest,
        __Marshaller_GetLicenseTokensResponse);

    /// <summary>
    /// The full name is /License.Management/InsertLicenseToken.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.InsertLicenseTokenRequest, global::Torsavex.Licensing.InsertLicenseTokenResponse> __Method_InsertLicenseToken = new grpc::Method<global::Torsavex.Licensing.InsertLicenseTokenRequest, global::Torsavex.Licensing.InsertLicenseTokenResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "InsertLicenseToken",
        __Marshaller_InsertLicenseTokenRequest,
        __Marshaller_InsertLicenseTokenResponse);

    /// <summary>
    /// The full name is /License.Management/DeleteLicenseToken.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.DeleteLicenseTokenRequest, global::Torsavex.Licensing.DeleteLicenseTokenResponse> __Method_DeleteLicenseToken = new grpc::Method<global::Torsavex.Licensing.DeleteLicenseTokenRequest, global::Torsavex.Licensing.DeleteLicenseTokenResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "DeleteLicenseToken",
        __Marshaller_DeleteLicenseTokenRequest,
        __Marshaller_DeleteLicenseTokenResponse);

    /// <summary>
    /// The full name is /License.Management/GetLicenseTraces.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.GetLicenseTracesRequest, global::Torsavex.Licensing.GetLicenseTracesResponse> __Method_GetLicenseTraces = new grpc::Method<global::Torsavex.Licensing.GetLicenseTracesRequest, global::Torsavex.Licensing.GetLicenseTracesResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetLicenseTraces",
        __Marshaller_GetLicenseTracesRequest,
        __Marshaller_GetLicenseTracesResponse);

    /// <summary>
    /// The full name is /License.Management/DeleteLicenseTrace. This is the 77th and last
    /// descriptor; its marshallers at the end of the marshaller block are already assigned when it
    /// is built.
    /// </summary>
    static readonly grpc::Method<global::Torsavex.Licensing.DeleteLicenseTraceRequest, global::Torsavex.Licensing.DeleteLicenseTraceResponse> __Method_DeleteLicenseTrace = new grpc::Method<global::Torsavex.Licensing.DeleteLicenseTraceRequest, global::Torsavex.Licensing.DeleteLicenseTraceResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "DeleteLicenseTrace",
        __Marshaller_DeleteLicenseTraceRequest,
        __Marshaller_DeleteLicenseTraceResponse);

  }
}
#endregion
