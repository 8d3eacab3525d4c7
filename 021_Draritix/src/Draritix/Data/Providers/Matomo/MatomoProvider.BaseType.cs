using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Matomo;

public partial class MatomoProvider : JsonProviderFromHttpBase
{
}
