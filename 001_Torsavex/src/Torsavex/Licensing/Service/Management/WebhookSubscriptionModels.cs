using System.Collections.Generic;

namespace Torsavex.Licensing.Service.Management
{

    /// <summary>
    /// Represents a request to get a list of webhook subscriptions.
    /// </summary>
    public class GetWebhookSubscriptionsRequest
    {
        /// <summary>
        /// Gets or sets the fields to select in the response (e.g., "Id,Name,Url").
        /// </summary>
        public string Select { get; set; }

        /// <summary>
        /// Gets or sets the filter expression to apply (e.g., "IsActive=true").
        /// </summary>
        public string Filter { get; set; }

        /// <summary>
        /// Gets or sets the sort expression (e.g., "Name asc").
        /// </summary>
        public string Sort { get; set; }

        /// <summary>
        /// Gets or sets the navigation properties to include (e.g., "SubscriptionStatus").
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
    /// Represents a response containing webhook subscriptions.
    /// </summary>
    public class GetWebhookSubscriptionsResponse
    {
        /// <summary>
        /// Gets or sets the list of webhook subscriptions.
        /// </summary>
        public List<WebhookSubscription> Subscriptions { get; set; }

        /// <summary>
        /// Gets or sets the total number of subscriptions before pagination.
        /// </summary>
        public int TotalSubscriptionsCount { get; set; }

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
    /// Represents a response containing a single webhook subscription.
    /// </summary>
    public class GetWebhookSubscriptionResponse
    {
        /// <summary>
        /// Gets or sets the webhook subscription.
        /// </summary>
        public WebhookSubscription Subscription { get; set; }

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
    /// Represents a request to create a new webhook subscription.
    /// </summary>
    public class CreateWebhookSubscriptionRequest
    {
        /// <summary>
        /// Gets or sets the webhook subscription data.
        /// </summary>
        public CreateWebhookSubscriptionDto Subscription { get; set; }
    }

    /// <summary>
    /// Represents a webhook subscription to be created.
    /// </summary>
    public class CreateWebhookSubscriptionDto
    {
        /// <summary>
        /// Gets or sets the name of the webhook subscription.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the type of event to subscribe to.
        /// </summary>
        public string EventType { get; set; }

        /// <summary>
        /// Gets or sets the URL to send webhook notifications to.
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// Gets or sets the secret key used to sign webhook requests.
        /// </summary>
        public string Secret { get; set; }

        /// <summary>
        /// Gets or sets custom headers to include in webhook requests.
        /// </summary>
        public Dictionary<string, string> Headers { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of retry attempts for failed webhook deliveries.
        /// </summary>
        public int? MaxRetryCount { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the subscription is active.
        /// </summary>
        public bool? IsActive { get; set; }
    }

    /// <summary>
    /// Represents a response for creating a webhook subscription.
    /// </summary>
    public class CreateWebhookSubscriptionResponse
    {
        /// <summary>
        /// Gets or sets the created webhook subscription.
        /// </summary>
        public WebhookSubscription Subscription { get; set; }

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
    /// Represents a request to update a webhook subscription.
    /// </summary>
    public class UpdateWebhookSubscriptionRequest
    {
        /// <summary>
        /// Gets or sets the updated webhook subscription data.
        /// </summary>
        public UpdateWebhookSubscriptionDto Subscription { get; set; }
    }

    /// <summary>
    /// Represents a webhook subscription to be updated.
    /// </summary>
    public class UpdateWebhookSubscriptionDto
    {
        /// <summary>
        /// Gets or sets the name of the webhook subscription.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the type of event to subscribe to.
        /// </summary>
        public string EventType { get; set; }

        /// <summary>
        /// Gets or sets the URL to send webhook notifications to.
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// Gets or sets the secret key used to sign webhook requests.
        /// </summary>
        public string Secret { get; set; }

        /// <summary>
        /// Gets or sets custom headers to include in webhook requests.
        /// </summary>
        public Dictionary<string, string> Headers { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of retry attempts for failed webhook deliveries.
        /// </summary>
        public int? MaxRetryCount { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the subscription is active.
        /// </summary>
        public bool? IsActive { get; set; }
    }

    /// <summary>
    /// Represents a response for updating a webhook subscription.
    /// </summary>
    public class UpdateWebhookSubscriptionResponse
    {
        /// <summary>
        /// Gets or sets the updated webhook subscription.
        /// </summary>
        public WebhookSubscription Subscription { get; set; }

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
    /// Represents a response for deleting a webhook subscription.
    /// </summary>
    public class DeleteWebhookSubscriptionResponse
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
}
