using System.Data.Common;
using System.Net.Http;

using Draritix.Data.Providers;
using Draritix.Data.Providers.OData;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;


namespace Draritix.Data.Providers.Nasa;

/// <summary>
/// Provider to the NASA API.
/// </summary>
/// 
/// <remarks>
/// More information is available here:
/// https://api.nasa.gov/
/// </remarks>
public partial class NasaProvider:
  JsonProviderFromHttpBase
{
  /// <summary>
  /// Also returned as MainCatalog, so changing this renames the catalog that users query.
  /// </summary>
  private const string SourceName = "NASA";
  /// <summary>
  ///   The main catalog.
  /// </summary>
  protected override string MainCatalog => SourceName;

}
