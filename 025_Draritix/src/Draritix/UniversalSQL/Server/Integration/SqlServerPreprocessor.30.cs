using System.Collections.Concurrent;
using System.Data.Common;

using DecimalEx;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Merges;
using Draritix.Data.Selects;
using Draritix.UniversalSQL.Server.DataModel;
using Draritix.UniversalSQL.Server.Protocol.Multiple.Rpc;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Error;
using Microsoft.Data.Tools.TdsLib.Tokens.Info;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;

using SqlExecutionParser;
using SqlExecutionParser.Visitors;
using SqlExecutionParser.Visitors.ConvertedToFrom;
using SqlExecutionParser.Visitors.ConvertedToFrom.Intermediate;
using SqlExecutionParser.Visitors.ConvertedToFrom.QueryParts;

namespace Draritix.UniversalSQL.Server.Integration;

internal static partial class SqlServerPreprocessor
{
}
