// Stand-in for Azure Service Bus: a topic is a folder in the connection string's folder. To send
// a message, write its body as DataContract XML to "<CorrelationId>.<any name>" there.
namespace Microsoft.ServiceBus.Messaging
{
  using System;
  using System.IO;
  using System.Runtime.Serialization;
  using System.Threading;

  public class NamespaceManager
  {
    private string folder;

    public static NamespaceManager CreateFromConnectionString(string connectionString)
    {
      return new NamespaceManager { folder = connectionString };
    }

    public void CreateSubscription(string topicPath, string name, CorrelationFilter filter)
    {
      string path = Path.Combine(folder, topicPath, name);
      Directory.CreateDirectory(path);
      File.WriteAllText(Path.Combine(path, "filter"), filter.CorrelationId);
    }
  }

  public class CorrelationFilter
  {
    public readonly string CorrelationId;

    public CorrelationFilter(string correlationId)
    {
      CorrelationId = correlationId;
    }
  }

  public class MessagingEntityNotFoundException : Exception
  {
  }

  public class SubscriptionClient
  {
    private string path;

    public static SubscriptionClient CreateFromConnectionString(
      string connectionString, string topicPath, string name)
    {
      return new SubscriptionClient { path = Path.Combine(connectionString, topicPath, name) };
    }

    // A message's record counts its deliveries: ten dead-letter it.
    public BrokeredMessage Receive(TimeSpan serverWaitTime)
    {
      string pattern = File.ReadAllText(Path.Combine(path, "filter")) + ".*";
      for (DateTime end = DateTime.UtcNow + serverWaitTime; DateTime.UtcNow < end; Thread.Sleep(100))
      {
        foreach (string body in Directory.GetFiles(Path.GetDirectoryName(path), pattern))
        {
          string record = Path.Combine(path, Path.GetFileName(body));
          int deliveries = File.Exists(record) ? int.Parse(File.ReadAllText(record)) : 0;
          if (deliveries < 10)
          {
            File.WriteAllText(record, (deliveries + 1).ToString());
            return new BrokeredMessage { body = body, record = record };
          }
        }
      }

      return null;
    }
  }

  public class BrokeredMessage : IDisposable
  {
    internal string body, record;

    public T GetBody<T>()
    {
      return (T)new DataContractSerializer(typeof(T)).ReadObject(new MemoryStream(File.ReadAllBytes(body)));
    }

    public void Complete()
    {
      // Sets the record to ten so that Receive skips this message, but the body file stays on
      // disk, whereas Service Bus removes a completed message.
      File.WriteAllText(record, "10");
    }

    /// <summary>
    /// Empty, unlike Service Bus, which releases a lock here; Receive returns the message again
    /// anyway.
    /// </summary>
    public void Abandon()
    {
    }

    public void Dispose()
    {
    }
  }
}
