/*
 * Turns Stripo API responses into flat JsonObject rows for the provider's tables, covering
 * folders, templates or emails, modules and operations. Each method is a lazy iterator, so
 * requests run only when the caller starts enumerating. One endpoint can feed several tables:
 * ci.Session picks the row shape, such as template variables, translated versions, module tags or
 * categories. Templates, emails and modules are read page by page through EnumeratePagedItems,
 * while the folder tree and operation lookups each make a single request.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Text.Json.Nodes;

using App.Discretion;

namespace Draritix.Data.Providers.Stripo;

/// <summary>
/// Data provider using Stripo as source.
/// </summary>
public partial class StripoProvider
{
	private IEnumerable<JsonObject> GetFolderTree(QueryContext ci, string type)
	{
		var folders = GetSingleObject(ci, $"/v1/folders/{type}");

		// A stack gives a depth-first, pre-order walk. Roots and children are pushed in reverse so
		// they pop in API order. For roots [A, B], B is pushed and then A, so A and its whole
		// subtree are yielded before B.
		var queue = new Stack<(JsonNode Node, long? ParentId, int Depth)>();
		// If the response is not a JSON array, no rows are produced.
		foreach (var root in (folders as JsonArray ?? new JsonArray()).Reverse())
		{
			queue.Push((root, null, 0));
		}

		while (queue.Count > 0)
		{
			var (folder, parentId, depth) = queue.Pop();

			var folderId = JsonHelpers.GetLongProperty(folder, "id");
			var treeRef  = JsonHelpers.GetPropertyString(folder, "treeRef");

			yield return new JsonObject
			{
				["folder_id"]        = folderId,
				["name"]             = JsonHelpers.GetPropertyString(folder, "name"),
				["parent_folder_id"] = parentId ?? ParseTrailingIdIfEqual(treeRef, folderId),
				["tree_ref"]         = treeRef,
				["depth"]            = depth
			};

			foreach (var child in JsonHelpers.GetArrayProperty(folder, "children").Reverse())
			{
				queue.Push((child, folderId, depth + 1));
			}
		}
	}
	
	private IEnumerable<JsonObject> GetTemplates(QueryContext ci, bool isEmail)
	{
		// Query fragments start with "&" so they can be appended to the paged request. Translated
		// versions are requested only for the version and history tables.
		var translationVersionsQuery = ci.Session == TableKind.TemplateHistory || ci.Session == TableKind.TemplateVersion
			? "&includeTranslationVersions=true"
			: null;

		// The folder filter is added only when folder_id parses as an integer and the table is not
		// TemplateVariable. A non-numeric value is dropped rather than placed in the URL.
		// Appending to null gives just the folder fragment.
		if (ci.Session != TableKind.TemplateVariable && ci.GetQueryValue("folder_id") is string parentFolderIdStr &&
			long.TryParse(parentFolderIdStr, NumberStyles.Integer, CultureInfo.InvariantCulture, out _))
		{
			translationVersionsQuery += $"&folderId={parentFolderIdStr}";
		}

		// isEmail chooses the endpoint, the id property read from each item, and the output column
		// name.
		var type              = !isEmail ? "templateId" : "emailId";
		var serializationType = !isEmail ? "template_id" : "email_id";

		foreach (var template in EnumeratePagedItems(ci, !isEmail ? "/v1/templates" : "/v1/emails", translationVersionsQuery))
		{
			var templateId = JsonHelpers.GetLongProperty(template, type);

			switch (ci.Session)
			{
				// Each customUtms entry becomes one row. The column is always email_id, even for
				// templates.
				case TableKind.TemplateVariable:
					{
						foreach (var variable in JsonHelpers.GetArrayProperty(template, "customUtms"))
						{
							yield return new JsonObject
							{
								["email_id"] = templateId,
								["name"]     = JsonHelpers.GetPropertyString(variable, "name"),
								["value"]    = JsonHelpers.GetPropertyString(variable, "value")
							};
						}
					}
					break;

				case TableKind.TemplateVersion:
				case TableKind.TemplateHistory:
					{
						foreach (var translatedVersion in JsonHelpers.GetArrayProperty(template, "translatedVersions"))
						{
							yield return new JsonObject
							{
								[$"original_{serializationType}"] = templateId,
								[serializationType]               = JsonHelpers.GetLongProperty(translatedVersion, type),
								["name"]                          = JsonHelpers.GetPropertyString(translatedVersion, "name"),
								["language"]                      = JsonHelpers.GetPropertyString(translatedVersion, "language"),
								["editor_url"]                    = JsonHelpers.GetPropertyString(translatedVersion, "editorUrl"),
								["preview_url"]                   = JsonHelpers.GetPropertyString(translatedVersion, "previewUrl"),
								["preview_image"]                 = JsonHelpers.GetPropertyString(translatedVersion, "previewImage")
							};
						}
					}
					break;

				default:
					// Tables with no special case get one summary row per item, built by
					// BuildEntityPayload.
					yield return BuildEntityPayload(template, isEmail);

					break;
			}
		}
	}

	/// <summary>
	/// The paged module list feeds three tables: one row per tag, one row per category, or one
	/// summary row per module.
	/// </summary>
	private IEnumerable<JsonObject> GetModules(QueryContext ci)
	{
		foreach (var module in EnumeratePagedItems(ci, "/v1/modules", null))
		{
			var moduleId = JsonHelpers.GetLongProperty(module, "id");

			switch (ci.Session)
			{
				case TableKind.ModuleTag:
					{
						foreach (var tagObject in JsonHelpers.GetArrayProperty(module, "tagObjects"))
						{
							yield return new JsonObject
							{
								["module_id"]  = moduleId,
								["tag_id"]     = JsonHelpers.GetLongProperty(tagObject, "id"),
								["value"]      = JsonHelpers.GetPropertyString(tagObject, "value"),
								["sort_order"] = JsonHelpers.GetLongProperty(tagObject, "order")
							};
						}
					}
					break;

				case TableKind.ModuleCategory:
					{
						foreach (var category in JsonHelpers.GetArrayProperty(module, "category"))
						{
							yield return new JsonObject
							{
								["module_id"] = moduleId,
								["category"]  = JsonHelpers.GetPropertyString(category, "key") ?? JsonHelpers.ToScalarString(category)
							};
						}
					}
					break;

				default:
					yield return new JsonObject
					{
						["module_id"]      = moduleId,
						["uid"]            = JsonHelpers.GetPropertyString(module, "uid"),
						["name"]           = JsonHelpers.GetPropertyString(module, "name"),
						["description"]    = JsonHelpers.GetPropertyString(module, "description"),
						["block_type"]     = JsonHelpers.GetPropertyString(module, "blockType"),
						["scope"]          = JsonHelpers.GetPropertyString(module, "scope"),
						["synchronizable"] = JsonHelpers.GetBoolProperty(module, "synchronizable"),
						["width"]          = JsonHelpers.GetLongProperty(module, "width"),
						["height"]         = JsonHelpers.GetLongProperty(module, "height"),
						["icon"]           = JsonHelpers.GetPropertyString(module, "icon"),
						["cropped_icon"]   = JsonHelpers.GetPropertyString(module, "croppedIcon"),
						["markup"]         = JsonHelpers.GetPropertyString(module, "markup"),
						["css"]            = JsonHelpers.GetPropertyString(module, "css")
					};
					break;
			}
		}
	}

	private IEnumerable<JsonObject> GetOperation(QueryContext ci)
	{
		var operationId = ci.GetRequiredParameter("operation_id");

		// The operation id is URL-encoded before it goes into the path, so its characters cannot
		// change the route.
		var result = SendJsonRequest(ci.Globals, ci.Options, ci.SqlStep, "GET", $"/v1/operations/{UrlEncode(operationId)}", null, false, true, GetUserCacheSettings(ci.Globals, ci.Options), ci.Definition, ci.Query, ci.Parameters, null);

		switch (ci.Session)
		{
			// The Operation table yields exactly one status row. Every other table gets one row
			// per outcome from ParseOperationOutcomes.
			case TableKind.Operation:

				yield return BuildOperationStatusObject(result);
				break;

			default:
				foreach (var eachResult in ParseOperationOutcomes(result))
				{
					yield return eachResult;
				}

				break;

		}
	}
}
