/*
 * Nests a private HttpWorkerConfig subclass with an empty constructor, which GrippCrmProvider
 * instantiates as its worker configuration.
 */
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.GrippCrm;

public partial class GrippCrmProvider
  : JsonProviderFromHttpBase
{
  private class GrippHttpWorkerConfig : HttpWorkerConfig
  {
    #region construction
    /// <summary>
    /// Initializes this instance.
    /// </summary>
    public GrippHttpWorkerConfig()
    {
    }
    #endregion construction
  }
}
