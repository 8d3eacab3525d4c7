using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.UniversalSQL.Server.Integration;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.Error;

namespace Draritix.UniversalSQL.Server;

public partial class TdsServer
{
  /// <summary>
  /// Records on the monitored request what a token sent to the client tells about it: the
  /// exception behind an error token. Without monitoring or a request nothing is recorded.
  /// </summary>
  private Task RegisterTokenForMonitoring(GlobalState owner, ExecutionOptions executionOptions, IDraritixCentralizedMonitoring? monitoring, TdsServerRequest? tdsServerRequest, SqlExecutionStep sqlExecutionStep, Token token)
  {
    if (monitoring != null && tdsServerRequest != null && token is ErrorToken { Exception: not null } errorToken)
    {
      return monitoring.SetMonitoredRequestException(owner, executionOptions, tdsServerRequest, errorToken.Exception);
    }

    return Task.CompletedTask;
  }
}
