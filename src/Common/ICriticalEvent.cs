/*
 * WCF service contract with one operation, RegisterAlert, which accepts an EventMessage.
 */
namespace EventPoint.Common
{
  using System.ServiceModel;

  [ServiceContract]
  public interface ICriticalEvent
  {
    [OperationContract]
    void RegisterAlert(EventMessage eventMsg);
  }
}
