/*
 * Fills entity JSON with scalar field metadata fetched from an HTTP endpoint, and sends delete
 * requests for endpoints that declare a delete method and URL template. ApplyFieldMetadata fetches
 * a "data" object and hands matching sub-objects to CopyMissingScalars, which only adds values
 * that are absent. The delete path and BuildOptionsArray turn column and parameter values into
 * JSON request bodies, using ToJsonIdNode so that numeric ids are sent as numbers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using App.Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Pipedrive;

public partial class PipedriveProvider : JsonProviderFromHttpWithOAuthBase
{
	private void ApplyFieldMetadata(EntityRequestContext context, string url, System.Text.Json.Nodes.JsonObject entity)
	{
		// The request uses disabled cache settings. If the response is null or its "data" is not
		// an object, nothing is changed.
		System.Text.Json.Nodes.JsonObject data = ExecuteJsonRequest(context.Globals, context.Options, context.Step, "GET", url, null, false, true, GetDisabledCacheSettings(context.Globals, context.Options), context.ObjectSchema, context.Query, null, null)?["data"] as System.Text.Json.Nodes.JsonObject;
		if (data != null)
		{
			List<KeyValuePair<string, System.Text.Json.Nodes.JsonNode>> list = new List<KeyValuePair<string, System.Text.Json.Nodes.JsonNode>>(entity);
			foreach (KeyValuePair<string, System.Text.Json.Nodes.JsonNode> item in list)
			{
				System.Text.Json.Nodes.JsonObject val = item.Value as System.Text.Json.Nodes.JsonObject;
				if (val == null)
				{
					continue;
				}
				// Custom fields are matched one level deeper, per field key under
				// data["custom_fields"], instead of as one whole object.
				if (item.Key == "custom_fields")
				{
					List<KeyValuePair<string, System.Text.Json.Nodes.JsonNode>> list2 = new List<KeyValuePair<string, System.Text.Json.Nodes.JsonNode>>(val);
					foreach (KeyValuePair<string, System.Text.Json.Nodes.JsonNode> item2 in list2)
					{
						if (!(item2.Value is System.Text.Json.Nodes.JsonObject val2))
						{
							continue;
						}
						System.Text.Json.Nodes.JsonObject val3 = data["custom_fields"]?[item2.Key] as System.Text.Json.Nodes.JsonObject;
						if (val3 != null)
						{
							CopyMissingScalars(val2, val3);
						}
					}
					continue;
				}
				// Only object-valued properties whose key also holds an object in the metadata are
				// enriched. All other properties are left untouched.
				System.Text.Json.Nodes.JsonObject val4 = data[item.Key] as System.Text.Json.Nodes.JsonObject;
				if (val4 != null)
				{
					CopyMissingScalars(val, val4);
				}
			}
		}
	}

	/// <summary>
	/// Voegt alle scalaire properties van source toe aan target, alleen als ze nog niet aanwezig zijn.
	/// </summary>
	private static void CopyMissingScalars(System.Text.Json.Nodes.JsonObject target, System.Text.Json.Nodes.JsonObject source)
	{
		foreach (KeyValuePair<string, System.Text.Json.Nodes.JsonNode> item in source)
		{
			// Existing keys are never overwritten, and nested objects or arrays are skipped.
			// DeepClone is needed because a System.Text.Json node can belong to only one parent.
			if (!target.ContainsKey(item.Key) && item.Value is System.Text.Json.Nodes.JsonValue)
			{
				target[item.Key] = item.Value.DeepClone();
			}
		}
	}

	protected override (ActionResultStatus status, long affected) DeleteReturningMessage(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, bool allowRetryOnConnectionLoss, string partitionCode)
	{
		EntityRequestContext context = CreateWriteContext(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, null);
		if (context == null)
		{
			// When no write context can be built, the base provider's delete handles the request.
			return base.DeleteReturningMessage(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, allowRetryOnConnectionLoss, partitionCode);
		}
		(string, string)? deleteOperation = context.Endpoint.DeleteMapping;
		if (!deleteOperation.HasValue || deleteOperation.Value.Item1 == null || deleteOperation.Value.Item2 == null)
		{
			throw context.CreateValidationError("fenladex_ppd_delete_not_supported_par1", new object[] { context.Endpoint.TableName });
		}
		var (method, urlTemplate) = deleteOperation.Value;
		System.Text.Json.Nodes.JsonNode payload = null;
		// "options" endpoints take a body that is an array holding one object with the id, for
		// example [{"id":42}]. Role assignments send {"user_id":...}. Every other endpoint sends
		// no body.
		if (context.Endpoint.Explode == "options")
		{
			System.Text.Json.Nodes.JsonNode option = new System.Text.Json.Nodes.JsonObject
			{
				["id"] = ToJsonIdNode(context.GetColumnValue("id"))
			};
			payload = new System.Text.Json.Nodes.JsonArray(option);
		}
		else if (context.Endpoint.TableName == "RoleAssignmentsByRoleId")
		{
			payload = new System.Text.Json.Nodes.JsonObject
			{
				["user_id"] = ToJsonIdNode(context.GetColumnValue("user_id"))
			};
		}
		context.SendRequest(method, context.BuildUrl(urlTemplate), payload);
		// One affected row is reported without reading the response.
		return (ActionResultStatus.Successful, 1L);
	}

	private static System.Text.Json.Nodes.JsonArray BuildOptionsArray(EntityRequestContext context, bool includeId)
	{
		System.Text.Json.Nodes.JsonObject option = new System.Text.Json.Nodes.JsonObject();
		if (includeId)
		{
			option["id"] = ToJsonIdNode(context.GetColumnValue("id"));
		}
		string[] columns = new string[] { "label", "color" };
		for (int index = 0; index < columns.Length; index++)
		{
			string column = columns[index];
			// A column is written only when a parameter with that name (case-insensitive) was
			// supplied. Unsupplied columns are left out rather than set to null. For example, with
			// includeId true, id "5" and label "Hot", the result is [{"id":5,"label":"Hot"}].
			if (context.Parameters != null && context.Parameters.Any((Parameter parameter) => string.Equals(parameter.Name, column, StringComparison.OrdinalIgnoreCase)))
			{
				option[column] = JsonHelper.ToJsonNode(context.Parameters.GetValueOrDefault(context.Globals, context.Options, column));
			}
		}
		System.Text.Json.Nodes.JsonNode node = option;
		return new System.Text.Json.Nodes.JsonArray(node);
	}

	private static System.Text.Json.Nodes.JsonNode ToJsonIdNode(string value)
	{
		// "42" becomes the number 42. Text that is not an integer, or overflows long, becomes a
		// JSON string, for example "abc" or "99999999999999999999". Null stays null.
		if (value == null || !long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var result))
		{
			if (value != null)
			{
				return System.Text.Json.Nodes.JsonValue.Create<string>(value, (JsonNodeOptions?)null);
			}
			return null;
		}
		return System.Text.Json.Nodes.JsonValue.Create<long>(result, (JsonNodeOptions?)null);
	}
}
