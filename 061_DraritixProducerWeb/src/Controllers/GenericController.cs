/*
 * Serves generic list, detail, edit, insert, delete, search, picklist and file screens for any
 * application and module pair, using the column layouts that DatabaseCache returns for each
 * control type. Link and Embedded turn a short action word plus positional parameters into a
 * controller, action and route values model, which the Home or Embedded view receives. Read
 * actions either describe the query with a QueryObject and call the connection manager's Fetch, or
 * build SQL text with named parameters for the passthrough calls. Either way, a dictionary from
 * result position to column name tells ExtractRowsFromResult how to map the fetched values.
 * SaveInsertOrEdit and DeleteList hand validation failures to the next request through the
 * TempData keys "PreviousModel" and "ERROR_MESSAGE", which Edit, New and ListInternal read back.
 * Most actions record their arguments in the exception's Data and report through
 * HandleUnexpectedException before rethrowing or returning a JSON error.
 */
using Draritix.Basics;
using Draritix.Producer.Data;
using Draritix.Data;
using Draritix.Producer.Web;
using Draritix.Producer.Web.Models;
using Draritix.Web;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Newtonsoft.Json;

namespace Draritix.Producer.Web.Controllers
{
    /// <summary>
    /// Declared on the class, so this authorization attribute applies to every public action below.
    /// </summary>
    [ActiveSessionAuthorize]
    public class GenericController : BaseController
    {
        /// <summary>
        /// Model error key that SaveInsertOrEdit uses when a ValidationException comes back from an
        /// update or insert. The message is reported under this fixed name rather than under a
        /// column name.
        /// </summary>
        private const string USER_RESPONSE = "USER_RESPONSE";

        /// <summary>
        /// Operator tokens that sit between the bracketed column name and the bracketed value(s) of
        /// a filter part, as in "[name]like[jan]" or "[age]bet[18][30]". The switches compare them
        /// as exact, case-sensitive strings. Between and NotBetween are accepted only by the
        /// two-value branch; every other token only by the one-value branch.
        /// </summary>
        private const string Like = "like";
        private const string LessThanOrEqual = "lteq";
        private const string Between = "bet";
        private const string NotBetween = "nbet";
        private const string EqualTo = "eq";
        private const string NotEqualTo = "neq";
        private const string GreaterThan = "gt";
        private const string GreaterThanOrEqual = "gteq";
        private const string LessThan = "lt";
        private const string NotLike = "nlike";

        /// <summary>
        /// Matches one-value filter parts. Replace rewrites "[price]gt[10]" to "price\ngt\n10". The
        /// groups are greedy and the pattern is not anchored, so any text outside the brackets
        /// stays in the output: "x[a]eq[b]" becomes "xa\neq\nb". A two-value part such as
        /// "[a]bet[1][5]" also matches here, with name "a]bet[1", an empty op and val "5". For that
        /// reason the two-value pattern must be tried first.
        /// </summary>
        private readonly Regex _filterRegex =
            new Regex(@"\[(?<name>(.*))\](?<op>(.*))\[(?<val>(.*))\]");

        /// <summary>
        /// Matches two-value filter parts. "[age]bet[18][30]" becomes "age\nbet\n18\n30". Because
        /// it runs first, a part like "[a]eq[1][2]" is read as two values with the operator eq, and
        /// the two-value operator switch then rejects it.
        /// </summary>
        private readonly Regex _filter2Regex =
            new Regex(@"\[(?<name>(.*))\](?<op>(.*))\[(?<val>(.*))\]\[(?<val2>(.*))\]");

        /// <summary>
        /// An identifier must start with a letter or underscore and may go on with letters, digits,
        /// underscore, '$', '#' and '.'. So "orders.total" and "col$1" pass, while "1abc", "a b" or
        /// anything with quotes, semicolons or parentheses fails.
        /// </summary>
        private static readonly Regex _identifierRegex =
            new Regex(@"^[A-Za-z_][A-Za-z0-9_$#\.]*$");

        /// <summary>
        /// Validates names before they are placed into a QueryObject column or spliced into SQL
        /// text. A null or empty identifier passes without error. A non-matching one throws
        /// ArgumentException, which the calling action's catch turns into its usual error result.
        /// </summary>
        private static void CheckIdentifier(string identifier)
        {
            if (!string.IsNullOrEmpty(identifier) && !_identifierRegex.IsMatch(identifier))
            {
                throw new ArgumentException(StringifyFormat.FormatSafe("Invalid identifier '{0}'.", identifier));
            }
        }

        /// <summary>
        /// Writes one trace entry with the fixed code itgenacr030. The message text is formatted
        /// from the action name and the passed parameter values, so the trace shows which generic
        /// action ran for which application.
        /// </summary>
        private void ShowCallInformation(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string action, string par1 = null, string par2 = null, string par3 = null, string par4 = null
        )
        {
            DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Executing action Generic.{0}, pars: {1}.", action, par1, par2, par3), "itgenacr030");
        }

        /// <summary>
        /// Gets a model of a link to perform some action.
        /// </summary>
        /// <returns></returns>
        public ViewResult Link(string actionToRedirect, string par1, string par2, string par3, string par4, string par5, string par6, string par7, string par8)

        {
            // The GlobalState is built from the session id and a label naming the action. It is
            // passed, together with the options, into every helper, trace and exception call of
            // this action.
            var owner = GlobalState.FromAspNetFramework(Helpers.State.SessionId, "Link");
            // The options stay null for the whole action. Among the actions here, only
            // SaveInsertOrEdit builds real options from the request.
            const ExecutionOptions executionOptions = null;

            try
            {
                var model = new GenericHomeModel();

                // With no action word, the model points at the module overview (Generic/All) and
                // RouteValues is left unset.
                if (string.IsNullOrEmpty(actionToRedirect))
                {
                    model.Action = "All";
                    model.Controller = "Generic";
                }
                else
                {
                    // Lowercasing makes the action word case-insensitive, so "List", "LIST" and
                    // "list" all reach the same case.
                    actionToRedirect = actionToRedirect.ToLower();

                    // The dictionary is attached to the model before the switch, and each case
                    // fills it in place. Cases that add nothing, such as "home", leave an empty
                    // dictionary behind.
                    var routeValues = new RouteValueDictionary();
                    model.RouteValues = routeValues;

                    switch (actionToRedirect)
                    {
                        case "home":

                            model.Controller = "Generic";
                            model.Action = "All";
                            break;

                        case "list":

                            model.Controller = "Generic";
                            model.Action = "List";

                            // An empty value or "-" means the default of 10 rows. Any other text
                            // goes through Convert.ToInt32, which throws on non-numeric input; the
                            // catch below reports that and rethrows. Example: par5 "25" gives 25,
                            // and par5 "-" gives 10.
                            var rowsPerPage = !string.IsNullOrEmpty(par5)
                                                  ? par5.Equals("-")
                                                        ? 10
                                                        : Convert.ToInt32(par5)
                                                  : 10;
                            // Zero-based page number, defaulting to 0 for an empty value or "-".
                            // ListInternal multiplies it by the row count to get the start index.
                            var currentPage = !string.IsNullOrEmpty(par6)
                                                  ? par6.Equals("-")
                                                        ? 0
                                                        : Convert.ToInt32(par6)
                                                  : 0;

                            // These key names match the parameter names of List and ListContent.
                            // The "-" placeholders in par3 and par4 are passed on unchanged,
                            // because ListInternal treats "-" as no filter and no sorting.
                            routeValues.AddSafe(owner, executionOptions, "application", par1);
                            routeValues.AddSafe(owner, executionOptions, "module", par2);
                            routeValues.AddSafe(owner, executionOptions, "filter", par3);
                            routeValues.AddSafe(owner, executionOptions, "sorting", par4);                            
                            routeValues.AddSafe(owner, executionOptions, "rowsPerPage", rowsPerPage);
                            routeValues.AddSafe(owner, executionOptions,"currentPage", currentPage);

                            break;

                        // "details" takes par3 as a comma-separated key list, which
                        // ExtractPrimaryKeys in the Details action splits. "detail", "copy" and
                        // "edit" pass a single key under "primaryKey" instead.
                        case "details":

                            model.Controller = "Generic";
                            model.Action = "Details";

                            routeValues.AddSafe(owner, executionOptions, "application", par1);
                            routeValues.AddSafe(owner, executionOptions, "module", par2);
                            routeValues.AddSafe(owner, executionOptions, "primaryKeys", par3);

                            break;

                        case "detail":

                            model.Controller = "Generic";
                            model.Action = "Detail";

                            routeValues.AddSafe(owner, executionOptions, "application", par1);
                            routeValues.AddSafe(owner, executionOptions, "module", par2);
                            routeValues.AddSafe(owner, executionOptions, "primaryKey", par3);

                            break;

                        // A new record needs only the application and module; there is no key yet.
                        case "new":

                            model.Controller = "Generic";
                            model.Action = "New";

                            routeValues.AddSafe(owner, executionOptions, "application", par1);
                            routeValues.AddSafe(owner, executionOptions, "module", par2);

                            break;

                        case "copy":

                            model.Controller = "Generic";
                            model.Action = "Copy";

                            routeValues.AddSafe(owner, executionOptions, "application", par1);
                            routeValues.AddSafe(owner, executionOptions, "module", par2);
                            routeValues.AddSafe(owner, executionOptions, "primaryKey", par3);

                            break;

                        case "edit":

                            model.Controller = "Generic";
                            model.Action = "Edit";

                            routeValues.AddSafe(owner, executionOptions, "application", par1);
                            routeValues.AddSafe(owner, executionOptions, "module", par2);
                            routeValues.AddSafe(owner, executionOptions, "primaryKey", par3);

                            break;

                        // Reports go to the Reporting controller. par1 names the report and par2
                        // picks the mode. "run" and "parameters" select those actions, and any
                        // other mode, including none, selects ParametersOrRun. A missing report
                        // name throws with code itgengcr015.
                        case "reporting":

                            model.Controller = "Reporting";

                            var report = par1;
                            var mode = par2;
                            // The mode is lowercased only when present. A null mode matches no
                            // case label and so reaches the default branch.
                            if (!string.IsNullOrEmpty(mode))
                            {
                                mode = mode.ToLower();
                            }

                            if (!string.IsNullOrEmpty(report))
                            {
                                switch (mode)
                                {
                                    case "run":

                                        model.Action = "Run";
                                        routeValues.AddSafe(owner, executionOptions, "report", report);

                                        break;

                                    case "parameters":

                                        model.Action = "Parameters";
                                        routeValues.AddSafe(owner, executionOptions, "report", report);

                                        break;

                                    default:

                                        model.Action = "ParametersOrRun";
                                        routeValues.AddSafe(owner, executionOptions, "report", report);

                                        break;
                                }
                            }
                            else
                            {
                                // error
                                throw new DraritixSystemException(owner, executionOptions, "itgengcr015", StringifyFormat.FormatSafe("Parameter 'report' is required for action '{0}'. Please add it.", actionToRedirect));
                            }

                            break;

                        // par3 is a filter in the same "[name]op[value]" syntax; DetailContentFind
                        // uses it to look up a single record.
                        case "detailcontentfind":

                            model.Controller = "Generic";
                            model.Action = "DetailContentFind";

                            routeValues.AddSafe(owner, executionOptions, "application", par1);
                            routeValues.AddSafe(owner, executionOptions, "module", par2);
                            routeValues.AddSafe(owner, executionOptions, "filter", par3);

                            break;

                        // The dashboard action name is taken from par1 as given, and no route
                        // values are added. This case exists only in Link.
                        case "dashboard":

                            model.Controller = "Dashboard";
                            model.Action = par1;

                            break;

                        // Unknown action words throw. The catch below attaches all arguments to
                        // the exception before it is reported and rethrown.
                        default:

                            throw new DraritixSystemException(owner, executionOptions, "itgengcr001", StringifyFormat.FormatSafe("There is no link rerouting for action '{0}'.", actionToRedirect));
                    }
                }

                // The model only describes where to go. The Home view receives it and the target
                // screen is produced by that controller and action.
                ViewData.Model = model;

                return View("Home");
            }
            catch (Exception ex)
            {
                // Every argument is attached to the exception's Data under keys prefixed with the
                // action name. HandleUnexpectedException then reports it, and "throw;" rethrows it
                // with its original stack trace rather than converting it to a JSON error.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-link-action", actionToRedirect);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-link-par1", par1);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-link-par2", par2);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-link-par3", par3);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-link-par4", par4);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-link-par5", par5);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-link-par6", par6);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-link-par7", par7);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-link-par8", par8);

                Utility.Current.HandleUnexpectedException(owner, executionOptions, null, ex);

                throw;
            }
        }

        /// <summary>
        /// Gets a model which can be used for an embedded view for some action.
        /// </summary>
        /// <returns></returns>
        public ViewResult Embedded(string actionToRedirect, string par1, string par2, string par3, string par4, string par5, string par6, string par7, string par8)
        {
            var owner = GlobalState.FromAspNetFramework(Helpers.State.SessionId, "Embedded");
            const ExecutionOptions executionOptions = null;

            try
            {
                // Builds the same kind of route model as Link but hands it to the "Embedded" view.
                var model = new GenericHomeModel();

                if (string.IsNullOrEmpty(actionToRedirect))
                {
                    model.Action = "All";
                    model.Controller = "Generic";
                }
                else
                {
                    actionToRedirect = actionToRedirect.ToLower();

                    var routeValues = new RouteValueDictionary();
                    model.RouteValues = routeValues;

                    // The mapping matches Link except that there is no "dashboard" case, so that
                    // word reaches the default branch and throws with code itgengcr003. The error
                    // codes of the other failures also differ from Link's.
                    switch (actionToRedirect)
                    {
                        case "home":

                            model.Controller = "Generic";
                            model.Action = "All";
                            break;

                        case "list":

                            model.Controller = "Generic";
                            model.Action = "List";

                            // Same defaults as in Link: an empty value or "-" gives 10 rows per
                            // page, and page 0.
                            var rowsPerPage = !string.IsNullOrEmpty(par5)
                                                  ? par5.Equals("-")
                                                        ? 10
                                                        : Convert.ToInt32(par5)
                                                  : 10;
                            var currentPage = !string.IsNullOrEmpty(par6)
                                                  ? par6.Equals("-")
                                                        ? 0
                                                        : Convert.ToInt32(par6)
                                                  : 0;

                            routeValues.AddSafe(owner, executionOptions, "application", par1);
                            routeValues.AddSafe(owner, executionOptions, "module", par2);
                            routeValues.AddSafe(owner, executionOptions, "filter", par3);
                            routeValues.AddSafe(owner, executionOptions, "sorting", par4);                            
                            routeValues.AddSafe(owner, executionOptions, "rowsPerPage", rowsPerPage);
                            routeValues.AddSafe(owner, executionOptions,"currentPage", currentPage);

                            break;

                        case "details":

                            model.Controller = "Generic";
                            model.Action = "Details";

                            routeValues.AddSafe(owner, executionOptions, "application", par1);
                            routeValues.AddSafe(owner, executionOptions, "module", par2);
                            routeValues.AddSafe(owner, executionOptions, "primaryKeys", par3);

                            break;

                        case "detail":

                            model.Controller = "Generic";
                            model.Action = "Detail";

                            routeValues.AddSafe(owner, executionOptions, "application", par1);
                            routeValues.AddSafe(owner, executionOptions, "module", par2);
                            routeValues.AddSafe(owner, executionOptions, "primaryKey", par3);

                            break;

                        case "new":

                            model.Controller = "Generic";
                            model.Action = "New";

                            routeValues.AddSafe(owner, executionOptions, "application", par1);
                            routeValues.AddSafe(owner, executionOptions, "module", par2);

                            break;

                        case "copy":

                            model.Controller = "Generic";
                            model.Action = "Copy";

                            routeValues.AddSafe(owner, executionOptions, "application", par1);
                            routeValues.AddSafe(owner, executionOptions, "module", par2);
                            routeValues.AddSafe(owner, executionOptions, "primaryKey", par3);

                            break;

                        case "edit":

                            model.Controller = "Generic";
                            model.Action = "Edit";

                            routeValues.AddSafe(owner, executionOptions, "application", par1);
                            routeValues.AddSafe(owner, executionOptions, "module", par2);
                            routeValues.AddSafe(owner, executionOptions, "primaryKey", par3);

                            break;

                        case "reporting":

                            model.Controller = "Reporting";

                            var report = par1;
                            var mode = par2;
                            if (!string.IsNullOrEmpty(mode))
                            {
                                mode = mode.ToLower();
                            }

                            // A report name is required. Without one, this variant throws with
                            // code itgengcr002 instead of Link's itgengcr015.
                            if (!string.IsNullOrEmpty(report))
                            {
                                switch (mode)
                                {
                                    case "run":

                                        model.Action = "Run";
                                        routeValues.AddSafe(owner, executionOptions, "report", report);

                                        break;

                                    case "parameters":

                                        model.Action = "Parameters";
                                        routeValues.AddSafe(owner, executionOptions, "report", report);

                                        break;

                                    default:

                                        model.Action = "ParametersOrRun";
                                        routeValues.AddSafe(owner, executionOptions, "report", report);

                                        break;
                                }
                            }
                            else
                            {
                                // error
                                throw new DraritixSystemException(owner, executionOptions, "itgengcr002", StringifyFormat.FormatSafe("Missing required parameter 'report' for action '{0}'.", actionToRedirect));
                            }

                            break;

                        case "detailcontentfind":

                            model.Controller = "Generic";
                            model.Action = "DetailContentFind";

                            routeValues.AddSafe(owner, executionOptions, "application", par1);
                            routeValues.AddSafe(owner, executionOptions, "module", par2);
                            routeValues.AddSafe(owner, executionOptions, "filter", par3);

                            break;

                        default:

                            throw new DraritixSystemException(owner, executionOptions, "itgengcr003", StringifyFormat.FormatSafe("There is no link rerouting for action '{0}'.", actionToRedirect));
                    }
                }

                ViewData.Model = model;

                return View("Embedded");
            }
            catch (Exception ex)
            {
                // The arguments are tagged under "embedded" keys so reports from the two entry
                // points can be told apart. The exception is then reported and rethrown.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-embedded-action", actionToRedirect);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-embedded-par1", par1);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-embedded-par2", par2);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-embedded-par3", par3);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-embedded-par4", par4);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-embedded-par5", par5);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-embedded-par6", par6);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-embedded-par7", par7);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-embedded-par8", par8);

                Utility.Current.HandleUnexpectedException(owner, executionOptions, null, ex);

                throw;
            }
        }

        /// <summary>
        /// Gets the object list.
        /// </summary>
        /// <param name="executionOptions"></param>
        /// <param name="application">The application.</param>
        /// <param name="module">The module.</param>
        /// <param name="filter"></param>
        /// <param name="currentPage">Results of page.</param>
        /// <param name="sorting"></param>
        /// <param name="rowsPerPage">The rows per page.</param>
        /// <param name="owner"></param>
        /// <returns></returns>
        public ActionResult List(GlobalState owner, ExecutionOptions executionOptions, string application, string module, string filter, string sorting, int rowsPerPage, int currentPage)
        {
            try
            {
                // The owner and options parameters here are used only for tagging in the catch;
                // ListInternal creates its own GlobalState. With contentOnly false, the full
                // "List" partial is rendered.
                return ListInternal(application, module, filter, sorting, rowsPerPage, currentPage, false);
            }
            catch (Exception ex)
            {
                // Only tags the exception with the request arguments and rethrows. Reporting is
                // left to the code that catches it.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-list-application", application);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-list-module", module);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-list-filter", filter);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-list-sorting", sorting);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-list-rows-per-page", rowsPerPage);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-list-current-page", currentPage);

                throw;
            }
        }

        /// <summary>
        /// Gets the object list.
        /// </summary>
        /// <param name="executionOptions"></param>
        /// <param name="application">The application.</param>
        /// <param name="module">The module.</param>
        /// <param name="filter"></param>
        /// <param name="currentPage">Results of page.</param>
        /// <param name="sorting"></param>
        /// <param name="rowsPerPage">The rows per page.</param>
        /// <param name="owner"></param>
        /// <returns></returns>
        public ActionResult ListContent(GlobalState owner, ExecutionOptions executionOptions, string application, string module, string filter, string sorting, int rowsPerPage, int currentPage)
        {
            try
            {
                // Same query as List, but contentOnly true selects the "ListContent" partial.
                return ListInternal(application, module, filter, sorting, rowsPerPage, currentPage, true);
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-list-content-application", application);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-list-content-module", module);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-list-content-filter", filter);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-list-content-sorting", sorting);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-list-content-rows-per-page", rowsPerPage);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-list-content-current-page", currentPage);

                throw;
            }
        }

        /// <summary>
        /// Gets the object list.
        /// </summary>
        /// <returns></returns>
        private ActionResult ListInternal(string application, string module, string filter, string sorting, int rowsPerPage, int currentPage, bool contentOnly)
        {
            var owner = GlobalState.FromAspNetFramework(Helpers.State.SessionId, "ListInternal");
            const ExecutionOptions executionOptions = null;

            try
            {
                // DeleteList stores a validation message under this TempData key before
                // redirecting here. Reading TempData consumes the entry, so the message is shown
                // once, as a model error under the name itgengcr016.
                var errorMessage = TempData["ERROR_MESSAGE"] as string;
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    string errorField = "itgengcr016";
                    AddModelError(owner, executionOptions, errorField, errorMessage);
                }

                // Only the application, module and filter are passed to the trace, not sorting or
                // paging.
                ShowCallInformation(owner, executionOptions, "List", application, module, filter);

                // perform query
                var model = new GenericListModel(application, module, filter, sorting, rowsPerPage, currentPage)
                                {
                                    Layout = DatabaseCache.Current.GetColumnInfo(owner, executionOptions, ControlType.List, application, module),
                                    RowsPerPage = rowsPerPage
                                };

                // Each column's Sorting value is its own name, and the column equal to the current
                // sorting gets " desc" appended. With sorting "name", the name column gets "name
                // desc"; with sorting "name desc", no column name equals it, so name gets plain
                // "name" again. Each column therefore alternates between ascending and descending.
                foreach (var column in model.Layout.Columns)
                {
                    column.Sorting = column.Name + (column.Name.Equals(sorting) ? " desc" : "");
                }

                // A layout without columns skips the query, and the model is rendered without
                // rows, counts or pages.
                if (model.Layout.Columns.Count > 0)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "Create SQL statement on '" + model.Layout.ViewName + "'.", "itgenacr031");

                    // fetchPositions maps each result position to a column name in the order
                    // fields are added to entityFieldCollection. ExtractRowsFromResult later uses
                    // it to place the fetched values. Both start empty, and the collection carries
                    // the view name and primary key field.
                    int index = 0;
                    Dictionary<int, string> fetchPositions = new Dictionary<int, string>();

                    EntityFieldCollection entityFieldCollection = new DynamicEntityFieldCollection(owner, executionOptions, model.Layout.ViewName, new DatabaseColumn[0], model.Layout.PrimaryKeyField);

                    bool primaryKeyFieldSelected = false;
                    bool naturalKeyFieldSelected = false;

                    foreach (var column in model.Layout.Columns)
                    {
                        // A column is fetched when it is the primary key, the natural key, or
                        // shown in the list and not a file control. Because && binds tighter than
                        // ||, a key column is fetched even when it is hidden or a file. Names
                        // compare case-insensitively here.
                        if (string.Equals(column.Name, model.Layout.PrimaryKeyField, StringComparison.OrdinalIgnoreCase) || string.Equals(column.Name, model.Layout.NaturalKeyField, StringComparison.OrdinalIgnoreCase) ||
                            column.ShowInList && column.DisplayControl != "file")
                        {
                            entityFieldCollection.Add(owner, executionOptions, column.Name, new DatabaseColumn(owner, executionOptions, name: column.Name, dotnetDataType: column.DotnetDataType));
                            fetchPositions.AddSafe(owner, executionOptions, index, column.Name);
                            index++;

                            if (string.Equals(column.Name, model.Layout.PrimaryKeyField, StringComparison.OrdinalIgnoreCase))
                            {
                                primaryKeyFieldSelected = true;
                            }

                            if (string.Equals(column.Name, model.Layout.NaturalKeyField, StringComparison.OrdinalIgnoreCase))
                            {
                                naturalKeyFieldSelected = true;
                            }
                        }
                    }

                    // When the layout lists no key column, the primary key, and then the natural
                    // key, are appended after the layout columns so positions stay consecutive.
                    // Example: visible columns name and city with key "id" give {0:name, 1:city,
                    // 2:id}.
                    if (!primaryKeyFieldSelected && model.Layout.PrimaryKeyField != null)
                    {
                        entityFieldCollection.Add(owner, executionOptions, model.Layout.PrimaryKeyField, new DatabaseColumn(owner, executionOptions, name: model.Layout.PrimaryKeyField));
                        fetchPositions.AddSafe(owner, executionOptions, index, model.Layout.PrimaryKeyField);
                        index++;
                    }

                    if (!naturalKeyFieldSelected && model.Layout.NaturalKeyField != null)
                    {
                        entityFieldCollection.Add(owner, executionOptions, model.Layout.NaturalKeyField, new DatabaseColumn(owner, executionOptions, name: model.Layout.NaturalKeyField));
                        fetchPositions.AddSafe(owner, executionOptions, index, model.Layout.NaturalKeyField);
                        index++;
                    }

                    // The QueryObject gathers the filters, sort order and paging that Fetch
                    // applies. The filter values stay as strings; no SQL text is built in this
                    // method.
                    var parameters = new ParameterList();
                    var queryObject = new QueryObject();

                    // "-" is the no-filter placeholder that Link produces. Parts are separated by
                    // ';', as in "[name]like[jan];[age]bet[18][30]", and each part is parsed on
                    // its own.
                    if (!string.IsNullOrEmpty(filter) && !filter.Equals("-"))
                    {
                        string[] filterParts = filter.Split(';');
                        if (filterParts.Length > 0)
                        {
                            int filterIndex = 0;

                            bool first = true;
                            foreach (string filterPart in filterParts)
                            {
                                // Replace returns the input unchanged when nothing matches, so a
                                // result different from the part means the two-value pattern
                                // matched. The '\n' in the replacement then splits it into the
                                // name, operator and both values.
                                var filterReplaced = _filter2Regex.Replace(filterPart, "${name}\n${op}\n${val}\n${val2}");
                                if (!string.IsNullOrEmpty(filterReplaced) && !filterReplaced.Equals(filterPart))
                                {
                                    // Index 0 is the name, 1 the operator, 2 and 3 the values.
                                    // Text outside the brackets stays attached to the name or to
                                    // the last value.
                                    var filterValues = filterReplaced.Split('\n');

                                    if (first)
                                    {
                                        first = false;
                                    }

                                    CompareOperator op;
                                    var operatorSymbol = filterValues[1];

                                    // Only "bet" and "nbet" take two values. Any other operator
                                    // here, for example eq with two bracketed values, throws with
                                    // code itgengcr004 and ends the whole request.
                                    switch (operatorSymbol)
                                    {
                                        case Between:
                                            op = CompareOperator.Between;
                                            break;
                                        case NotBetween:
                                            op = CompareOperator.NotBetween;
                                            break;
                                        default:
                                            throw new DraritixSystemException(owner, executionOptions, "itgengcr004", "Unknown operator '" + operatorSymbol + "' for two value parameters.");
                                    }

                                    // The name is checked after the operator. An invalid name
                                    // throws ArgumentException, which the catch at the end of this
                                    // method turns into a JSON error.
                                    CheckIdentifier(filterValues[0]);

                                    // Between filters get both bounds as the raw strings from the
                                    // filter part; converting them is left to the data layer.
                                    queryObject.AddFilter(owner, executionOptions, new DatabaseColumn(owner, executionOptions, name: filterValues[0]), op, filterValues[2], filterValues[3]);
                                }
                                else
                                {
                                    // Falls back to the one-value pattern. A part that matches
                                    // neither pattern, such as "name=jan", adds no filter and
                                    // causes no error.
                                    filterReplaced = _filterRegex.Replace(filterPart, "${name}\n${op}\n${val}");
                                    if (!string.IsNullOrEmpty(filterReplaced) && !filterReplaced.Equals(filterPart))
                                    {
                                        var filterValues = filterReplaced.Split('\n');
                                        if (first)
                                        {
                                            first = false;
                                        }

                                        CompareOperator op;
                                        var operatorSymbol = filterValues[1];

                                        // Maps the one-value tokens onto CompareOperator values.
                                        // An unknown token throws with code itgengcr005.
                                        switch (operatorSymbol)
                                        {
                                            case EqualTo:
                                                op = CompareOperator.Equals;
                                                break;
                                            case NotEqualTo:
                                                op = CompareOperator.NotEqual;
                                                break;
                                            case GreaterThan:
                                                op = CompareOperator.MoreThan;
                                                break;
                                            case GreaterThanOrEqual:
                                                op = CompareOperator.MoreThanOrEqual;
                                                break;
                                            case LessThan:
                                                op = CompareOperator.LessThan;
                                                break;
                                            case LessThanOrEqual:
                                                op = CompareOperator.LessThanOrEqual;
                                                break;
                                            case Like:
                                                op = CompareOperator.Like;
                                                break;
                                            case NotLike:
                                                op = CompareOperator.NotLike;
                                                break;
                                            default:
                                                throw new DraritixSystemException(owner, executionOptions, "itgengcr005", "Unknown operator '" + operatorSymbol + "'.");
                                        }

                                        CheckIdentifier(filterValues[0]);

                                        // For like and not like, the value is passed through the
                                        // connection manager's named format, so the data layer
                                        // decides how the wildcard pattern is built.
                                        // DetailContentFind instead wraps the value in '%' itself.
                                        if (op.Equals( CompareOperator.Like) || op.Equals( CompareOperator.NotLike))
                                        {
                                            queryObject.AddFilter(owner, executionOptions, new DatabaseColumn(owner, executionOptions, name: filterValues[0]), op, DataContext.Current.ConnectionManager.GetFormat(owner, executionOptions, "ANSI_SQL_SURROUND_WITH_LIKE_WILDCARD", filterValues[2]));
                                        }
                                        else
                                        {
                                            queryObject.AddFilter(owner, executionOptions, new DatabaseColumn(owner, executionOptions, name: filterValues[0]), op, filterValues[2]);
                                        }

                                        filterIndex++;
                                    }
                                }
                            }
                        }
                    }

                    // Sorting is a comma-separated list, "-" meaning none. A part with exactly two
                    // space-separated tokens is a column and direction: "desc" in any case sorts
                    // descending, and any other word ascending. Any other part is used whole as
                    // the column name. So "name" sorts without a direction argument, while "name
                    // desc" with two spaces splits into three tokens and fails CheckIdentifier.
                    if (!string.IsNullOrEmpty(sorting) && !sorting.Equals("-"))
                    {
                        var sortingParts = sorting.Split(',');
                        if (sortingParts.Length > 0)
                        {
                            foreach (var sortingPart in sortingParts)
                            {
                                var fieldSortingParts = sortingPart.Split(' ');
                                if (fieldSortingParts.Length.Equals(2))
                                {
                                    CheckIdentifier(fieldSortingParts[0]);
                                    queryObject.AddSort(new DatabaseColumn(owner, executionOptions, name: fieldSortingParts[0]), string.Equals(fieldSortingParts[1], "desc", StringComparison.OrdinalIgnoreCase) ? SortDirection.Descending : SortDirection.Ascending);
                                }
                                else
                                {
                                    CheckIdentifier(sortingPart);
                                    queryObject.AddSort(new DatabaseColumn(owner, executionOptions, name: sortingPart));
                                }
                            }
                        }
                    }

                    // Page 2 with 10 rows per page starts at row 20, and CurrentPage is then 20 /
                    // 10 = 2. A rowsPerPage of 0 makes the division throw, and the catch below
                    // returns that as a JSON error.
                    var startIndex = currentPage * model.RowsPerPage;
                    model.CurrentPage = (int)startIndex / model.RowsPerPage;

                    queryObject.StartIndex = startIndex;
                    queryObject.NumberOfRows = model.RowsPerPage;

                    // Fetch reads the fields in entityFieldCollection with the query object's
                    // filters, sort and paging. The total row count without paging is read from
                    // the query object afterwards.
                    var resultSet = DataContext.Current.ConnectionManager.Fetch(owner, executionOptions, entityFieldCollection, queryObject, null, false, false, 0, true);

                    model.RowCount = queryObject.CountUnPaged;
                    // Rounds the page count up. 45 rows at 10 per page give 4 + 1 = 5 pages, while
                    // 40 rows give exactly 4.
                    model.TotalPages = queryObject.CountUnPaged / model.RowsPerPage + ((model.RowCount % model.RowsPerPage) > 0 ? 1 : 0);

                    // fetchPositions tells the extractor which column each result position holds.
                    // The columns it actually matched come back through fetchedColumns.
                    model.Rows = Utility.Current.ExtractRowsFromResult(owner, executionOptions, resultSet, model.Layout, fetchPositions, out var fetchedColumns);
                    model.FetchedColumns = fetchedColumns;
                }

                ViewData.Model = model;

                // Both entry points share this query and differ only in which partial view is
                // rendered.
                return PartialView(contentOnly ? "ListContent" : "List");
            }
            catch (Exception ex)
            {
                // Failures are reported and returned as a JSON error instead of being rethrown.
                Utility.Current.HandleUnexpectedException(owner, executionOptions, null, ex);

                return this.JsonError(owner, executionOptions, ex);
            }
        }


        /// <summary>
        /// Gets the object list based on the supplied action.
        /// </summary>
        /// <returns></returns>
        public ActionResult ListActions(string application, string module, string filter, string sorting, int rowsPerPage, int currentPage, string request)
        {
            var owner = GlobalState.FromAspNetFramework(Helpers.State.SessionId, "ListActions");
            const ExecutionOptions executionOptions = null;

            try
            {
                // The request word is case-insensitive. Both accepted values store the current URL
                // under "redirectUrl" before redirecting. ExtractPrimaryKeys in Details or
                // DeleteList then reads the selected keys from that URL's "sel…" parameters. An
                // empty or unknown word throws with code itgengcr006 and comes back as a JSON
                // error.
                if (!string.IsNullOrEmpty(request))
                {
                    switch (request.ToLower())
                    {
                        case "details":

                            TempData["redirectUrl"] = Request.Url;

                            return RedirectToAction("Details");

                        case "delete":

                            TempData["redirectUrl"] = Request.Url;

                            return RedirectToAction("DeleteList");
                    }
                }

                throw new DraritixSystemException(owner, executionOptions, "itgengcr006", StringifyFormat.FormatSafe("Invalid action '{0}'.", request));
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-list-actions-application", application);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-list-actions-module", module);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-list-actions-filter", filter);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-list-actions-sorting", sorting);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-list-actions-rows-per-page", rowsPerPage);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-list-actions-current-page", currentPage);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-list-actions-request", request);

                Utility.Current.HandleUnexpectedException(owner, executionOptions, null, ex);

                return this.JsonError(owner, executionOptions, ex);
            }
        }

        /// <summary>
        /// Deletes a selection of records in a list.
        /// </summary>
        /// <returns></returns>
        public ActionResult DeleteList(string application, string module)
        {
            var owner = GlobalState.FromAspNetFramework(Helpers.State.SessionId, "DeleteList");
            const ExecutionOptions executionOptions = null;

            try
            {
                // Selected keys come from the "primaryKeys" route value or, when that is empty,
                // from the URL ListActions stored.
                ShowCallInformation(owner, executionOptions, "DeleteList", application, module);

                var model = new GenericDetailsModel(application, module);

                // extract primary keys
                model.PrimaryKeys = ExtractPrimaryKeys(owner, executionOptions, RouteData.Values["primaryKeys"] as string);

                // The List layout supplies the view name and primary key field for the delete
                // statement.
                model.Columns = DatabaseCache.Current.GetColumnInfo(owner, executionOptions, ControlType.List, application, module);
                if (model.Columns.Columns.Count > 0)
                {
                    var parameters = new ParameterList();
                    var whereClause = new StringBuilder();
                    // With one key the text becomes "where id = :w1". With three keys it becomes
                    // "where id  in (:w1,:w2,:w3)". Only the placeholder names go into the SQL,
                    // and the key values travel as parameters.
                    whereClause.AppendFormat("where {0} ", model.Columns.PrimaryKeyField);

                    if (model.PrimaryKeys.Count == 1)
                    {
                        whereClause.AppendFormat("= ", model.Columns.PrimaryKeyField);
                    }
                    else
                    {
                        whereClause.AppendFormat(" in (", model.Columns.PrimaryKeyField);
                    }

                    var first = true;
                    var index = 1;
                    foreach (var primaryKey in model.PrimaryKeys)
                    {
                        if (first)
                        {
                            first = false;
                        }
                        else
                        {
                            whereClause.Append(",");
                        }

                        // Parameters are numbered from w1 and carry no type, so the key strings
                        // are passed as they are.
                        var parameterName = "w" + index;
                        whereClause.AppendFormat(":{0}", parameterName);
                        parameters.Add(owner, executionOptions, parameterName, null, primaryKey);

                        index++;
                    }

                    if (model.PrimaryKeys.Count != 1)
                    {
                        whereClause.Append(")");
                    }

                    var whereClauseWithValues = whereClause.ToString();
                    string tableName = model.Columns.ViewName;

                    // The statement deletes from the layout's view, and the view name is also
                    // passed as tableName.
                    var updateStatement = "delete " + model.Columns.ViewName + " " + whereClauseWithValues;

                    // A ValidationException from the delete is not an error here. Its message goes
                    // to TempData for ListInternal to show after the redirect. Any other exception
                    // reaches the outer catch.
                    try
                    {
                        long? rowCount = DataContext.Current.ConnectionManager.PassthroughSqlAction(owner, executionOptions, updateStatement, parameters, tableName: tableName);
                    }
                    catch (ValidationException dee)
                    {
                        TempData["ERROR_MESSAGE"] = dee.ErrorMessage;
                    }
                }

                // Reached after any delete attempt, successful or not, and also when the layout
                // has no columns.
                return RedirectToAction("List");
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(owner, executionOptions, null, ex);
                
                return this.JsonError(owner, executionOptions, ex);
            }
        }

        /// <summary>
        /// Gets the object details
        /// </summary>
        /// <returns></returns>
        public ActionResult Details(string application, string module, string primaryKeys)
        {
            var owner = GlobalState.FromAspNetFramework(Helpers.State.SessionId, "Details");
            const ExecutionOptions executionOptions = null;

            try
            {
                ShowCallInformation(owner, executionOptions, "Details", application, module, primaryKeys);

                // Layout and Columns are both loaded with the Detail control type. Layout drives
                // which fields are fetched, while Columns supplies the key field and view name
                // used in the SQL text.
                var model = new GenericDetailsModel(application, module)
                            {
                                Layout = DatabaseCache.Current.GetColumnInfo(owner, executionOptions, ControlType.Detail, application, module)
                            };

                // extract primary keys
                model.PrimaryKeys = ExtractPrimaryKeys(owner, executionOptions, primaryKeys);

                model.Columns = DatabaseCache.Current.GetColumnInfo(owner, executionOptions, ControlType.Detail, application, module);

                if (model.Columns.Columns.Count > 0)
                {
                    var parameters = new ParameterList();

                    int index = 0;
                    Dictionary<int, string> fetchPositions = new Dictionary<int, string>();
                    // Non-file columns are fetched in layout order. The primary key and, if
                    // defined, the natural key are appended when missing, so the row can be
                    // identified and labelled.
                    foreach (var column in model.Layout.Columns)
                    {
                        if (column.DisplayControl != "file")
                        {
                            fetchPositions.AddSafe(owner, executionOptions, index++, column.Name);
                        }
                    }

                    if (!fetchPositions.ContainsValue(model.Layout.PrimaryKeyField))
                    {
                        fetchPositions.AddSafe(owner, executionOptions, index++, model.Layout.PrimaryKeyField);
                    }

                    if (!string.IsNullOrEmpty(model.Layout.NaturalKeyField) && !fetchPositions.ContainsValue(model.Layout.NaturalKeyField))
                    {
                        fetchPositions.AddSafe(owner, executionOptions, index++, model.Layout.NaturalKeyField);
                    }

                    // also relations are needed to do cross link navigation.
                    foreach (var relation in model.Layout.Relations)
                    {
                        // Only many-to-one relations contribute a field here, whereas
                        // DetailInternal appends the source field of every relation not already
                        // selected.
                        if (relation.Direction == RelationDirection.ManyToOne)
                        {
                            fetchPositions.AddOrKeep(owner, executionOptions, index++, relation.Source.FieldName);
                        }
                    }

                    // The select list is built from the same fetchPositions that
                    // ExtractRowsFromResult later uses to read the rows back.
                    var selectClause = Utility.Current.CreateSelectClause(fetchPositions);
                    var whereClause = new StringBuilder();
                    // The where clause has the same shape as in DeleteList: "= :w1" for one key,
                    // or " in (:w1,:w2,…)" for several.
                    whereClause.AppendFormat("where {0} ", model.Columns.PrimaryKeyField);

                    if (model.PrimaryKeys.Count == 1)
                    {
                        whereClause.AppendFormat("= ", model.Columns.PrimaryKeyField);
                    }
                    else
                    {
                        whereClause.AppendFormat(" in (", model.Columns.PrimaryKeyField);
                    }

                    var first = true;
                    var par = 1;
                    foreach (var primaryKey in model.PrimaryKeys)
                    {
                        if (first)
                        {
                            first = false;
                        }
                        else
                        {
                            whereClause.Append(",");
                        }

                        var parameterName = "w" + par;
                        whereClause.AppendFormat(":{0}", parameterName);
                        // Unlike DeleteList, each key parameter is declared "decimal", although
                        // the values themselves are the strings that ExtractPrimaryKeys returned.
                        parameters.Add(owner, executionOptions, parameterName, "decimal", primaryKey);

                        par++;
                    }

                    if (model.PrimaryKeys.Count != 1)
                    {
                        whereClause.Append(")");
                    }

                    var whereClauseWithValues = whereClause.ToString();
                    var statement = "select " + selectClause + " from " + model.Columns.ViewName + " " + whereClauseWithValues;

                    // When no row matches, Rows and FetchedColumns are left as the model
                    // constructor set them.
                    var resultSet1 = DataContext.Current.ActionProcedures.PassthroughSqlActionTable(owner, executionOptions, statement, parameters);
                    if (resultSet1.Data.Count > 0)
                    {
                        model.Rows = Utility.Current.ExtractRowsFromResult(owner, executionOptions, resultSet1, model.Layout, fetchPositions, out var fetchedColumns);
                        model.FetchedColumns = fetchedColumns;
                    }
                }

                // The queried keys are collected with ", " as the separator argument into
                // ReturnLinkPkString for the view.
                var queriedPrimaryKeysStringBuilder = new StringBuilder();
                foreach (var primaryKey in model.PrimaryKeys)
                {
                    queriedPrimaryKeysStringBuilder.AppendFormatSeparated("{0}", ", ", primaryKey);
                }

                model.ReturnLinkPkString = queriedPrimaryKeysStringBuilder.ToString();

                ViewData.Model = model;

                return PartialView();
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(owner, executionOptions, null, ex);

                return this.JsonError(owner, executionOptions, ex);
            }
        }

        /// <summary>
        /// Gets the primary key(s) of the user query.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        /// <param name="fromRequest"></param>
        /// <returns></returns>
        private List<object> ExtractPrimaryKeys(GlobalState owner, ExecutionOptions executionOptions, string fromRequest)
        {
            // Keys come from one of two sources. A non-empty argument is split on commas without
            // trimming, so "4,7" gives "4" and "7", while "4, 7" gives "4" and " 7". Otherwise
            // every URL parameter whose name starts with "sel" contributes the rest of its name:
            // "sel12=on" gives "12", and parameter values are ignored. All keys are returned as
            // strings, and the list is empty when nothing matches.
            DraritixTrace.WriteLine(owner, executionOptions, "Extract primary key from '" + fromRequest + "'.", "itgenacr032");

            List<object> pks = new List<object>();

            if (!string.IsNullOrEmpty(fromRequest))
            {
                var pkFields = fromRequest.Split(',');
                foreach (var pkField in pkFields)
                {
                    pks.Add(pkField);
                }
            }
            else
            {
                // get values from history.
                var previousUri = TempData["redirectUrl"] as Uri;
                // TempData "redirectUrl" is set by ListActions. Without it, the parameters of the
                // current request are read instead.
                if (previousUri == null)
                {
                    previousUri = Request.Url;
                }

                Dictionary<string, string> parameters = HttpHelper.ExtractUrlParametersFromUrl(owner, executionOptions, previousUri);
                foreach (var parameter in parameters)
                {
                    if (!string.IsNullOrEmpty(parameter.Key) && parameter.Key.StartsWith("sel"))
                    {
                        pks.Add(parameter.Key.Substring(3));
                    }
                }
            }

            return pks;
        }

        /// <summary>
        /// Gets the object details for a given detail.
        /// </summary>
        /// <param name="application">The application.</param>
        /// <param name="module">The module.</param>
        /// <param name="primaryKey">The primary key.</param>
        /// <returns></returns>
        public ActionResult Detail(string application, string module, string primaryKey)
        {
            // Renders the full "Detail" partial. The string key is passed on as an object.
            return DetailInternal(application, module, primaryKey, false);
        }

        /// <summary>
        /// Gets the object details for a given detail.
        /// </summary>
        /// <param name="application">The application.</param>
        /// <param name="module">The module.</param>
        /// <param name="primaryKey">The primary key.</param>
        /// <returns></returns>
        public ActionResult DetailContent(string application, string module, string primaryKey)
        {
            // Same lookup as Detail, rendered as the "DetailContent" partial.
            return DetailInternal(application, module, primaryKey, true);
        }

        /// <summary>
        /// Performs a skilled query to get the primary key.
        /// </summary>
        /// <param name="application"></param>
        /// <param name="module"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public ActionResult DetailContentFind(string application, string module, string filter)
        {
            var owner = GlobalState.FromAspNetFramework(Helpers.State.SessionId, "DetailContentFind");
            const ExecutionOptions executionOptions = null;

            try
            {
                ShowCallInformation(owner, executionOptions, "DetailContentFind", application, module, filter);

                object pkValue;

                // The model here is only used to load the Detail layout; the key that is found is
                // passed to DetailInternal separately.
                var model = new GenericDetailModel(application, module, -1)
                            {
                                Layout = DatabaseCache.Current.GetColumnInfo(owner, executionOptions, ControlType.Detail, application, module)
                            };

                // A layout without columns skips the lookup, and DetailInternal is called with a
                // null key.
                if (model.Layout.Columns.Count == 0)
                {
                    pkValue = null;
                }
                else
                {
                    var whereClause = new StringBuilder();
                    var parameters = new ParameterList();

                    // Uses the same filter syntax as ListInternal but writes SQL text, with
                    // parameters numbered from w0. "[age]bet[18][30];[name]eq[jan]" becomes "age
                    // between :w0 and :w1 and name = :w2 ", with w0 "18", w1 "30" and w2 "jan",
                    // all typed "string".
                    if (!string.IsNullOrEmpty(filter) && !filter.Equals("-"))
                    {
                        string[] filterParts = filter.Split(';');
                        if (filterParts.Length > 0)
                        {
                            int filterIndex = 0;

                            bool first = true;
                            foreach (string filterPart in filterParts)
                            {
                                var filterReplaced = _filter2Regex.Replace(filterPart, "${name}\n${op}\n${val}\n${val2}");
                                if (!string.IsNullOrEmpty(filterReplaced) && !filterReplaced.Equals(filterPart))
                                {
                                    var filterValues = filterReplaced.Split('\n');

                                    // The column name is written into the SQL text itself, so it
                                    // is validated before anything for this part is appended.
                                    CheckIdentifier(filterValues[0]);

                                    if (first)
                                    {
                                        first = false;
                                    }
                                    else
                                    {
                                        whereClause.Append(" and ");
                                    }

                                    string operatorString;
                                    var operatorSymbol = filterValues[1];

                                    // Two-value operators become the SQL keywords between or not
                                    // between. Any other operator throws with code itgengcr007.
                                    switch (operatorSymbol)
                                    {
                                        case Between:
                                            operatorString = "between";
                                            break;
                                        case NotBetween:
                                            operatorString = "not between";
                                            break;
                                        default:
                                            throw new DraritixSystemException(owner, executionOptions, "itgengcr007", "Operator '" + operatorSymbol + "' unknown for two value parameters.");
                                    }

                                    // Each two-value part consumes two parameter numbers, so the
                                    // next part's placeholder continues after them.
                                    whereClause.AppendFormat("{0} {1} :w{2} and :w{3}", filterValues[0], operatorString, filterIndex, filterIndex + 1);

                                    parameters.Add(owner, executionOptions, "w" + filterIndex, "string", filterValues[2]);
                                    filterIndex++;
                                    parameters.Add(owner, executionOptions, "w" + filterIndex, "string", filterValues[3]);
                                    filterIndex++;
                                }
                                else
                                {
                                    filterReplaced = _filterRegex.Replace(filterPart, "${name}\n${op}\n${val}");
                                    if (!string.IsNullOrEmpty(filterReplaced) && !filterReplaced.Equals(filterPart))
                                    {
                                        var filterValues = filterReplaced.Split('\n');

                                        CheckIdentifier(filterValues[0]);

                                        if (first)
                                        {
                                            first = false;
                                        }
                                        else
                                        {
                                            whereClause.Append(" and ");
                                        }

                                        string operatorString;
                                        var operatorSymbol = filterValues[1];

                                        // Maps tokens to SQL comparison text. An unknown token
                                        // throws with code itgengcr008.
                                        switch (operatorSymbol)
                                        {
                                            case EqualTo:
                                                operatorString = "=";
                                                break;
                                            case NotEqualTo:
                                                operatorString = "!=";
                                                break;
                                            case GreaterThan:
                                                operatorString = ">";
                                                break;
                                            case GreaterThanOrEqual:
                                                operatorString = ">=";
                                                break;
                                            case LessThan:
                                                operatorString = "<";
                                                break;
                                            case LessThanOrEqual:
                                                operatorString = "<=";
                                                break;
                                            case Like:
                                                operatorString = "like";
                                                break;
                                            case NotLike:
                                                operatorString = "not like";
                                                break;
                                            default:
                                                throw new DraritixSystemException(owner, executionOptions, "itgengcr008", "Operator " + operatorSymbol + " unknown.");
                                        }

                                        whereClause.AppendFormat("{0} {1} :w{2} ", filterValues[0], operatorString, filterIndex);

                                        // For like and not like, the value is wrapped in '%' on
                                        // both sides, so "jan" becomes "%jan%" and matches
                                        // anywhere in the column.
                                        if (operatorString.Equals( "like") || operatorString.Equals("not like"))
                                        {
                                            parameters.Add(owner, executionOptions, "w" + filterIndex, "string", StringifyFormat.FormatSafe("%{0}%", filterValues[2]));
                                        }
                                        else
                                        {
                                            parameters.Add(owner, executionOptions, "w" + filterIndex, "string", filterValues[2]);
                                        }

                                        filterIndex++;
                                    }
                                }
                            }
                        }
                    }

                    // The "where " prefix is added only when some part matched. With no usable
                    // filter, the statement selects the key of every row in the view, and more
                    // than one row then fails below with code itgengcr009.
                    var pkWhereClause = whereClause.ToString();
                    if (!string.IsNullOrEmpty(pkWhereClause))
                    {
                        pkWhereClause = "where " + pkWhereClause;
                    }

                    // Only the primary key column is selected, so the value read below is the
                    // first field of the single row.
                    var selectOf1Statement = "select " + model.Layout.PrimaryKeyField + " from " + model.Layout.ViewName + " " + pkWhereClause;
                    var resultSet = DataContext.Current.ActionProcedures.PassthroughSqlActionTable(owner, executionOptions, selectOf1Statement, parameters);

                    // More than one match is an error. No match, or a result without fields,
                    // leaves the key null for DetailInternal.
                    if (resultSet.Data.Count > 1)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgengcr009", string.Format("Query result should have one row, but there are {0} rows.", resultSet.Data.Count));
                    }

                    if (resultSet.Data.Count == 1)
                    {
                        if (resultSet.Fields.Count > 0)
                        {
                            pkValue = resultSet.Data[0][0];
                        }
                        else
                        {
                            pkValue = null;
                        }
                    }
                    else
                    {
                        pkValue = null;
                    }
                }

                // Renders through DetailInternal with contentOnly false, that is the full "Detail"
                // partial and not "DetailContent".
                return DetailInternal(application, module, pkValue, false);
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(owner, executionOptions, null, ex);

                return this.JsonError(owner, executionOptions, ex);
            }
        }

        /// <summary>
        /// Gets the object details for a given detail.
        /// </summary>
        /// <returns></returns>
        private ActionResult DetailInternal(string application, string module, object primaryKey, bool contentOnly)
        {
            var owner = GlobalState.FromAspNetFramework(Helpers.State.SessionId, "DetailInternal");
            const ExecutionOptions executionOptions = null;

            try
            {
                // The trace always names the action "Detail", whichever entry point called this
                // method.
                ShowCallInformation(owner, executionOptions, "Detail", application, module);

                var model = new GenericDetailModel(application, module, primaryKey);

                model.Layout = DatabaseCache.Current.GetColumnInfo(owner, executionOptions, ControlType.Detail, application, module);
                if (model.Layout.Columns.Count > 0)
                {
                    int index = 0;
                    Dictionary<int, string> fetchPositions = new Dictionary<int, string>();
                    EntityFieldCollection entityFieldCollection = new DynamicEntityFieldCollection(owner, executionOptions, model.Layout.ViewName, new DatabaseColumn[0], model.Layout.PrimaryKeyField);
                    // Every non-file column becomes a field, and the same running index fills both
                    // the DatabaseColumn position and fetchPositions, so the two stay aligned.
                    foreach (var column in model.Layout.Columns)
                    {
                        if (column.DisplayControl != "file")
                        {
                            fetchPositions.AddSafe(owner, executionOptions, index, column.Name);
                            entityFieldCollection.Add(owner, executionOptions, column.Name, new DatabaseColumn(owner, executionOptions, index++, name: column.Name, dotnetDataType: column.DotnetDataType, databaseDataType: null));
                        }
                    }

                    DatabaseColumn pkColumn;
                    // A primary key field is required; without one, the method throws with code
                    // itgengcr010. When the layout has no column for the key, a field for it is
                    // appended at the next position.
                    if (!string.IsNullOrEmpty(model.Layout.PrimaryKeyField))
                    {
                        pkColumn = entityFieldCollection.GetField(owner, executionOptions, model.Layout.PrimaryKeyField);
                        if (pkColumn == null)
                        {
                            pkColumn = new DatabaseColumn(owner, executionOptions, index, name: model.Layout.PrimaryKeyField, dotnetDataType: null, databaseDataType: null);
                            fetchPositions.AddSafe(owner, executionOptions, index, model.Layout.PrimaryKeyField);
                            index++;
                            entityFieldCollection.Add(owner, executionOptions, model.Layout.PrimaryKeyField, pkColumn);
                        }
                    }
                    else
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgengcr010", "No primary key defined on module '" + module + "'.");
                    }

                    // The natural key and each relation source field are appended only when
                    // GetField reports no field of that name, so no column is fetched twice.
                    if (model.Layout.NaturalKeyField != null && entityFieldCollection.GetField(owner, executionOptions, model.Layout.NaturalKeyField) == null)
                    {
                        fetchPositions.AddSafe(owner, executionOptions, index, model.Layout.NaturalKeyField);
                        entityFieldCollection.Add(owner, executionOptions, model.Layout.NaturalKeyField, new DatabaseColumn(owner, executionOptions, index++, name: model.Layout.NaturalKeyField, dotnetDataType: null, databaseDataType: null));
                    }

                    // also relations are needed to do cross link navigation. 
                    foreach (var relation in model.Layout.Relations)
                    {
                        if (entityFieldCollection.GetField(owner, executionOptions, relation.Source.FieldName) == null)
                        {
                            fetchPositions.AddSafe(owner, executionOptions, index, relation.Source.FieldName);
                            entityFieldCollection.Add(owner, executionOptions, relation.Source.FieldName, new DatabaseColumn(owner, executionOptions, index++, name: relation.Source.FieldName, dotnetDataType: null, databaseDataType: null));
                        }
                    }

                    var queryObject = new QueryObject();

                    if (pkColumn != null )
                    {
                        // The single filter compares the key column with the requested key.
                        queryObject.AddFilter(owner, executionOptions, pkColumn, CompareOperator.Equals, model.PrimaryKey);
                    }

                    var resultSet = DataContext.Current.ConnectionManager.Fetch(owner, executionOptions, entityFieldCollection, queryObject, null, true, false, 0, false);

                    // More than one row throws with code itgengcr011. With zero rows the model is
                    // rendered without Row. With one row, Row is set only when extraction also
                    // yields exactly one row.
                    if (resultSet.Data.Count > 1)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgengcr011", "Query result has too many rows.");
                    }

                    if (resultSet.Data.Count == 1)
                    {
                        var rows = Utility.Current.ExtractRowsFromResult(owner, executionOptions, resultSet, model.Layout, fetchPositions, out var fetchedColumns);
                        model.FetchedColumns = fetchedColumns;
                        if (rows.Count == 1)
                        {
                            model.Row = rows[0];
                        }
                    }
                }

                ViewData.Model = model;

                return PartialView(contentOnly ? "DetailContent" : "Detail");
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-detail-internal-application", application);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-detail-internal-module", module);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-detail-internal-primary-key", primaryKey);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-detail-internal-content-only", contentOnly);

                Utility.Current.HandleUnexpectedException(owner, executionOptions, null, ex);

                return this.JsonError(owner, executionOptions, ex);
            }
        }

        /// <summary>
        /// Gets the object details for a given detail.
        /// </summary>
        /// <returns></returns>
        public ActionResult New(string application, string module)
        {
            var owner = GlobalState.FromAspNetFramework(Helpers.State.SessionId, "New");
            const ExecutionOptions executionOptions = null;

            try
            {
                ShowCallInformation(owner, executionOptions, "New", application, module);

                GenericEditModel model;
                // SaveInsertOrEdit stores the submitted model under "PreviousModel" when a
                // ValidationException comes back. Restoring it keeps the user's entered values and
                // layout, and clearing the entry makes the next visit start fresh. Both new and
                // restored models render the shared "Edit" view.
                if (TempData["PreviousModel"] != null)
                {
                    model = (GenericEditModel)TempData["PreviousModel"];
                    TempData["PreviousModel"] = null;
                }
                else
                {
                    model = new GenericEditModel(application, module, null);

                    // no changes, so get a fresh model.
                    model.Layout = DatabaseCache.Current.GetColumnInfo(owner, executionOptions, ControlType.Edit, application, module);
                }

                ViewData.Model = model;

                return PartialView("Edit");
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-new-application", application);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-new-module", module);

                Utility.Current.HandleUnexpectedException(owner, executionOptions, null, ex);

                return this.JsonError(owner, executionOptions, ex);
            }
        }

        /// <summary>
        /// Gets the object details for a given detail.
        /// </summary>
        /// <returns></returns>
        public ActionResult Edit(string application, string module, string primaryKey)
        {
            var owner = GlobalState.FromAspNetFramework(Helpers.State.SessionId, "Edit");
            const ExecutionOptions executionOptions = null;

            try
            {
                ShowCallInformation(owner, executionOptions, "Edit", application, module);

                GenericEditModel model;
                // A restored model keeps its own application, module and key, and those are used
                // instead of the route arguments.
                var previousModelRestored = TempData["PreviousModel"] != null;
                if (previousModelRestored)
                {
                    model = (GenericEditModel)TempData["PreviousModel"];
                    TempData["PreviousModel"] = null;
                }
                else
                {
                    model = new GenericEditModel(application, module, primaryKey);

                    // no changes, so get a fresh model.
                    model.Layout = DatabaseCache.Current.GetColumnInfo(owner, executionOptions, ControlType.Edit, application, module);
                }

                if (model.Layout.Columns.Count > 0)
                {
                    var parameters = new ParameterList();

                    int index = 0;
                    Dictionary<int, string> fetchPositions = new Dictionary<int, string>();
                    // Field positions follow the same rule as in Details: non-file columns, then
                    // the primary and natural key when missing.
                    foreach (var column in model.Layout.Columns)
                    {
                        if (column.DisplayControl != "file")
                        {
                            fetchPositions.AddSafe(owner, executionOptions, index++, column.Name);
                        }
                    }

                    if (!string.IsNullOrEmpty(model.Layout.PrimaryKeyField) && !fetchPositions.ContainsValue(model.Layout.PrimaryKeyField))
                    {
                        fetchPositions.AddSafe(owner, executionOptions, index++, model.Layout.PrimaryKeyField);
                    }

                    if (!string.IsNullOrEmpty(model.Layout.NaturalKeyField) && !fetchPositions.ContainsValue(model.Layout.NaturalKeyField))
                    {
                        fetchPositions.AddSafe(owner, executionOptions, index++, model.Layout.NaturalKeyField);
                    }

                    var selectClause = Utility.Current.CreateSelectClause(fetchPositions);
                    var whereClause = StringifyFormat.FormatSafe(" where {0} = :pk ", model.Layout.PrimaryKeyField);
                    var statement = StringifyFormat.FormatSafe("select {0} from {1} {2}", selectClause, model.Layout.ViewName, whereClause);

                    // The parameter type is derived from the runtime type of the model's key
                    // value.
                    var pkDataType = DotnetDataType.GetDotnetDataTypeFromType(owner, executionOptions, model.PrimaryKey.GetType());
                    parameters.Add(owner, executionOptions, "pk", pkDataType, model.PrimaryKey);

                    // More than one row throws with code itgengcr012. FetchedColumns is refreshed
                    // even for a restored model, but Row is replaced only for a fresh one, so
                    // values the user entered and failed to save stay on screen.
                    var resultSet1 = DataContext.Current.ActionProcedures.PassthroughSqlActionTable(owner, executionOptions, statement, parameters);
                    if (resultSet1.Data.Count > 1)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgengcr012", "Query result has too many rows.");
                    }

                    if (resultSet1.Data.Count == 1)
                    {
                        var newValues = Utility.Current.ExtractRowsFromResult(owner, executionOptions, resultSet1, model.Layout, fetchPositions, out var fetchedColumns);
                        model.FetchedColumns = fetchedColumns;

                        if (newValues.Count == 1 && !previousModelRestored)
                        {
                            model.Row = newValues[0];
                        }
                    }
                }

                ViewData.Model = model;

                return PartialView();
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-edit-application", application);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-edit-module", module);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-edit-primary-key", primaryKey);

                Utility.Current.HandleUnexpectedException(owner, executionOptions, null, ex);

                return this.JsonError(owner, executionOptions, ex);
            }
        }

        /// <summary>
        /// Inserts or updates a row.
        /// </summary>
        /// <param name="application">The application.</param>
        /// <param name="module">The module.</param>
        /// <param name="primaryKey">The primary key.</param>
        /// <returns></returns>
        [HttpPost]
        public ActionResult SaveInsertOrEdit(string application, string module, string primaryKey)
        {
            var owner = GlobalState.FromAspNetFramework(Helpers.State.SessionId, "SaveInsertOrEdit");
            // Unlike the other actions, this one builds real execution options from the HTTP
            // request and the connection manager. The client IPv6 address is also stored on them.
            var executionOptions = Draritix.Web.WebServerUtility.GetExecutionOptions(owner, HttpContext.Request, DataContext.Current.ConnectionManager);

            try
            {
                var httpRequestMessageIpAddress = Draritix.Web.WebServerUtility.GetHttpRequestMessageIpV6Address(owner, executionOptions, DataContext.Current.ConnectionManager, HttpContext.Request);
                executionOptions.GuiExternalIpV6Address = httpRequestMessageIpAddress;

                var webApplicationSetting = HttpApplicationBase.WebApplicationSetting;
                if (webApplicationSetting != null)
                {
                    // throws when blocked.
                    webApplicationSetting.CheckAccessControl(owner, executionOptions, null, null, httpRequestMessageIpAddress, module + "/saveinsertoredit", HttpContext.Request.UserAgent, HttpContext.Request.HttpMethod, HttpContext.Request.RawUrl);
                }

                ShowCallInformation(owner, executionOptions, "SaveInsertOrEdit", application, module);

                // Don't use edit model: parameters might be unexpected.
                var model = new GenericEditModel(application, module, primaryKey);

                // always retrieve the edit model; the caller can start with a new.
                model.Layout = DatabaseCache.Current.GetColumnInfo(owner, executionOptions, ControlType.Edit, application, module);

                // Original values are loaded only for an existing record, that is when a key was
                // posted. For an insert, OriginalValues stays null, so every non-key column whose
                // new value is not null counts as a change.
                if (model.Layout.Columns.Count > 0 && !string.IsNullOrEmpty(primaryKey))
                {
                    // retrieve all field to we can identify what has changed.

                    var parameters = new ParameterList();

                    // Every layout column is selected in layout order, file columns included, so
                    // OriginalValues positions follow the layout.
                    StringBuilder fieldList = new StringBuilder();

                    bool first = true;
                    foreach (var column in model.Layout.Columns)
                    {
                        if (first)
                        {
                            first = false;
                        }
                        else
                        {
                            fieldList.Append(", ");
                        }

                        fieldList.Append(column.Name);
                    }

                    var whereClause = StringifyFormat.FormatSafe(" where {0} = :pk ", model.Layout.PrimaryKeyField);
                    var fieldListString = fieldList.ToString();

                    var statement = StringifyFormat.FormatSafe("select {0} from {1} {2}", fieldListString, model.Layout.ViewName, whereClause);

                    parameters.Add(owner, executionOptions, "pk", null, model.PrimaryKey);

                    var resultSet1 = DataContext.Current.ActionProcedures.PassthroughSqlActionTable(owner, executionOptions, statement, parameters);
                    // More than one row throws with code itgengcr013. When no row is found,
                    // OriginalValues stays null and the save is treated like a full write of the
                    // non-null values.
                    if (resultSet1.Data.Count > 1)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgengcr013", "Query result has too many rows.");
                    }

                    if (resultSet1.Data.Count == 1)
                    {
                        // The key read from the row is overwritten right after this block by the
                        // posted key, which is assigned whether or not a row was found.
                        var pkIndex = resultSet1.Fields.GetPositionByColumnNameSafe(owner, executionOptions, model.Layout.PrimaryKeyField, true);
                        var oldRow = resultSet1.Data[0];

                        model.Row.PK = oldRow[pkIndex];
                        // Empty strings in the old row become null so they compare equal to empty
                        // form fields, which are also turned into null below.
                        model.Row.OriginalValues = oldRow.ToArray();

                        // convert empty strings to nulls.
                        for (int i = 0; i < model.Row.OriginalValues.Length; i++)
                        {
                            if (model.Row.OriginalValues[i] is string && string.IsNullOrEmpty((string)model.Row.OriginalValues[i]))
                            {
                                model.Row.OriginalValues[i] = null;
                            }
                        }
                    }

                    model.Row.PK = model.PrimaryKey;
                }

                // New values are collected in layout order, one per column, from the posted form
                // field of the same name. A field missing from the form yields null.
                model.Row.NewValues = new object[model.Layout.Columns.Count];

                int index = 0;
                foreach (var column in model.Layout.Columns)
                {
                    object fieldValueOrig = Request.Form[column.Name];

                    // Typed controls are converted from their posted text: checkbox to a boolean,
                    // and date, datetime and time through the matching RFC 3339 parsers. Other
                    // controls keep the form string.
                    switch (column.DisplayControl)
                    {
                        case "checkbox":

                            fieldValueOrig = DataUtility.ConvertToBoolean(owner, executionOptions, fieldValueOrig);

                            break;
                        case "date":

                            fieldValueOrig = HttpHelper.ConvertFromRfc3339Date(DataBasicUtility.ConvertToString(owner, executionOptions, fieldValueOrig));

                            break;
                        case "datetime":

                            fieldValueOrig = HttpHelper.ConvertFromRfc3339DateTimeLocal(DataBasicUtility.ConvertToString(owner, executionOptions, fieldValueOrig));

                            break;
                        case "time":

                            fieldValueOrig = HttpHelper.ConvertFromRfc3339Time(DataBasicUtility.ConvertToString(owner, executionOptions, fieldValueOrig));

                            break;
                    }

                    // An empty posted string means null, matching the normalisation of the
                    // original values.
                    if (fieldValueOrig is string f && string.IsNullOrEmpty(f))
                    {
                        fieldValueOrig = null;
                    }

                    model.Row.NewValues[index] = fieldValueOrig;

                    index++;
                }

                var changes = new Dictionary<string, object>();

                // The primary key column is never part of the changes, so it is neither updated
                // nor inserted. Both value arrays are indexed by column.Index while they were
                // filled by layout position, so the two must agree. Both switch branches apply the
                // same object.Equals comparison.
                foreach (var column in model.Layout.Columns)
                {
                    if (column.Name == model.Layout.PrimaryKeyField)
                    {
                        // is not filled on inserts.
                    }
                    else
                    {
                        var oldValue = model.Row.OriginalValues != null ? model.Row.OriginalValues[column.Index] : null;
                        var newValue = model.Row.NewValues != null ? model.Row.NewValues[column.Index] : null;

                        // character fields with an empty value are considered null by .NET.
                        // Oracle doesn't accept '' anyway.

                        switch (column.DisplayControl)
                        {
                            case "emailaddress":
                            case "text":
                            case "textarea":
                            case "textwithbutton":
                            case "url":

                                // check on differences.
                                if (!object.Equals(oldValue, newValue))
                                {
                                    changes.AddSafe(owner, executionOptions, column.Name, newValue);
                                }

                                break;

                            default:

                                // just check on differences.
                                if (!object.Equals(oldValue, newValue))
                                {
                                    changes.AddSafe(owner, executionOptions, column.Name, newValue);
                                }

                                break;
                        }
                    }
                }

                // With no changes, nothing is written and the request ends in the redirect to Edit
                // at the end of the method.
                if (changes.Count > 0)
                {
                    // A posted key means update, for example "update orders set name = :u0, city =
                    // :u1 where id = :pk ". Change values and the key travel as untyped
                    // parameters. Only a reported row count above zero redirects to Detail; zero
                    // rows falls through to the final Edit redirect.
                    if (!string.IsNullOrEmpty(primaryKey))
                    {
                        // perform an update.
                        var updateParameters = new ParameterList();

                        var updateStatement = new StringBuilder();

                        string tableName = model.Layout.ViewName;

                        updateStatement.AppendFormat("update {0} set ", model.Layout.ViewName);

                        bool first = true;
                        var i = 0;
                        foreach (var change in changes)
                        {
                            if (first)
                            {
                                first = false;
                            }
                            else
                            {
                                updateStatement.Append(", ");
                            }

                            updateStatement.AppendFormat("{0} = :u{1}", change.Key, i);
                            updateParameters.Add(owner, executionOptions, "u" + i, null, change.Value);

                            i++;
                        }

                        updateStatement.AppendFormat(" where {0} = :pk ", model.Layout.PrimaryKeyField);
                        updateParameters.Add(owner, executionOptions, "pk", null, model.PrimaryKey);

                        var updateStatementValue = updateStatement.ToString();

                        try
                        {
                            long? rowCount = DataContext.Current.ConnectionManager.PassthroughSqlAction(owner, executionOptions, updateStatementValue, updateParameters, tableName: tableName);

                            var actualRowCount = rowCount.GetValueOrDefault(0);
                            if (actualRowCount > 0)
                            {
                                // success.
                                return RedirectToAction("Detail", "Generic", new RouteValueDictionary { { "application", model.Application }, { "module", model.Module }, { "primaryKey", model.PrimaryKey } });
                            }
                        }
                        catch (ValidationException dee)
                        {
                            // On a ValidationException the error is recorded and the whole model,
                            // with the posted values, is parked in TempData. The Edit action then
                            // restores it instead of reloading the record.
                            AddModelError(owner, executionOptions, USER_RESPONSE, dee);

                            TempData["PreviousModel"] = model;

                            return RedirectToAction("Edit", "Generic", new RouteValueDictionary { { "application", model.Application }, { "module", model.Module }, { "primaryKey", model.PrimaryKey } });
                        }
                    }
                    else
                    {
                        // Insert.

                        var insertParameters = new ParameterList();

                        var insertStatement = new StringBuilder();
                        var insertStatementEnding = new StringBuilder();
                        var tableName = model.Layout.ViewName;
                        insertStatement.AppendFormat("insert into {0} (", model.Layout.ViewName);
                        insertStatementEnding.Append(" values (");

                        bool first = true;
                        var i = 0;
                        foreach (var change in changes)
                        {
                            if (first)
                            {
                                first = false;
                            }
                            else
                            {
                                insertStatement.Append(", ");
                                insertStatementEnding.Append(", ");
                            }

                            insertStatement.Append(change.Key);
                            insertStatementEnding.AppendFormat(":i{0}", i);
                            insertParameters.Add(owner, executionOptions, "i" + i, null, change.Value);

                            i++;
                        }

                        insertStatement.Append(")");
                        insertStatementEnding.Append(")");

                        insertStatement.Append(insertStatementEnding.ToString());

                        string insertStatementValue = insertStatement.ToString();

                        try
                        {
                            long? rowCount = DataContext.Current.ConnectionManager.PassthroughSqlAction(owner, executionOptions, insertStatementValue, insertParameters, tableName: tableName);

                            // After a successful insert the application name is validated, because
                            // it becomes part of a function name in SQL text. For application
                            // "sales" the statement reads "select
                            // sales_session.get_context_last_id(:1) from dual", and the layout's
                            // ViewCode is the argument. The scalar it returns is used as the key
                            // of the Detail redirect.
                            if (rowCount.GetValueOrDefault(0) > 0)
                            {
                                CheckIdentifier(model.Application);

                                // determine primary key, because it can be generated.
                                var selectstatement = StringifyFormat.FormatSafe("select {0}_session.get_context_last_id(:1) from dual", model.Application);
                                ParameterList selectparameters = new ParameterList();
                                selectparameters.Add(owner, executionOptions, ":1", "string", model.Layout.ViewCode);

                                // retrieve the last inserted id for the view.
                                var pk = DataContext.Current.ActionProcedures.PassthroughSqlActionScalar(owner, executionOptions, selectstatement, selectparameters);

                                return RedirectToAction("Detail", "Generic", new RouteValueDictionary { { "application", model.Application }, { "module", model.Module }, { "primaryKey", pk } });
                            }
                        }
                        catch (ValidationException dee)
                        {
                            AddModelError(owner, executionOptions, USER_RESPONSE, dee);

                            TempData["PreviousModel"] = model;

                            // After a failed insert the user returns to New with the parked model
                            // when the model has no key, otherwise to Edit.
                            if (model.PrimaryKey != null)
                            {
                                return RedirectToAction("Edit", "Generic", new RouteValueDictionary { { "application", model.Application }, { "module", model.Module }, { "primaryKey", model.PrimaryKey } });
                            }
                            else
                            {
                                return RedirectToAction("New", "Generic", new RouteValueDictionary { { "application", model.Application }, { "module", model.Module } });
                            }
                        }
                    }
                }

                // Reached when nothing changed or a write reported zero rows. The route values
                // here come from an anonymous object rather than a RouteValueDictionary.
                return RedirectToAction("Edit", "Generic", new { Application = model.Application, Module = model.Module, PrimaryKey = model.PrimaryKey });
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-save-insert-or-edit-application", application);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-save-insert-or-edit-module", module);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-save-insert-or-edit-primary-key", primaryKey);

                Utility.Current.HandleUnexpectedException(owner, executionOptions, null, ex);

                return this.JsonError(owner, executionOptions, ex);
            }
        }

        /// <summary>
        /// Gets all modules.
        /// </summary>
        /// <returns></returns>
        public ActionResult All()
        {
            var owner = GlobalState.FromAspNetFramework(Helpers.State.SessionId, "All");
            const ExecutionOptions executionOptions = null;

            try
            {
                ShowCallInformation(owner, executionOptions, "All");

                // The model is whatever GetAllInfo returns for the session's owner, with no
                // filtering in this method.
                ViewData.Model = DatabaseCache.Current.GetAllInfo(owner, executionOptions);

                return PartialView();
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(owner, executionOptions, null, ex);

                return this.JsonError(owner, executionOptions, ex);
            }
        }

        /// <summary>
        /// Gets the navigation, currently a static page.
        /// </summary>
        /// <returns></returns>
        public ActionResult Navigation()
        {
            var owner = GlobalState.FromAspNetFramework(Helpers.State.SessionId, "Navigation");
            const ExecutionOptions executionOptions = null;
            
            try
            {
                // Only renders the partial. The catch reports view lookup failures as a JSON
                // error.
                return PartialView();
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(owner, executionOptions, null, ex);

                return this.JsonError(owner, executionOptions, ex);
            }
        }

        /// <summary>
        /// Performs a quick search on all Bubs entities
        /// </summary>
        /// <returns></returns>
        public ActionResult Search(string query)
        {
            var owner = GlobalState.FromAspNetFramework(Helpers.State.SessionId, "Search");
            const ExecutionOptions executionOptions = null;

            try
            {
                ShowCallInformation(owner, executionOptions, "Search", query);

                // An empty query returns an empty response instead of a view.
                if (string.IsNullOrEmpty(query))
                {
                    // empty model disables the search
                    return new EmptyResult();
                }

                var model = new SearchModel();
                model.SearchString = query;

                // The query is the only parameter, and the result columns are found by name below.
                // The first column is a fixed application literal, and the module code is a fixed
                // prefix plus the lowercased table name.
                var statement = StringifyFormat.FormatSafe("select 'bubs' ref_apn, 'bubs_' || lower(ref_table) mde_code, ref_key, ref_nk, picture_url, picture_blob from table(bubs_zoeken_p.zoek(:1))");
                var parameters = new ParameterList();
                parameters.Add(owner, executionOptions, "1", "string", query);

                var searchResults = DataContext.Current.ActionProcedures.PassthroughSqlActionTable(owner, executionOptions, statement, parameters);
                var resultList = new List<SearchResult>();
                if (searchResults != null && searchResults.Fields != null && searchResults.Data != null)
                {
                    var armIndex = -1;
                    var modeIndex = -1;
                    var keyIndex = -1;
                    var naturalKeyIndex = -1;
                    var urlIndex = -1;
                    var blobIndex = -1;

                    int pos = 0;
                    // Result positions are found by exact field name. A field that is not present
                    // keeps the index -1.
                    foreach (var field in searchResults.Fields)
                    {
                        switch (field.Name)
                        {
                            case "ref_apn":

                                armIndex = pos;

                                break;
                            case "mde_code":

                                modeIndex = pos;

                                break;
                            case "ref_key":

                                keyIndex = pos;

                                break;
                            case "ref_nk":

                                naturalKeyIndex = pos;

                                break;
                            case "picture_url":

                                urlIndex = pos;

                                break;
                            case "picture_blob":

                                blobIndex = pos;

                                break;
                        }

                        pos++;
                    }

                    // Each row becomes one SearchResult. A null key becomes 0 through
                    // GetValueOrDefault, and the picture blob position is looked up but no value
                    // is copied from it.
                    foreach (var row in searchResults.Data)
                    {
                        var resultRow = new SearchResult();

                        resultRow.Application = DataBasicUtility.ConvertToString(owner, executionOptions, row[armIndex]);
                        resultRow.Module = DataBasicUtility.ConvertToString(owner, executionOptions, row[modeIndex]);

                        resultRow.Id = DataUtility.ConvertToDecimal(owner, executionOptions, row[keyIndex]).GetValueOrDefault(0);
                        resultRow.Label = DataBasicUtility.ConvertToString(owner, executionOptions, row[naturalKeyIndex]);
                        resultRow.IconUrl = DataBasicUtility.ConvertToString(owner, executionOptions, row[urlIndex]);

                        resultList.Add(resultRow);
                    }
                }

                model.Results = resultList;

                ViewData.Model = model;

                return PartialView();
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-search-query", query);

                Utility.Current.HandleUnexpectedException(owner, executionOptions, null, ex);

                return this.JsonError(owner, executionOptions, ex);
            }
        }

        /// <summary>
        /// Gets the logo of the current user.
        /// </summary>
        /// <returns></returns>
        public ActionResult UserLogo(int size)
        {
            var owner = GlobalState.FromAspNetFramework(Helpers.State.SessionId, "UserLogo");
            const ExecutionOptions executionOptions = null;

            try
            {
                ShowCallInformation(owner, executionOptions, "UserLogo");

                // Any non-empty byte array is returned as a PNG. A null or empty logo, or a
                // failure (which is reported but not rethrown), falls through to a default image.
                var bytes = DraritixAuthenticator.Current.GetUserLogo(owner, executionOptions, size);

                if (bytes != null && bytes.Length > 0)
                {
                    return base.File(bytes, "image/png");
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(owner, executionOptions, null, ex);

                // return default image.
            }

            // Sizes 16, 32, 40, 48, 64 and 75 have their own default image: size 48 gives
            // "~/Content/no-person-image-48x48.png". Any other size gets the unsized default.
            switch (size)
            {
                case 16:
                case 32:
                case 40:
                case 48:
                case 64:
                case 75:

                    return base.File(String.Format("~/Content/no-person-image-{0}x{1}.png", size, size), "image/png");

                default:

                    return base.File("~/Content/no-person-image.png", "image/png");
            }
        }

        /// <summary>
        /// Gets the picklist values for a specified picklist.
        /// </summary>
        /// <returns></returns>
        public ActionResult Picklist(string application, string module, string column, string filter)
        {
            var owner = GlobalState.FromAspNetFramework(Helpers.State.SessionId, "Picklist");
            const ExecutionOptions executionOptions = null;

            try
            {
                ShowCallInformation(owner, executionOptions, "Picklist", application, module, column, filter);

                string picklistCode;

                // The picklist code is the column name up to its first underscore: "country_id"
                // gives "country", and a name with no underscore is used whole. A null column
                // throws, and the catch turns that into a JSON error.
                var nameLastParIndex = column.IndexOf('_');
                if (nameLastParIndex >= 0)
                {
                    picklistCode = column.Substring(0, nameLastParIndex);
                }
                else
                {
                    picklistCode = column;
                }

                // Both values are spliced into the table name, so both are validated first.
                // Application "sales" with code "country" reads from "sales_country_picklist_r".
                CheckIdentifier(application);
                CheckIdentifier(picklistCode);

                // row_number over the code order caps the answer at the first 100 matching codes.
                var statement = StringifyFormat.FormatSafe("select e.code from (select p.code, row_number() over (order by p.code) row_index from {0}_{1}_picklist_r p where p.code like :1) e where e.row_index <= 100", application, picklistCode);
                var parameters = new ParameterList(1);
                
                // A filter is matched anywhere in the code ("%x%"), and no filter matches every
                // code ("%").
                if (!string.IsNullOrEmpty(filter))
                {
                    parameters.Add(owner, executionOptions, "1", "string", StringifyFormat.FormatSafe("%{0}%", filter));
                }
                else
                {
                    parameters.Add(owner, executionOptions, "1", "string", "%");
                }

                var searchResults = DataContext.Current.ActionProcedures.PassthroughSqlActionTable(owner, executionOptions, statement, parameters);

                var r = new JsonResult();
                // Each row becomes a two-element array holding the code twice, for example
                // ["NL","NL"], and the whole list is serialised as a JSON array of arrays.
                var list = new string[searchResults.Data.Count][];

                int pos = 0;
                foreach (var row in searchResults.Data)
                {
                    list[pos] = new string[2] { DataBasicUtility.ConvertToString(owner, executionOptions, row[0]), DataBasicUtility.ConvertToString(owner, executionOptions, row[0]) };
                    pos++;
                }

                r.Data = list;
                // ASP.NET MVC refuses to return JSON to a GET request unless AllowGet is set, and
                // this action answers GET requests for picklist values.
                r.JsonRequestBehavior = JsonRequestBehavior.AllowGet;

                return r;
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-picklist-application", application);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-picklist-module", module);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-picklist-column", column);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-picklist-filter", filter);

                Utility.Current.HandleUnexpectedException(owner, executionOptions, null, ex);

                return this.JsonError(owner, executionOptions, ex);
            }
        }

        /// <summary>
        /// Streams a stored file for one record. The requested field must be a layout column with
        /// the "file" display control; otherwise the result is empty. The fileName argument is only
        /// traced and tagged on errors, and the download name comes from the record itself.
        /// </summary>
        public ActionResult File(string application, string module, object primaryKey, string field, string fileName)
        {
            var owner = GlobalState.FromAspNetFramework(Helpers.State.SessionId, "File");
            const ExecutionOptions executionOptions = null;

            try
            {
                ShowCallInformation(owner, executionOptions, "FileContent", application, module, field, fileName);

                // note: no access to model object; caller only has access to primary key and column name...

                var screenLayout = DatabaseCache.Current.GetColumnInfo(owner, executionOptions, ControlType.Detail, application, module);
                if (screenLayout.Columns.Count > 0)
                {
                    var parameters = new ParameterList();

                    // The select list starts with the primary key and optional natural key. The
                    // file column and its optional file name and MIME type columns from the
                    // display options are then added.
                    var concatenatedFieldSelection = new StringBuilder();
                    concatenatedFieldSelection.Append(screenLayout.PrimaryKeyField);
                    if (!string.IsNullOrEmpty(screenLayout.NaturalKeyField))
                    {
                        concatenatedFieldSelection.Append(",");
                        concatenatedFieldSelection.Append(screenLayout.NaturalKeyField);
                    }

                    GenericColumn fileColumn = null;
                    foreach (var column in screenLayout.Columns)
                    {
                        if (column.Name == field)
                        {
                            if (column.DisplayControl == "file")
                            {
                                fileColumn = column;
                                break;
                            }
                        }
                    }

                    if (fileColumn != null)
                    {
                        concatenatedFieldSelection.Append(", ");
                        concatenatedFieldSelection.Append(fileColumn.Name);

                        var fileNameField = fileColumn.DisplayOptions.GetFileNameOfFile();
                        if (!string.IsNullOrEmpty(fileNameField))
                        {
                            concatenatedFieldSelection.AppendFormat(", {0}", fileNameField);
                        }

                        var mimeTypeField = fileColumn.DisplayOptions.GetMimeTypeOfFile();
                        if (!string.IsNullOrEmpty(mimeTypeField))
                        {
                            concatenatedFieldSelection.AppendFormat(", {0}", mimeTypeField);
                        }

                        var whereClause = StringifyFormat.FormatSafe(" where {0} = :pk ", screenLayout.PrimaryKeyField);
                        var selectionFromWhereClause = concatenatedFieldSelection.ToString();
                        var statement = StringifyFormat.FormatSafe("select {0} from {1} {2}", selectionFromWhereClause, screenLayout.ViewName, whereClause);
                        parameters.Add(owner, executionOptions, "pk", null, primaryKey);

                        var resultSet = DataContext.Current.ActionProcedures.PassthroughSqlActionTable(owner, executionOptions, statement, parameters);
                        if (resultSet.Data.Count > 1)
                        {
                            throw new DraritixSystemException(owner, executionOptions, "itgengcr014", "Query result has too many rows.");
                        }

                        // Result columns are matched by name in else-if order, so a name is
                        // assigned only to the first role it matches. When a file name column was
                        // read, it goes into a Content-Disposition header; when no MIME type
                        // column exists, the content type passed on is null.
                        if (resultSet.Data.Count == 1)
                        {
                            int pkFieldIndex = -1;
                            int binFileFieldIndex = -1;
                            int binFileNameFieldIndex = -1;
                            int binMimeTypeFieldIndex = -1;

                            int pos = 0;
                            foreach (var f in resultSet.Fields)
                            {
                                if (screenLayout.PrimaryKeyField == f.Name)
                                {
                                    pkFieldIndex = pos;
                                }
                                else if (fileColumn.Name == f.Name)
                                {
                                    binFileFieldIndex = pos;
                                }
                                else if (fileNameField == f.Name)
                                {
                                    binFileNameFieldIndex = pos;
                                }
                                else if (mimeTypeField == f.Name)
                                {
                                    binMimeTypeFieldIndex = pos;
                                }

                                pos++;
                            }

                            var row = resultSet.Data[0];
                            var binFile = DataUtility.ConvertToByteArr(owner, executionOptions, row[binFileFieldIndex]);
                            var mimeType = binMimeTypeFieldIndex >= 0 ? DataBasicUtility.ConvertToString(owner, executionOptions, row[binMimeTypeFieldIndex]) : null;

                            if (binFileNameFieldIndex >= 0)
                            {
                                var webphysicalFilename = DataBasicUtility.ConvertToString(owner, executionOptions, row[binFileNameFieldIndex]);
                                Response.AddHeader("Content-Disposition", StringifyFormat.FormatSafe("filename=\"{0}\"", webphysicalFilename));
                            }

                            return new FileContentResult(binFile, mimeType);
                        }
                        else
                        {
                            // A missing record, a field that is not a file column, and a layout
                            // without columns all return an empty result rather than an error.
                            return new EmptyResult();
                        }
                    }
                    else
                    {
                        return new EmptyResult();
                    }
                }
                else
                {
                    return new EmptyResult();
                }
            }
            catch (Exception ex)
            {
                // Tagged with all request arguments, including the unused file name, before the
                // error is reported and returned as JSON.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-file-application", application);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-file-module", module);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-file-primary-key", primaryKey);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-file-field", field);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-web-file-file-name", fileName);

                Utility.Current.HandleUnexpectedException(owner, executionOptions, null, ex);

                return this.JsonError(owner, executionOptions, ex);
            }
        }
    }
}
