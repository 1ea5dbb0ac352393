/*
 * Hosts the CriticalEvent service contract and echoes each incoming RegisterAlert call to the
 * console with the local time.
 */
namespace EventPoint.ConsoleAppTopics
{
  using System;
  using System.ServiceModel;

  using EventPoint.Common;

  [ServiceBehavior(Name = "CriticalEvent", Namespace = "sb://eventpoint/relay")]
  internal class CriticalEventService : ICriticalEvent
  {
    #region ICriticalEvent Members

    public void RegisterAlert(EventMessage eventMsg)
    {
      // The message and its originator are joined with "===" in a single output line.
      Console.WriteLine("[{0}] {1}", DateTime.Now.ToLongTimeString(),
        eventMsg.Message + "===" + eventMsg.Originator);
    }

    #endregion
  }
}
