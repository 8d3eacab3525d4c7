// The web application's utility, written from its callers in 061 (controllers, ExtensionMethods, GenericWebViewPage):
// error handling, the rows of a fetch by screen column, the application's name, version and base URL.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using Draritix.Producer.Web.Models;

namespace Draritix.Producer.Web
{
    /// <summary>
    /// The error that a failed request answers with.
    /// </summary>
    public class ErrorModel
    {
        public string MessageText { get; set; }
        public string MessageCode { get; set; }
        public string KindRequest { get; set; }
        public string NaturalKey { get; set; }
        public string PartitionCode { get; set; }
        public string LoggingLevel { get; set; }
    }

    public class Utility
    {
        public static Utility Current { get; } = new Utility();

        public string ApplicationName => "Draritix Producer Web";

        public string CurrentVersion => typeof(Utility).Assembly.GetName().Version.ToString();

        public string CurrencySymbol => System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol;

        /// <summary>
        /// The address of the application: the scheme, host and application path of the request being handled.
        /// </summary>
        public string ApplicationBaseUrl
        {
            get
            {
                HttpRequest request = HttpContext.Current.Request;
                return request.Url.GetLeftPart(UriPartial.Authority) + request.ApplicationPath.TrimEnd('/');
            }
        }

        /// <summary>
        /// A URL relative to the application (starting with ~/ or /) made absolute; other URLs stay as they are.
        /// </summary>
        public string FormatRelativeUrl(GlobalState owner, ExecutionOptions executionOptions, string url)
        {
            if (string.IsNullOrEmpty(url) || url.Contains("://"))
            {
                return url;
            }

            return ApplicationBaseUrl + "/" + url.TrimStart('~').TrimStart('/');
        }

        public bool HandleUnexpectedException(GlobalState owner, ExecutionOptions executionOptions, Guid? messageId, Exception exception, bool askContinue = false)
        {
            return ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, messageId, exception, askContinue, null, false);
        }

        public ErrorModel GetErrorModelFromException(GlobalState owner, ExecutionOptions executionOptions, Exception exception)
        {
            var validation = exception as ValidationException;

            return new ErrorModel
            {
                MessageText = exception.Message,
                MessageCode = validation?.MessageCode,
                KindRequest = validation?.KindRequest,
                NaturalKey = validation?.NaturalKey,
                LoggingLevel = (validation == null ? Draritix.Basics.LoggingLevel.Error : Draritix.Basics.LoggingLevel.Warning).ToString()
            };
        }

        public SystemInfo GetSystemInfo(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new SystemInfo { Product = ApplicationName, ProductVersion = CurrentVersion };
        }

        /// <summary>
        /// The select list of the columns at the fetch positions, in position order.
        /// </summary>
        public string CreateSelectClause(Dictionary<int, string> fetchPositions)
        {
            return string.Join(", ", fetchPositions.OrderBy(p => p.Key).Select(p => p.Value));
        }

        /// <summary>
        /// The rows of a result set by screen column: each row's OriginalValues holds the value of each layout column
        /// at the column's index (null when it was not fetched), and PK the primary key. fetchedColumns gives the
        /// position in the result set of each fetched column by name.
        /// </summary>
        public List<GenericRow> ExtractRowsFromResult(GlobalState owner, ExecutionOptions executionOptions, ResultSet resultSet, GenericScreenLayout layout, Dictionary<int, string> fetchPositions, out Dictionary<string, int> fetchedColumns)
        {
            fetchedColumns = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

            foreach (KeyValuePair<int, string> position in fetchPositions)
            {
                fetchedColumns[position.Value] = position.Key;
            }

            var rows = new List<GenericRow>();

            foreach (var data in resultSet.Data)
            {
                var row = new GenericRow { OriginalValues = new object[layout.Columns.Count] };

                foreach (GenericColumn column in layout.Columns)
                {
                    if (fetchedColumns.TryGetValue(column.Name, out int position))
                    {
                        row.OriginalValues[column.Index] = data[position];
                    }
                }

                if (layout.PrimaryKeyField != null && fetchedColumns.TryGetValue(layout.PrimaryKeyField, out int pkPosition))
                {
                    row.PK = data[pkPosition];
                }

                rows.Add(row);
            }

            return rows;
        }
    }
}
