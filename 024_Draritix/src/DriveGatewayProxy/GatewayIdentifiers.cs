/*
 * Holds the COM identifiers for the gateway. GatewayInterfaceId must match the Guid declared on
 * IRepositoryGateway.
 */
namespace DriveGatewayProxy
{
  internal static class GatewayIdentifiers
  {
    // Class
    //
    internal const string ClassGuid = "F058F783-7D3B-4495-9E8D-C614C7029AC0";

    // Interface
    //
    internal const string GatewayInterfaceId = "5D47AF4C-3B31-487A-9B1B-2021585859D8";

    // Progid
    //
    internal const string GatewayName = "Draritix.Drive.Gateway";

    internal const string PathSeparator = "/";
    internal const int ServerVersion = 1;
  }
}
