/*
 * Exposes one read-only flag telling whether replica behaviour is enabled.
 */
namespace Draritix.Data;


public interface IDummyReplicaDataProvider
{
  public bool IsReplicaEnabled
  {
    get;
  }
}
