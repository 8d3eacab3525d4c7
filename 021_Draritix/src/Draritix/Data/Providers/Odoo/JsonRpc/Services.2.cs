/*
 * Holds the two JSON-RPC service names, object and common.
 */
namespace Draritix.Data.Providers.Odoo.JsonRpc;

public static class Services
{
    public const string Object = "object";

    public const string Common = "common";
}
