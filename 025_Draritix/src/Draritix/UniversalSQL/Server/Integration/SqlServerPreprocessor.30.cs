using System.Collections.Concurrent;
using System.Data.Common;


using Draritix.Basics;
using Draritix.Data;
using Draritix.UniversalSQL.Server.DataModel;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Error;
using Microsoft.Data.Tools.TdsLib.Tokens.Info;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;


namespace Draritix.UniversalSQL.Server.Integration;

internal static partial class SqlServerPreprocessor
{
}
