/*
 * Describes a document by read-only Guid, name and application text.
 */
namespace Draritix.Data;


public interface IDmsDocument
{
  public Guid
    Id
  {
    get;
  }

  public string
    Name
  {
    get;
  }

  public string
    ForApplication
  {
    get;
  }
}
