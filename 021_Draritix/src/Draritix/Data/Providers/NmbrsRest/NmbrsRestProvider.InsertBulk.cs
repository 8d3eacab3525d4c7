/*
 * Turns a bulk insert of employee variable wage components into batched POST requests grouped by
 * company, and hands every other target to the base bulk insert. InsertBulk reads every input row
 * first, drops null columns, settles the company code from the row or the partition code, maps the
 * values, checks the route values and groups the rows per company. It then cuts each company's
 * rows into chunks of at most 100 and passes each chunk to WriteWageComponentBatch. That method
 * nests the items per employee, year and period into one JSON body, posts it, and throws when any
 * item is refused. The running inserted count is passed down so the error can say how many rows
 * were already written.
 */
using Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;

namespace Draritix.Data.Providers.NmbrsRest;

/// <summary>
/// Nmbrs API provider for data access.
/// </summary>
public partial class NmbrsRestProvider : JsonProviderFromHttpWithOAuthBase, IFileManagementProvider, IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
{
    /// <summary>
    /// Executes the action 'Insert Bulk'.
    /// </summary>
    /// <returns>Action result.</returns>
    public override (ActionResultStatus, InsertResponse) InsertBulk(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      EntityFieldCollection fields,
      ResultSet inputResultSet,
      long? maxBatchSizeRows,
      string partitionCode,
      int maxBatchRetryCount,
      int retryBatchIntervalMs,
      long retryMaxBatchAcceptableFailedRows)
    {
      (EntityRequestSpec variableWageComponentsParameters, ObjectDefinition objectDefinition) = IsOpened
        ? ResolveWriteTarget(owner, executionOptions, sqlExecutionStep, fields)
        : (variableWageComponentsParameters: null, objectDefinition: null);

      // Only 'EmployeeVariableWageComponents' is rewritten as a batch; any other resource keeps the
      // standard 'INSERT INTO' behaviour.
      if (variableWageComponentsParameters?.Action != EmployeeVariableWageComponentsEntity ||
          variableWageComponentsParameters.InsertAction == null ||
          objectDefinition == null)
      {
        // This path is also taken when the provider is not open, because both targets are then
        // null.
        return base.InsertBulk(
          owner,
          executionOptions,
          sqlExecutionStep,
          fields,
          inputResultSet,
          maxBatchSizeRows,
          partitionCode,
          maxBatchRetryCount,
          retryBatchIntervalMs,
          retryMaxBatchAcceptableFailedRows);
      }

      // This runs before any row is read or sent, so if it throws, no request has been made.
      ValidateObjectUse(owner, executionOptions, sqlExecutionStep, objectDefinition, null);

      // The Fields of this operation supply year, period and the item schema used in
      // WriteWageComponentBatch.
      OperationDefinition batchDefinition = GetWriteOperation(owner, executionOptions, variableWageComponentsParameters.InsertAction);

      // Row values are read by each column's Position.
      DatabaseColumn[] inputColumns = inputResultSet.Fields.ToArray();

      // Batch per company code (partition code); the item per row keeps its own year and period.
      Dictionary<string, List<Dictionary<string, object>>> rowsPerCompanyCode =
        new Dictionary<string, List<Dictionary<string, object>>>(StringComparer.OrdinalIgnoreCase);

      // With no data, nothing is sent and the result reports Successful with 0 inserted rows.
      foreach (ISparseArray row in inputResultSet.Data ?? [])
      {
        // Null values are dropped, so a null company id falls back to the partition code and a
        // null route value counts as missing.
        List<(string name, object value)> columnValues = inputColumns
          .Select(column => (name: column.Name, value: row[column.Position]))
          .Where(columnValue => columnValue.value != null)
          .ToList();

        // When there is no company id column, FirstOrDefault yields a default tuple and its null
        // value is converted.
        string rowCompanyCode = Draritix.Basics.DataBasicUtility.ConvertToString(
          owner,
          executionOptions,
          columnValues.FirstOrDefault(columnValue => columnValue.name == CompanyIdParameterName).value);

        if (string.IsNullOrEmpty(rowCompanyCode))
        {
          // An empty or "DEFAULT" partition code is replaced by GetPartitionCode(); any other
          // partition code, such as "1234", is used as it stands.
          rowCompanyCode = string.IsNullOrEmpty(partitionCode) || partitionCode == "DEFAULT"
            ? GetPartitionCode()
            : partitionCode;
        }

        Dictionary<string, object> values = MapColumnValues(
          owner,
          executionOptions,
          variableWageComponentsParameters,
          variableWageComponentsParameters.InsertAction,
          columnValues);

        // The company code is checked first, then employee id, year and period in the mapped
        // values; for example, a row with a company but no period reports "period".
        string missingRouteParameter = string.IsNullOrEmpty(rowCompanyCode)
          ? CompanyIdParameterName
          : new[] { EmployeeIdParameterName, "year", "period" }
            .FirstOrDefault(parameterName => !values.ContainsKey(parameterName));

        if (missingRouteParameter != null)
        {
          // Every row is grouped before any request, so one incomplete row stops the whole
          // statement before anything is written.
          throw CreateMissingValueException(
            owner,
            executionOptions,
            missingRouteParameter,
            variableWageComponentsParameters.Action);
        }

        // The dictionary ignores case, so "ab1" and "AB1" share one batch under the first
        // spelling, which goes into the URL.
        if (!rowsPerCompanyCode.TryGetValue(rowCompanyCode, out List<Dictionary<string, object>> companyItems))
        {
          companyItems = [];
          rowsPerCompanyCode[rowCompanyCode] = companyItems;
        }

        companyItems.Add(values);
      }

      // The chunk size is clamped to the range 1 to 100: null gives 100, 250 gives 100, and 0 or a
      // negative value gives 1.
      int chunkSize = (int)Math.Max(1, Math.Min(maxBatchSizeRows ?? 100, 100));
      // The total is used only in the refusal message.
      long totalRowCount = rowsPerCompanyCode.Values.Sum(items => (long)items.Count);
      long insertedRowCount = 0;

      foreach (KeyValuePair<string, List<Dictionary<string, object>>> companyBatch in rowsPerCompanyCode)
      {
        for (int chunkStart = 0; chunkStart < companyBatch.Value.Count; chunkStart += chunkSize)
        {
          // Cancellation is checked before each request; chunks already sent stay written.
          executionOptions.CancellationToken.ThrowIfCancellationRequested();

          // For example, 230 rows with chunkSize 100 give the chunks 0–99, 100–199 and 200–229.
          List<Dictionary<string, object>> chunk = companyBatch.Value
            .Skip(chunkStart)
            .Take(chunkSize)
            .ToList();

          // The count from before this chunk is passed in so that a failure can report the rows
          // written so far.
          insertedRowCount += WriteWageComponentBatch(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            batchDefinition,
            companyBatch.Key,
            chunk,
            insertedRowCount,
            totalRowCount);
        }
      }

      // Reaching this point means that no chunk reported a failure.
      return (ActionResultStatus.Successful, new InsertResponse(null, insertedRowCount, null));
    }

    /// <summary>
    /// Sends one wage component batch for one company (aka payroll administration) as an authorized call.
    /// </summary>
    /// <returns>Number of accepted rows.</returns>
    private long WriteWageComponentBatch(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      ObjectDefinition objectDefinition,
      OperationDefinition batchDefinition,
      string companyCode,
      IEnumerable<Dictionary<string, object>> rows,
      long rowsAlreadyInsertedCount,
      long totalRowCount)
    {
      // First throws if the operation has no "year" or "period" field.
      ParameterDefinition yearParameter = batchDefinition.Fields
        .First(fParameter => fParameter.Name == "year");

      ParameterDefinition periodParameter = batchDefinition.Fields
        .First(fParameter => fParameter.Name == "period");

      JsonArray employees = [];
      // The key uses the JSON text of year and period, so items for the same employee and period
      // go into one employee entry.
      Dictionary<(string employeeId, string year, string period), JsonArray> itemsPerPeriod = new Dictionary<(string employeeId, string year, string period), JsonArray>();

      foreach (Dictionary<string, object> row in rows)
      {
        JsonNode yearJsonNode = ConvertToJsonValue(owner, executionOptions, yearParameter, row["year"]);
        JsonNode periodJsonNode = ConvertToJsonValue(owner, executionOptions, periodParameter, row["period"]);

        (string employeeId, string year, string period) = (
          Draritix.Basics.DataBasicUtility.ConvertToString(owner, executionOptions, row[EmployeeIdParameterName]),
          yearJsonNode?.ToJsonString(),
          periodJsonNode?.ToJsonString());

        // The same JsonArray is stored here and placed in the employee object, so items added
        // later still appear in the request body.
        if (!itemsPerPeriod.TryGetValue((employeeId, year, period), out JsonArray wageComponentItems))
        {
          wageComponentItems = [];
          itemsPerPeriod[(employeeId, year, period)] = wageComponentItems;

          employees.Add(new JsonObject
          {
            ["employeeId"] = employeeId,
            ["periodDetails"] = new JsonObject
            {
              ["year"] = yearJsonNode,
              ["period"] = periodJsonNode
            },
            ["wageComponentItems"] = wageComponentItems
          });
        }

        // Each non-placeholder field that the row holds, other than year and period, goes into the
        // item under its Template as the property name.
        JsonObject item = new JsonObject();

        foreach (ParameterDefinition schemaProperty in batchDefinition.Fields.Where(fParameter =>
                   !fParameter.IsPlaceholder &&
                   fParameter != yearParameter &&
                   fParameter != periodParameter &&
                   row.ContainsKey(fParameter.Name)))
        {
          item[schemaProperty.Template] = ConvertToJsonValue(
            owner,
            executionOptions,
            schemaProperty,
            row[schemaProperty.Name]);
        }

        wageComponentItems.Add(item);
      }

      JsonObject requestContent = new JsonObject
      {
        ["employees"] = employees
      };

      // The bytes are UTF-8 to match the content type sent with them.
      byte[] content = Encoding.UTF8.GetBytes(requestContent.ToJsonString());

      // The company code is escaped because it becomes a path segment.
      JsonNode responseContent = SendWriteRequest(
        owner,
        executionOptions,
        sqlExecutionStep,
        "POST",
        "/api/companies/" + Uri.EscapeDataString(companyCode) + "/employees/variablewagecomponents/batch",
        content,
        "application/json; charset=utf-8",
        objectDefinition,
        EmployeeVariableWageComponentsEntity);

      // A missing count reads as 0.
      long successCount = JsonDateHelpers.GetPropertyLong(responseContent, "successCount").GetValueOrDefault();

      long failureCount = JsonDateHelpers.GetPropertyLong(responseContent, "failureCount").GetValueOrDefault();

      // The batch fails if anything was refused or nothing was accepted, so a response without
      // counts also throws; earlier chunks are not undone.
      if (failureCount > 0 || successCount == 0)
      {
        // At most five error messages are joined into the message.
        string failureDetails = string.Join("; ", CollectErrors(responseContent).Take(5));

        // For example, 100 rows already written, 40 accepted here and 230 in total give "140 of
        // the 230 rows".
        throw new ValidationException(
          owner,
          executionOptions,
          "itgennrs040",
          StringifyFormat.FormatSafe(
            GetTranslation(
              owner,
              executionOptions,
              "fenladex_nrs_batch_partly_refused_par4",
              "Nmbrs refused {0} of the wage components of this batch: {1}. {2} of the {3} rows of the statement were written; correct the others and insert only those."),
            failureCount,
            failureDetails,
            rowsAlreadyInsertedCount + successCount,
            totalRowCount));
      }

      // Only accepted rows are counted, and this point is reached only when none were refused.
      return successCount;
    }
}
