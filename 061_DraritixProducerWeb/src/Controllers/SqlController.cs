/*
 * Serves a browser SQL query page. Index renders the editor with sample statements, the partition
 * selector and a tree of queryable database objects. Result and ResultJson run a posted statement
 * through the connection manager's passthrough call and return it as an HTML partial or as a
 * streamed JSON table. SetPartitions replaces the session's selected partitions from the posted
 * form and re-renders the selector through the same GetPartitionsModel helper that Index uses.
 * Each posted action builds execution options, records the caller's IPv6 address on them and runs
 * the application's access-control check before touching data, and the two execute actions also
 * require the query-tool privilege.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.Mvc;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Web.Models;
using Draritix.Web;
using Draritix.Basics;

namespace Draritix.Producer.Web.Controllers
{
    [ActiveSessionAuthorize]
    public class SqlController : BaseController
    {
        /// <summary>
        /// Single-letter node kind codes, passed as the third argument of ObjectMetadataModel when
        /// building the object tree; any TableType not matched in the switch gets the unknown code.
        /// </summary>
        private const string folder = "d";
        private const string catalog = "c";
        private const string schema = "s";
        private const string table = "t";
        private const string tableFunction = "z";
        private const string view = "v";
        private const string trigger = "r";
        private const string function = "f";
        private const string procedure = "o";
        private const string package = "p";
        private const string unknown = "u";

        /// <summary>
        /// Builds the full page model: system info, an optional prefilled statement, sample SQL,
        /// the partitions and the object tree, plus whether the user may execute.
        /// </summary>
        public ActionResult Index(string appendSqlQuery)
        {
            GlobalState gs = GlobalState.FromAspNetFramework(
                Draritix.Basics.Helpers.State.SessionId,
                nameof(Index));

            ExecutionOptions eo = null;

            // A non-empty statement is parked in TempData and the browser is redirected to Index
            // with no route values, so the page is actually rendered by the second, parameterless
            // request.
            if (!string.IsNullOrEmpty(appendSqlQuery))
            {
                TempData["APPEND_SQL"] = appendSqlQuery;

                return RedirectToAction("Index");
            }

            SqlModel model = new SqlModel();
            model.SystemInfo = Utility.Current.GetSystemInfo(gs, eo);

            // On that second request the parked statement is read and then cleared, so a refresh
            // shows no prefill; when nothing was parked the cast yields null and ForcedSql stays
            // null.
            appendSqlQuery = TempData["APPEND_SQL"] as String;
            TempData["APPEND_SQL"] = null;

            model.ForcedSql = appendSqlQuery;

            // The minimum of int.MaxValue and 5000 is always 5000, so the second sample statement
            // ends in "limit  5000", with the two spaces from the format string.
            int limit = (int)Math.Min(
                int.MaxValue, // no session row limit: the build's connection manager has none
                5000); // Avoid large first page load.

            string limitation = $"limit  {limit}";

            // Two sample statements separated by a blank line; the second carries the row limit
            // built above.
            model.SampleSql =
                "select *" +
                Environment.NewLine +
                "from   me" +
                Environment.NewLine +
                Environment.NewLine +
                "select *" +
                Environment.NewLine +
                "from   SystemDivisions" +
                Environment.NewLine +
                limitation;

            model.Partitions = GetPartitionsModel();

            model.AvailableObjects = GetAvailableObjectsModel();
            // Result and ResultJson check the same privilege again on every post, so this flag
            // does not by itself guard execution.
            model.IsExecuteAllowed = DraritixAuthenticator.Current.IsUserPrivilegedForFunction(gs, eo, "fenladex_web_query_tool_execute");

            return View(model);
        }

        /// <summary>
        /// Runs the posted statement unchanged and renders the rows as the _SqlResults partial; a
        /// failure, including a missing privilege, comes back as a JSON error instead.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Result(string sqlStatementToExecute)
        {
            GlobalState gs = Draritix.Basics.GlobalState.FromAspNetFramework(
                Draritix.Basics.Helpers.State.SessionId,
                nameof(Result));

            ExecutionOptions eo = WebServerUtility.GetExecutionOptions(gs, HttpContext.Request, DataContext.Current.ConnectionManager);

            WebApplicationSetting webApplicationSetting = HttpApplicationBase.WebApplicationSetting;

            IPAddress ipAddress =
                WebServerUtility.GetHttpRequestMessageIpV6Address(gs, eo, DataContext.Current.ConnectionManager, HttpContext.Request);

            // Set before the access-control check and the data calls, so they see the caller's
            // address on the shared execution options.
            eo.GuiExternalIpV6Address = ipAddress;

            // Skipped when no application setting exists. Here the check runs outside the try, so
            // an exception it throws is not converted to a JSON error, unlike in ResultJson.
            webApplicationSetting?.CheckAccessControl(
                gs,
                eo,
                null,
                null,
                ipAddress,
                "sql/result",
                HttpContext.Request.UserAgent,
                HttpContext.Request.HttpMethod,
                HttpContext.Request.RawUrl);

            if (true)
            {
                DraritixTrace.WriteLine(
                    gs,
                    eo,
                    $"Execute SQL statement '{sqlStatementToExecute}'.",
                    "itgenacr034");
            }

            try
            {

                // Without the privilege a ValidationException is thrown and caught below, so an
                // unauthorised caller gets the same JSON error shape as a failed query.
                if (DraritixAuthenticator.Current.IsUserPrivilegedForFunction(gs, eo, "fenladex_web_query_tool_execute"))
                {
                    ResultModel model =
                        new ResultModel(
                            DataContext.Current.ConnectionManager.PassthroughSqlActionTable(gs, eo, sqlStatementToExecute),
                            DataContext.Current.ConnectionManager.GetLanguageCode(gs, eo));

                    return PartialView("_SqlResults", model);
                }
                else
                {
                    throw new ValidationException(
                        gs,
                        eo,
                        "itgenscr201",
                        DataContext.Current.Translations.fenladex_not_authorized_use_par1.FormatSafe(
                            "fenladex_web_query_tool_execute"));
                }
            }
            catch (Exception exception)
            {
                // The exception is passed to the shared handler first and then returned as JSON,
                // so the client receives an error payload rather than an error page.
                Utility.Current.HandleUnexpectedException(gs, eo, null, exception, false);
                return this.JsonError(gs, eo, exception);
            }
        }

        /// <summary>
        /// Same flow as Result, but the access-control check is inside the try, and the rows are
        /// shaped for a client-side table and streamed as JSON.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult ResultJson(string sqlStatementToExecute)
        {
            GlobalState gs = Draritix.Basics.GlobalState.FromAspNetFramework(
                Draritix.Basics.Helpers.State.SessionId,
                        nameof(ResultJson));

            ExecutionOptions eo = WebServerUtility.GetExecutionOptions(gs, HttpContext.Request, DataContext.Current.ConnectionManager);

            try
            {
                WebApplicationSetting webApplicationSetting = HttpApplicationBase.WebApplicationSetting;

                IPAddress ipAddress =
                    WebServerUtility.GetHttpRequestMessageIpV6Address(gs, eo, DataContext.Current.ConnectionManager, HttpContext.Request);

                eo.GuiExternalIpV6Address = ipAddress;

                webApplicationSetting?.CheckAccessControl(
                    gs,
                    eo,
                    null,
                    null,
                    ipAddress,
                    "sql/resultjson",
                    HttpContext.Request.UserAgent,
                    HttpContext.Request.HttpMethod,
                    HttpContext.Request.RawUrl);

                if (DraritixAuthenticator.Current.IsUserPrivilegedForFunction(gs, eo, "fenladex_web_query_tool_execute"))
                {
                    // Whitespace is trimmed before execution; the null-conditional call passes a
                    // null statement on as null instead of throwing here.
                    ResultModel model =
                        new ResultModel(
                            DataContext.Current.ConnectionManager.PassthroughSqlActionTable(
                                gs,
                                eo,
                                sqlStatementToExecute?.TrimAllWhitespaces()),
                            DataContext.Current.ConnectionManager.GetLanguageCode(gs, eo));

                    // One column entry per result field, with its name as title and a CSS class
                    // from the field's display control, and each data row flattened to an array.
                    // With a language code of "en", the pack URL resolves
                    // ~/Content/dataTables.en.lang against the application root.
                    JsonAjaxResult result =
                        new JsonAjaxResult()
                        {
                            columns = model.Result.Fields.Select(f => new JsonAjaxColumn()
                            {
                                title = f.Name,
                                className = f.ToDisplayControlCssName()
                            }).ToArray(),
                            data = model.Result.Data.Select(r => r.ToArray()).ToArray(),
                            lang = model.UserLanguage,
                            languagePackUrl = Url.Content("~/Content/dataTables." + model.UserLanguage + ".lang"),
                        };

                    // The whole result object is handed to StreamingJsonResult for serialisation.
                    StreamingJsonResult jsonResult = new StreamingJsonResult(result);

                    return jsonResult;
                }
                else
                {
                    throw new ValidationException(
                        gs,
                        eo,
                        "itgenscr201",
                        DataContext.Current.Translations.fenladex_not_authorized_use_par1.FormatSafe(
                            "fenladex_web_query_tool_execute"));
                }
            }
            catch (Exception exception)
            {
                Utility.Current.HandleUnexpectedException(gs, eo, null, exception, false);
                return this.JsonError(gs, eo, exception);
            }
        }

        /// <summary>
        /// Replaces the selected partitions with those ticked in the posted form and returns the
        /// refreshed selector partial.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult SetPartitions()
        {
            GlobalState gs = Draritix.Basics.GlobalState.FromAspNetFramework(
                Draritix.Basics.Helpers.State.SessionId,
                nameof(SetPartitions));

            ExecutionOptions eo = WebServerUtility.GetExecutionOptions(gs, HttpContext.Request, DataContext.Current.ConnectionManager);

            WebApplicationSetting webApplicationSetting = HttpApplicationBase.WebApplicationSetting;

            IPAddress ipAddress =
                WebServerUtility.GetHttpRequestMessageIpV6Address(gs, eo, DataContext.Current.ConnectionManager, HttpContext.Request);

            eo.GuiExternalIpV6Address = ipAddress;

            webApplicationSetting?.CheckAccessControl(
                gs,
                eo,
                null,
                null,
                ipAddress,
                "sql/setpartitions",
                HttpContext.Request.UserAgent,
                HttpContext.Request.HttpMethod,
                HttpContext.Request.RawUrl);

            // Only the presence of a key counts, not its value: keys "sel-P1" and "sel-P2" give
            // ["P1", "P2"], and other form fields are ignored.
            string[] rpars = Request.Form.AllKeys.Where(a => a.StartsWith("sel-")).Select(a => a.Substring("sel-".Length)).ToArray();

            if (true)
            {
                DraritixTrace.WriteLine(
                    gs,
                    eo,
                    $"Change selected partitions to '{string.Join(", ", rpars)}'.",
                    "itgenacr035");
            }

            // The list is passed in SpecificList mode; when no sel- keys were posted it is an
            // empty array.
            DataContext.Current.ConnectionManager.SetSelectedPartitions(gs, eo, SetPartitionMode.SpecificList, rpars);

            // Read back after the change, so the partial shows what the connection manager now
            // reports rather than what was posted.
            PartitionsModel partitionsModel = GetPartitionsModel();

            return PartialView("_PartitionsSelector", partitionsModel);
        }

        /// <summary>
        /// Shared by Index and SetPartitions so both render the selector from the same model; runs
        /// with null execution options.
        /// </summary>
        private PartitionsModel GetPartitionsModel()
        {
            GlobalState gs = Draritix.Basics.GlobalState.FromAspNetFramework(
                Draritix.Basics.Helpers.State.SessionId,
                nameof(GetPartitionsModel));

            ExecutionOptions eo = null;

            return new PartitionsModel(DataContext.Current.ConnectionManager.GetPartitions(gs, eo));
        }

        /// <summary>
        /// Builds the object tree: an optional data-container folder, then optional catalog and
        /// schema folders, then one leaf per object. Each level is added only when it distinguishes
        /// something, and every node attaches to its nearest existing parent or else to the
        /// top-level list.
        /// </summary>
        private AvailableObjectsModel GetAvailableObjectsModel()
        {
            ExecutionOptions eo = null;

            GlobalState gs = Draritix.Basics.GlobalState.FromAspNetFramework(
                Draritix.Basics.Helpers.State.SessionId,
                nameof(GetAvailableObjectsModel));

            DatabaseMetadata databaseMetadata = DataContext.Current.ConnectionManager.GetDatabaseMetadata(gs, eo);

            if (true)
            {
                DraritixTrace.WriteLine(
                    gs,
                    eo,
                    "Get available objects.",
                    "itgenacr036");
            }

            // Counts every container, including invisible ones, and this count alone decides
            // whether container folders are created.
            int totalDataContainers = databaseMetadata.Count;

            List<ObjectMetadataModel> containers = new List<ObjectMetadataModel>();

            var activeConnectionProvider = DataContext.Current.ConnectionManager.ActiveConnectionProvider;

            // Alias of the active connection provider; null when there is no active provider or it
            // has no alias, which makes every IConnectionDataProvider container standard below.
            string eenHeeftActiefVeelAdmins = activeConnectionProvider?.DataContainerAlias;

            foreach (KeyValuePair<string, DataContainerMetadata> dataContainerMetadata in databaseMetadata.DataContainersInDisplayOrder)
            {
                if (!dataContainerMetadata.Value.Visible)
                {
                    continue;
                }

                ObjectMetadataModel folderRoot = null;

                // With several containers each one gets a folder keyed and labelled by its name;
                // with one, its catalogs, schemas or objects go straight to the top level.
                if (totalDataContainers > 1)
                {
                    folderRoot = new ObjectMetadataModel(dataContainerMetadata.Key, dataContainerMetadata.Key, folder);

                    containers.Add(folderRoot);
                }

                // Catalogs are sorted by name, and within each catalog the objects are sorted by
                // schema name before being grouped again by schema.
                var catalogGroups =
                    dataContainerMetadata
                    .Value
                    .GroupBy(k => k.Value.CatalogName, v => v)
                    .Select(v => new { CatalogName = v.Key, Count = v.Count(), Objects = v.OrderBy(s => s.Value.SchemaName) })
                    .OrderBy(k => k.CatalogName);

                int catalogs = catalogGroups.Count();

                foreach (var catalogGroup in catalogGroups)
                {
                    ObjectMetadataModel catalogFolderRoot = null;

                    // A catalog folder appears only for a non-empty name when the container holds
                    // more than one catalog group; a single catalog adds no folder level.
                    if (!string.IsNullOrEmpty(catalogGroup.CatalogName) && catalogs > 1)
                    {
                        catalogFolderRoot = new ObjectMetadataModel(null, catalogGroup.CatalogName, catalog);

                        ObjectMetadataModel rootFolder = folderRoot;

                        if (rootFolder != null)
                        {
                            folderRoot.Nodes.Add(catalogFolderRoot);
                        }
                        else
                        {
                            containers.Add(catalogFolderRoot);
                        }
                    }

                    var schemaGroups =
                        catalogGroup
                        .Objects
                        .GroupBy(k => k.Value.SchemaName, v => v)
                        .Select(v => new { SchemaName = v.Key, Count = v.Count(), Objects = v.OrderBy(s => s.Value.TableName) })
                        .OrderBy(k => k.SchemaName);

                    int schemas = schemaGroups.Count();

                    foreach (var schemaGroup in schemaGroups)
                    {
                        ObjectMetadataModel schemaFolderRoot = null;

                        // Same rule per catalog: for example one unnamed catalog holding schemas
                        // dbo and sales yields two schema folders, while a lone schema adds no
                        // folder.
                        if (!string.IsNullOrEmpty(schemaGroup.SchemaName) && schemas > 1)
                        {
                            schemaFolderRoot = new ObjectMetadataModel(null, schemaGroup.SchemaName, schema);

                            var rootFolder = catalogFolderRoot ?? folderRoot;

                            if (rootFolder != null)
                            {
                                rootFolder.Nodes.Add(schemaFolderRoot);
                            }
                            else
                            {
                                containers.Add(schemaFolderRoot);
                            }
                        }

                        foreach (var o in schemaGroup.Objects)
                        {
                            string value;

                            // A description is translated and appended in brackets, for example
                            // Orders (Customer orders); without one the label is the bare table
                            // name.
                            if (!string.IsNullOrEmpty(o.Value.Description))
                            {
                                string translation = Draritix.Basics.Helpers.Translations.GetTranslation(
                                    gs,
                                    eo,
                                    o.Value.Description);

                                value = o.Value.TableName + " (" + translation + ")";
                            }
                            else
                            {
                                value = o.Value.TableName;
                            }

                            string type;

                            // Exact, case-sensitive string matches; any other TableType value,
                            // such as "Table", becomes unknown.
                            switch (o.Value.TableType)
                            {
                                case "table":
                                case "system table":
                                case "base table":
                                    type = table;
                                    break;
                                case "tablefunction":
                                    type = tableFunction;
                                    break;
                                case "view":
                                case "system view":
                                case "base view":
                                    type = view;
                                    break;
                                case "trigger":
                                    type = trigger;
                                    break;
                                case "function":
                                    type = function;
                                    break;
                                case "procedure":
                                    type = procedure;
                                    break;
                                case "package":
                                    type = package;
                                    break;
                                default:
                                    type = unknown;
                                    break;
                            }

                            string fullQualifiedName;

                            string tableName =
                                o.Value.CallSafeName.IfNullOrEmpty(o.Value.GetFullQualifiedName(gs, eo, null));

                            // Standard means the container's provider is an
                            // IConnectionDataProvider and either there is no active alias or this
                            // container is the active one.
                            bool standard =
                                dataContainerMetadata.Value.OriginatingProvider is IConnectionDataProvider &&
                                (eenHeeftActiefVeelAdmins == null ||
                                 dataContainerMetadata.Key == eenHeeftActiefVeelAdmins);

                            string postfix = standard
                                           ? null
                                           : dataContainerMetadata.Key;

                            // Non-standard objects get the container key appended, so for
                            // container X the name becomes the qualified name followed by "@X".
                            if (!string.IsNullOrEmpty(postfix))
                            {
                                fullQualifiedName = o.Value.GetFullQualifiedName(gs, eo, null) + "@" + postfix;
                            }
                            else
                            {
                                fullQualifiedName = o.Value.GetFullQualifiedName(gs, eo, null);
                            }

                            ObjectMetadataModel model =
                                new ObjectMetadataModel(fullQualifiedName, value, type);

                            // The tooltip is set only when non-empty, and it is translated the
                            // same way as the description.
                            string toolTipText = o.Value.ToolTipText();

                            if (!string.IsNullOrEmpty(toolTipText))
                            {
                                model.ToolTipText =
                                    Draritix.Basics.Helpers.Translations.GetTranslation(
                                        gs,
                                        eo,
                                        toolTipText);
                            }

                            // The leaf goes under the innermost folder created above, or to the
                            // top level when no folder level exists.
                            var rootFolder = schemaFolderRoot ?? catalogFolderRoot ?? folderRoot;

                            if (rootFolder != null)
                            {
                                rootFolder.Nodes.Add(model);
                            }
                            else
                            {
                                containers.Add(model);
                            }
                        }
                    }
                }
            }

            // Top-level nodes follow the display order of the containers, with their children
            // ordered as sorted above.
            return new AvailableObjectsModel(containers);
        }
    }
}
