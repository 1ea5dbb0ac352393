/*
 * Creates subscriptions on one fixed topic that pass only messages whose correlation id equals the
 * given priority, and opens clients that receive from a named subscription.
 */
namespace EventPoint.Common
{
  using Microsoft.ServiceBus.Messaging;

  public class EventMessageFactory
  {
    private const string ConnectionString = "bus";
    private const string TopicPath = "eventpoint";

    public void CreateSubscription(string subscriptionName, string priority)
    {
      NamespaceManager.CreateFromConnectionString(ConnectionString).CreateSubscription(
        TopicPath, subscriptionName, new CorrelationFilter(priority));
    }

    public SubscriptionClient CreateSubscriptionClient(string subscriptionName)
    {
      return SubscriptionClient.CreateFromConnectionString(
        ConnectionString, TopicPath, subscriptionName);
    }
  }
}
