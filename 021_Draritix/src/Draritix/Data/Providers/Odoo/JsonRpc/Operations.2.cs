/*
 * Holds the two JSON-RPC operation names used for Odoo calls.
 */
namespace Draritix.Data.Providers.Odoo.JsonRpc;

public static class Operations
{
    public const string ExecuteKeyword = "execute_kw";

    public const string Version = "version";
}
