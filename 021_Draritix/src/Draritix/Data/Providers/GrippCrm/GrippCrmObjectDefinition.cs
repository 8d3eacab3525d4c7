using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Draritix.Sql.Definitions.Core;
using Draritix.Sql.Definitions.Read.Query;
using Draritix.Sql.Definitions.Read.Table.Native;
using Draritix.Sql.Execution.Core;
using Draritix.Data.Providers.Database;
using Draritix.Diagnostics.Diagnostic;
using Draritix.Sql.Definitions;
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
