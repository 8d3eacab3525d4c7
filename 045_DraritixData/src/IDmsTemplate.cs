/*
 * Describes a template by read-only Guid and name, like IDmsDocument but with no application.
 */
namespace Draritix.Data;


public interface IDmsTemplate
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
}
