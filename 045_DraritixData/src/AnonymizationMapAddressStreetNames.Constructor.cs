/*
 * Gives this partial class an empty public parameterless constructor, adding no setup of its own.
 */
namespace Draritix.Data
{
  public partial class AnonymizationMapAddressStreetNames : AnonymizationMapStrings
  {
    public AnonymizationMapAddressStreetNames()
    {
    }
  }
}
