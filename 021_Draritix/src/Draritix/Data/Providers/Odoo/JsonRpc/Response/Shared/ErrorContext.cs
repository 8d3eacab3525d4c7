/*
 * Has no members, so both serializers discard every property of the JSON object.
 */
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Odoo.JsonRpc.Response.Shared;

public class ErrorContext
{
}
