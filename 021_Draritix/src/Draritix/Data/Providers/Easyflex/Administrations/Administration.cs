/*
 * Holds one Easyflex administration's number, name, address and city as settable properties.
 */
namespace Draritix.Data.Providers.Easyflex.Administrations;

public class Administration
{
  public int Number { get; set; }
  public string Name { get; set; }
  public string Address { get; set; } /* NOSONAR */
  public string City { get; set; }
}
