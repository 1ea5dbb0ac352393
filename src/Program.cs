/*
 * Runs a console listener that takes alerts in two ways: it pulls them from a Service Bus topic
 * subscription, and it hosts CriticalEventService over WCF at a local HTTP address. The
 * subscription and its client are created before the receive loop starts. The host is opened
 * before the loop so both paths run side by side. The loop never exits on its own.
 */
namespace EventPoint.ConsoleAppTopics
{
  using System;
  using System.ServiceModel;

  using EventPoint.Common;

  using Microsoft.ServiceBus.Messaging;

  internal class Program
  {
    #region Methods

    private static void Main(string[] args)
    {
      string subscriptionName = "CriticalEventsConsole";
      string serviceAddress = "http://localhost:8000/CriticalEvent";

      Console.Title = "EventPoint Console (Topics)";

      // Create a subscription.
      EventMessageFactory factory = new EventMessageFactory();

      factory.CreateSubscription(subscriptionName, "0");

      SubscriptionClient subscriptionClient =
        factory.CreateSubscriptionClient(subscriptionName);

      Console.WriteLine(
        "This is an on-prem console application that subscribes to critical");
      Console.WriteLine(
        "alerts broadcast over the Azure ServiceBus using topical subscriptions.");
      Console.WriteLine(String.Empty);

      new ServiceHost(typeof(CriticalEventService), new Uri(serviceAddress)).Open();

      Console.WriteLine("Ready....");

      try
      {
        while (true)
        {
          // Receive waits up to ten seconds and returns null on timeout, so the null check skips
          // that pass and polling continues.
          BrokeredMessage receivedEventMessage = subscriptionClient.Receive(
            TimeSpan.FromSeconds(10));

          if (receivedEventMessage != null)
          {
            try
            {
              EventMessage eventMessage =
                receivedEventMessage.GetBody<EventMessage>();

              Console.WriteLine("[Subscr. {0}][{1}] {2}", subscriptionName,
                DateTime.Now.ToLongTimeString(), eventMessage.Message);

              receivedEventMessage.Complete();
            }
            catch (Exception exception)
            {
              Console.WriteLine(exception.Message);
              // Abandon releases the message lock so the message can be delivered again rather
              // than being lost.
              receivedEventMessage.Abandon();
            }
            finally
            {
              receivedEventMessage.Dispose();
            }
          }
        }
      }
      catch (MessagingEntityNotFoundException)
      {
        throw;
      }
    }

    #endregion
  }
}
