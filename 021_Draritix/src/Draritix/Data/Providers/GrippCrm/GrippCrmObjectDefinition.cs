using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using DataColumn = System.Data.DataColumn;

namespace Draritix.Data.Providers.GrippCrm;

/// <summary>
///   OData specific part of the provider.
/// </summary>
public partial class GrippCrmObjectDefinition
  : JsonObjectDefinitionFromHttpGet
{

}
