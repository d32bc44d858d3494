using System;
using System.Collections.Generic;

namespace Torsavex.Licensing.Service.Management
{
    /// <summary>
    /// Represents a webhook event response.
    /// </summary>
    public class WebhookEvent
    {
        /// <summary>
        /// Gets or sets the ID of the webhook event.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the ID of the webhook subscription this event belongs to.
        /// </summary>
        public int WebhookSubscriptionId { get; set; }

        /// <summary>
        /// Gets or sets the type of event that triggered this webhook.
        /// </summary>
        public string EventType { get; set; }

        /// <summary>
        /// Gets or sets the payload that was sent.
        /// </summary>
        public string Payload { get; set; }

        /// <summary>
        /// Gets or sets the HTTP status code from the webhook endpoint response.
        /// </summary>
        public int? StatusCode { get; set; }

        /// <summary>
        /// Gets or sets the response content from the webhook endpoint.
        /// </summary>
        public string Response { get; set; }

        /// <summary>
        /// Gets or sets the error message if the webhook failed.
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the webhook was successfully delivered.
        /// </summary>
        public bool? IsSuccess { get; set; }

        /// <summary>
        /// Gets or sets the number of retry attempts made.
        /// </summary>
        public int RetryCount { get; set; }

        /// <summary>
        /// Gets or sets the timestamp when the event was sent as a UTC value.
        /// </summary>
        public DateTime? SentAt { get; set; }

        /// <summary>
        /// Gets or sets the timestamp for the next retry attempt as a UTC value.
        /// </summary>
        public DateTime? NextRetryAt { get; set; }

        /// <summary>
        /// Gets or sets the timestamp when the event was created as a UTC value.
        /// </summary>
        public DateTime CreatedAt { get; set; }
    }

    /// <summary>
    /// Represents a request to get a list of webhook events.
    /// </summary>
    public class GetWebhookEventsRequest
    {
        /// <summary>
        /// Gets or sets the fields to select in the response.
        /// </summary>
        public string Select { get; set; }

        /// <summary>
        /// Gets or sets the filter expression to apply.
        /// </summary>
        public string Filter { get; set; }

        /// <summary>
        /// Gets or sets the sort expression.
        /// </summary>
        public string Sort { get; set; }

        /// <summary>
        /// Gets or sets the navigation properties to include.
        /// </summary>
        public string Include { get; set; }

        /// <summary>
        /// Gets or sets the number of items to return.
        /// </summary>
        public int? Take { get; set; }

        /// <summary>
        /// Gets or sets the number of items to skip.
        /// </summary>
        public int? Skip { get; set; }
    }

    /// <summary>
    /// Represents a response containing webhook events.
    /// </summary>
    public class GetWebhookEventsResponse
    {
        /// <summary>
        /// Gets or sets the list of webhook events.
        /// </summary>
        public List<WebhookEvent> Events { get; set; }

        /// <summary>
        /// Gets or sets the total number of events before pagination.
        /// </summary>
        public int TotalEventsCount { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the operation was successful.
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// Gets or sets a message describing the result of the operation.
        /// </summary>
        public string Message { get; set; }
    }

    /// <summary>
    /// Represents a response containing the available webhook event types.
    /// </summary>
    public class GetWebhookEventTypesResponse
    {
        /// <summary>
        /// Gets or sets the list of webhook event types.
        /// </summary>
        public List<WebhookEventType> EventTypes { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the operation was successful.
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// Gets or sets a message describing the result of the operation.
        /// </summary>
        public string Message { get; set; }
    }

    /// <summary>
    /// Represents a request to send a test webhook event.
    /// </summary>
    public class SendWebhookTestEventRequest
    {
        /// <summary>
        /// Gets or sets the payload to send.
        /// </summary>
        public object Payload { get; set; }
    }

    /// <summary>
    /// Represents a response for sending a test webhook event.
    /// </summary>
    public class SendWebhookTestEventResponse
    {
        /// <summary>
        /// Gets or sets a value indicating whether the operation was successful.
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// Gets or sets a message describing the result of the operation.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the ID of the created event.
        /// </summary>
        public int? EventId { get; set; }
    }

    /// <summary>
    /// Represents a response for deleting webhook events.
    /// </summary>
    public class DeleteWebhookEventResponse
    {
        /// <summary>
        /// Gets or sets a value indicating whether the operation was successful.
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// Gets or sets a message describing the result of the operation.
        /// </summary>
        public string Message { get; set; }
    }

    /// <summary>
    /// Represents a response containing the webhook status.
    /// </summary>
    public class GetWebhookStatusResponse
    {
        /// <summary>
        /// Gets or sets a value indicating whether webhooks are enabled.
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the operation was successful.
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// Gets or sets a message describing the result of the operation.
        /// </summary>
        public string Message { get; set; }
    }
}
