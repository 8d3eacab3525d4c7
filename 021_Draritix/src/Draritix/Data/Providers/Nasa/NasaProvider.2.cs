using System.Data.Common;
using System.Net.Http;

using Draritix.Cryptography;
using Draritix.Data.OData;
using Draritix.Data.Providers;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.RestApi;
using Draritix.Host;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

using Draritix.Serialization;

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
  private string pendingHeaderValue;
  /// <summary>
  /// Header names the API sends to identify each request, spelled as the API sends them.
  /// </summary>
  private const string UmbrellaRequestIdHeader = "X-Api-Umbrella-Request-Id";
  private const string VcapRequestIdHeader = "X-Vcap-Request-Id";

  /// <summary>
  ///   The main catalog.
  /// </summary>
  protected override string MainCatalog => SourceName;

}
