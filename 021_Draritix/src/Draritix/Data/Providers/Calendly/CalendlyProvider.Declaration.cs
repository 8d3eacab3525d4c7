using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Calendly;

/// <summary>
/// Implementation of the Calendly Data Provider.
/// </summary>
public partial class CalendlyProvider : JsonProviderFromHttpWithOAuthBase
{
}
