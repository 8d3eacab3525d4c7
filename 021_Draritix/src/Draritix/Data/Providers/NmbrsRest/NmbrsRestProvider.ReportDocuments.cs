/*
 * Supports a file-management data provider in three ways: it tags file tree items with document
 * metadata, lists report document keys with their file names, and turns a JSON answer's error
 * entries into readable messages. It also turns a query's filters into URL query strings. Fixed
 * filters are collected once. Each combination of year and period values then gets its own query
 * string and argument dictionary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using Discretion;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.NmbrsRest;

public partial class NmbrsRestProvider : JsonProviderFromHttpWithOAuthBase, IFileManagementProvider
{
   private sealed partial class NmbrsFileTreeSource : FileTreeSource
   {
      /// <summary>
      /// Chains the metadata setters and returns the result of the last Set call. The access level
      /// is always "confidential", and the parent name is the leaf's own item name.
      /// </summary>
      private static FileTreeItem SetDocumentProperties(
         FileTreeNode leaf,
         FileTreeItem fileItem,
         string documentType,
         string employeeName)
      {
         // This is null when the leaf has no "Company" ancestor or that ancestor's tag is not a
         // string; the same value fills both the administration and the employer name.
         var companyName = leaf.Ancestor("Company")?.Item.Tag as string;

         return fileItem
            .Set("Draritix.Drive.DocumentType", documentType)
            .Set("Draritix.Drive.Access", "confidential")
            .Set("Draritix.Drive.AdministrationName", companyName)
            .Set("Draritix.Drive.EmployerName", companyName)
            .Set("Draritix.Drive.EmployeeName", employeeName)
            .Set("Draritix.Drive.ParentName", leaf.Item.Name);
      }

      /// <summary>
      /// Each pair holds a short report key and the file name shown for that report.
      /// </summary>
      private static readonly (string, string)[] ReportDocuments =
      [
         ("total", "Total.xml"),
         ("costcenter", "By cost center.xml"),
         ("costcenterunit", "By cost center and cost unit.xml"),
         ("department", "By department.xml"),
         ("employee", "By employee.xml")
      ];
   }

   /// <summary>
   /// Lazily yields one message per employee-level error and one per failing wage component. A
   /// missing or non-array "results" or "wageComponentItems" yields nothing, and entries that are
   /// not objects are skipped.
   /// </summary>
   private static IEnumerable<string> CollectErrors(JsonNode answer)
   {
      foreach (var employee in (answer?["results"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
      {
         var employeeIdText = JsonDateHelpers.GetPropertyText(employee, "employeeId");

         if (employee["error"] is JsonObject employeeError)
         {
            yield return employeeIdText + ": " + JsonDateHelpers.GetPropertyText(employeeError, "detail");
         }

         foreach (var component in (employee["wageComponentItems"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
         {
            if (component["error"] is JsonObject componentError)
            {
               // The component number is the "index" property plus one, so index 2 reads
               // "component 3"; a missing index reads "component 1".
               yield return $"{employeeIdText}, component {JsonDateHelpers.GetPropertyLong(component, "index").GetValueOrDefault() + 1L}: {JsonDateHelpers.GetPropertyText(componentError, "detail")}";
            }
         }
      }
   }

   /// <summary>
   /// Yields one query string per combination of year and period filter values, paired with a
   /// dictionary holding only those year and period arguments.
   /// </summary>
   private static IEnumerable<(string, Dictionary<string, string>)> BuildQueryStrings(
      GlobalState owner,
      ExecutionOptions executionOptions,
      EntityRequestSpec table,
      QueryObject queryObject)
   {
      var urlParts = new List<string>();

      // Name value pair only for specified fields.
      foreach (var columnName in table.QueryParameters)
      {
         string? memberName;

         // Maps each supported query parameter to the member whose equality filter supplies its
         // value; unknown parameters map to null and are skipped.
         switch (columnName)
         {
            case "employeeId":
               memberName = EmployeeIdParameterName;
               break;
            case "payrollRunId":
               memberName = "payroll_run_id";
               break;
            case "leaveGroupId":
               memberName = "leave_group_id";
               break;
            case "employeeType":
               memberName = "employee_type";
               break;
            case "status":
               memberName = "status";
               break;
            case "type":
               memberName = "type";
               break;
            case "extraFieldType":
               memberName = "extra_field_type";
               break;
            default:
               memberName = null;
               break;
         }

         if (memberName != null)
         {
            string? sqlText = GetEqualityFilterValue(owner, executionOptions, queryObject, memberName);

            // Null or empty filter values add no parameter; other values are URL-escaped.
            if (sqlText is { Length: > 0 })
            {
               urlParts.Add($"{columnName}={Uri.EscapeDataString(sqlText)}");
            }
         }
      }

      // The date parameters are added only when the table lists them and a date filter on the
      // matching member exists.
      foreach (var requirement in new[] { ("createdFrom", "created_at"), ("changedFrom", "changed_at") })
      {
         var (filterName, memberName) = requirement;

         if (Array.IndexOf(table.QueryParameters, filterName) >= 0)
         {
            var sqlDateTime = GetDateTimeFilterValue(owner, executionOptions, queryObject, memberName);

            if (sqlDateTime.HasValue)
            {
               urlParts.Add($"{filterName}={Uri.EscapeDataString(JsonDateHelpers.FormatLocalDateTime(sqlDateTime.Value))}");
            }
         }
      }

      // A single null entry keeps the loop below running once when the table takes no year; if the
      // filter gives no values, no query strings are yielded at all.
      var possibleYears = Array.IndexOf(table.QueryParameters, "year") < 0 ?
         [(int?)null]
         :
         GetIntegerFilterValues(owner, executionOptions, queryObject, "year");

      var possiblePeriods = Array.IndexOf(table.QueryParameters, "period") < 0 ?
         [(int?)null]
         :
         GetIntegerFilterValues(owner, executionOptions, queryObject, "period");

      foreach (var year in possibleYears)
      {
         foreach (var period in possiblePeriods)
         {
            // Copying the shared parts keeps each combination from picking up another's year and
            // period.
            var parts        = new List<string>(urlParts);
            var urlArguments = new Dictionary<string, string>(StringComparer.Ordinal);

            if (year.HasValue)
            {
               var value = year.Value.ToString(CultureInfo.InvariantCulture);
               parts.Add($"year={value}");
               urlArguments["year"] = value;
            }

            if (period.HasValue)
            {
               var value = period.Value.ToString(CultureInfo.InvariantCulture);
               parts.Add($"period={value}");
               urlArguments["period"] = value;
            }

            // With no parts at all the query string is null rather than empty.
            yield return (parts.Count == 0 ? null : string.Join("&", parts), urlArguments);
         }
      }
   }
}
