/*
 * Empty request filter; it serializes as an empty JSON object.
 */
using Draritix.Data.Providers.TeamleaderOrbitRegular;

namespace Draritix.Data.Providers.TeamleaderOrbitRegular.Requests;

public class Filter
{
}
