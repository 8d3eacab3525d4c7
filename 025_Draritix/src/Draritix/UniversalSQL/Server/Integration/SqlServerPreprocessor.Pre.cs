using Draritix.Basics;

using DecimalEx;

using Draritix.Data;
using Draritix.Data.Merges;
using Draritix.UniversalSQL.Server.Protocol.Multiple.Rpc;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;
using SqlExecutionParser.Visitors.ConvertedToFrom.QueryParts;
using Microsoft.Data.Tools.TdsLib;

namespace Draritix.UniversalSQL.Server.Integration;

internal static partial class SqlServerPreprocessor
{
}
