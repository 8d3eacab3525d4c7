using System;
using System.Text.Json.Nodes;

using Draritix.Basics;

namespace Draritix.Data.Providers.Waypoint;

using JsonUtility = ArgumentAccess.JsonUtility;

/// <summary>
/// The token information of this connection, written from its callers: the open and the table registration read the
/// session of the token (<see cref="Me"/>: the token, its tenant, scopes, publish permission and expiry, as
/// Session.CurrentTokens shows them), the tenant it reads (<see cref="TenantCode"/>) and whether it is a superuser token
/// (<see cref="IsSuperuser"/>, a token of no tenant). The path of the service that answers it is in no file.
/// </summary>
public partial class WaypointProvider
{
   /// <summary>
   /// Path of the service that answers the information of the token; in no file.
   /// </summary>
   private static string TokenInformationPath => throw new NotSupportedException("The path of the Draritix Waypoint service that answers the information of the API token is in no file.");

   /// <summary>
   /// Reads the information of the token once per connection.
   /// </summary>
   private void ReadTokenInformation(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
   {
      if (Me != null)
      {
         return;
      }

      JsonNode me =
         SendJson(owner, executionOptions, sqlExecutionStep, "GET", TokenInformationPath, null, false, true, null, null, null);

      Me = me;
      TenantCode = JsonUtility.GetStringProperty(me?["tenant"], "code");
      IsSuperuser = me != null && TenantCode == null;
   }
}
