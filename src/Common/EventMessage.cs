/*
 * Data contract that carries an event's message text and its originator through
 * DataContractSerializer.
 */
namespace EventPoint.Common
{
  using System.Runtime.Serialization;

  [DataContract]
  public class EventMessage
  {
    [DataMember]
    public string Message { get; set; }

    [DataMember]
    public string Originator { get; set; }
  }
}
