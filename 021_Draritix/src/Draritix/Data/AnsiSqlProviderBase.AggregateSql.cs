using System;
using System.Data;
using System.Data.SqlTypes;
using Draritix.Basics;
using System.Text;
using System.Linq;
using System.Numerics;

namespace Draritix.Data;

/// <summary>
/// Base class for ANSI SQL providers (but not necessarily SQL based). AnsiSql providers
/// have the capability to accept an ANSI SQL string and use the subset of ANSI SQL that
/// is accepted by the target service.
/// 
/// Beware: ANSI SQL as understood in this context is a subset of the particular dialect.
/// </summary>
public abstract partial class AnsiSqlProviderBase : GenericConnectionDataProvider, IDdlProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider, IDdlLockProvider, IDdlStreamingProvider, ISlowStatementProbes
{
  /// <summary>
  /// <para>
  /// Translate the aggregates the optimizer asked to be answered by the service into
  /// portions of the select list.
  /// </para>
  /// <para>
  /// A return value of false means the whole set must not be requested: this provider
  /// was not interested, or a portion of the set reached it that is not one of the
  /// generated expressions. Nothing is forwarded partially. This must be checked before
  /// assembling the balance of the statement, so that nothing has to be undone after a
  /// refusal.
  /// </para>
  /// </summary>
  private bool AppendAggregateSql(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string tableName,
    AggregateRequest[] aggregateRequests,
    StringBuilder builder)
  {
    foreach (AggregateRequest aggregateRequest in aggregateRequests)
    {
      // A separator goes before every expression except the first, so the builder is expected to
      // be empty on entry.
      if (builder.Length > 0)
      {
        builder.Append(", ");
      }

      switch (aggregateRequest.Function)
      {
        case AggregateFunction.Count:
          builder.Append("count(*)");
          break;

        case AggregateFunction.Min:
        case AggregateFunction.Max:
          if (aggregateRequest.Column == null)
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"No aggregate pushed to '{tableName}': '{aggregateRequest.Function}' was asked without a column.",
              messageId: "itgenagg002",
              loggingLevel: LoggingLevel.Info,
              dataSource: this.Name,
              container: tableName);
            // On false, the builder holds a partial select list; the caller must discard it.
            return false;
          }

          builder.Append(aggregateRequest.Function == AggregateFunction.Min ? "min(" : "max(");
          builder.Append(
            GetEscapedIdentifier(
              owner,
              executionOptions,
              sqlExecutionStep,
              aggregateRequest.Column.Name,
              allowStandardize: false,
              identifierMightBeFqn: false));
          builder.Append(')');
          break;

        case AggregateFunction.Sum:
          if (aggregateRequest.Column == null)
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"No aggregate pushed to '{tableName}': '{aggregateRequest.Function}' was asked without a column.",
              messageId: "itgenagg013",
              loggingLevel: LoggingLevel.Info,
              dataSource: this.Name,
              container: tableName);
            return false;
          }

          var sumArgument = GetEscapedIdentifier(
            owner,
            executionOptions,
            sqlExecutionStep,
            aggregateRequest.Column.Name,
            allowStandardize: false,
            identifierMightBeFqn: false);

          string widenTo = null;
          // A sum over a narrow integral column can leave the column's own range: three values of
          // 30000 add up to 90000, beyond 16 bits. Unless a provider declares a wider type to cast
          // to, the whole set is refused rather than sent unwidened.
          if (IsSmallIntegerColumn(aggregateRequest.Column))
          {
            var (widen, type) = GetWideningForSumOfNarrowIntegral();
            if (!widen)
            {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"No aggregate pushed to '{tableName}': '{this.Name}' has not declared how an integral column narrower than 64 bits is widened before it is added up.",
                messageId: "itgenagg014",
                loggingLevel: LoggingLevel.Info,
                dataSource: this.Name,
                container: tableName);
              return false;
            }
            widenTo = type;
          }

          builder.Append("sum(");
          if (widenTo == null)
          {
            builder.Append(sumArgument);
          }
          else
          {
            // The result has the form sum(cast(column as type)).
            builder.Append("cast(");
            builder.Append(sumArgument);
            builder.Append(" as ");
            builder.Append(widenTo);
            builder.Append(')');
          }

          builder.Append(')');
          break;

        default:
          // A function that this provider is not able to generate: refuse the whole set
          // rather than forward a subset of it.
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"No aggregate pushed to '{tableName}': '{aggregateRequest.Function}' is not generated on {this.Name}.",
            messageId: "itgenagg015",
            loggingLevel: LoggingLevel.Info,
            dataSource: this.Name,
            container: tableName);
          return false;
      }
    }

    return true;
  }

  /// <inheritdoc/>
  public override bool SupportsAggregatePushdown => true;

  /// <inheritdoc/>
  public override RowCountCost GetRowCountCost(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    ObjectDefinition objectDefinition,
    bool withFilter)
  {
    // A filtered count is reported at a higher cost than an unfiltered one.
    return withFilter ? RowCountCost.Statement : RowCountCost.OneRequest;
  }

  /// <summary>
  /// Calculate the requested aggregates of a query object on the service.
  /// 
  /// The same filters are used as for retrieving the rows themselves, with the
  /// aggregates generated in place of the row itself.
  /// 
  /// When the aggregates cannot be translated, nothing is returned: the optimizer then
  /// retrieves the rows and calculates the aggregates itself.
  /// </summary>
  protected override (ActionResultStatus, object[]) FetchAggregatesInternal(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    EntityFieldCollection entityFields, 
    QueryObject queryObject,
    ParameterList parameters,
    AggregateRequest[] aggregateRequests)
  {
    if (IsAggregatePushdownDisabled(owner, executionOptions, sqlExecutionStep, entityFields))
    {
      return (ActionResultStatus.Error, null);
    }

    // No requests means nothing to push. Unknown is returned rather than an empty success, so the
    // optimizer calculates the aggregates itself.
    if (aggregateRequests == null
      || aggregateRequests.Length == 0)
    {
      return (ActionResultStatus.Error, null);
    }

    string tableName = entityFields.GetFullQualifiedName(owner, executionOptions);

    try
    {
      // Point-in-time queries are never pushed, because this statement carries no point in time.
      if (queryObject != null
        && queryObject.PointInTime.HasValue)
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"No aggregate pushed to '{tableName}': the query asks for a point in time.",
          messageId: "itgenagg016",
          loggingLevel: LoggingLevel.Info,
          dataSource: this.Name,
          container: tableName);
        return (ActionResultStatus.Error, null);
      }

      DataContainerColumnMetadata columnMetadata = GetObjectMetadata(
        owner,
        executionOptions,
        sqlExecutionStep,
        tableName,
        raiseErrorIfNotFound: false).Item2;

      if (columnMetadata == null)
      {
        return (ActionResultStatus.Error, null);
      }

      // Only the first metadata entry is used as the object definition.
      var objectDefinition = columnMetadata.FirstOrDefault().Value;

      var escapedTableName = GetEscapedTableName(
        owner,
        executionOptions,
        sqlExecutionStep,
        queryObject,
        entityFields,
        objectDefinition,
        false);

      // This is only an initial capacity of 32 characters per request, for example 96 for three
      // requests. The builder grows beyond it when needed.
      var builder = new StringBuilder(32 * aggregateRequests.Length);

      // Translation is checked before the where clauses are built, so a refusal leaves nothing to
      // undo.
      if (!AppendAggregateSql(owner, executionOptions, sqlExecutionStep, tableName, aggregateRequests, builder))
      {
        // A portion of the set reached this provider that is not one of the generated
        // expressions: nothing is forwarded partially.
        return (ActionResultStatus.Error, null);
      }

      var whereClauses = queryObject == null
        ? null
        : GetQueryObjectSqlWhereClauses(
            owner, executionOptions, sqlExecutionStep, queryObject, false, false);

      string sql;
      ParameterList statementParameters;
      // Without filters, the statement has no where clause and no parameters.
      if (whereClauses == null
        || whereClauses.Length == 0)
      {
        sql = $"select {builder} from {escapedTableName}";
        statementParameters = null;
      }
      else if (whereClauses.Length > 1)
      {
        // Aggregating a set assembled from several statements would have to figure out
        // which rows are a repetition of which. Nothing is forwarded.
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"No aggregate pushed to '{tableName}': the filters assemble into {whereClauses.Length:N0} statements, which may overlap.",
          messageId: "itgenagg017",
          loggingLevel: LoggingLevel.Info,
          dataSource: this.Name,
          container: tableName,
          count: whereClauses.Length);
        return (ActionResultStatus.Error, null);
      }
      else
      {
        // The where clause is appended verbatim after the table name. Its parameters come from the
        // query object that belongs to that clause, not from the outer one.
        sql = $"select {builder} from {escapedTableName} {whereClauses[0].Clause}";
        statementParameters = GetQueryObjectSqlParameters(
          owner,
          executionOptions,
          whereClauses[0].QueryObject);
      }

      var (actionResultStatus, resultSet) = PassthroughSqlActionTable(
        owner,
        executionOptions,
        sqlExecutionStep,
        sql,
        statementParameters,
        tableName);

      // Without a group by, the statement yields exactly one row; any other count, or a failed
      // call, is treated as unknown.
      if (!actionResultStatus.IsSuccessState()
        || resultSet == null
        || resultSet.Data.Count != 1)
      {
        return (ActionResultStatus.Error, null);
      }

      var row = resultSet.Data[0];

      object[] aggregates = new object[aggregateRequests.Length];
      for (int i = 0; i < aggregateRequests.Length; i++)
      {
        // The select list holds one expression per request in request order, so column i answers
        // aggregateRequests[i]. A missing column or a null answer stays null and is not converted;
        // an aggregate over no rows, such as min on an empty table, comes back as null.
        object value = i < row.Length ? row[i] : null;
        if (value != null)
        {
          value = ConvertAggregateValue(owner, executionOptions, value, aggregateRequests[i]);

          // One value that cannot be converted refuses the whole set, even when earlier values
          // converted.
          if (value == null)
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"No aggregate pushed to '{tableName}': the value '{this.Name}' answered for '{aggregateRequests[i].Function}' cannot be brought to the type declared for it.",
              messageId: "itgenagg018",
              loggingLevel: LoggingLevel.Info,
              dataSource: this.Name,
              container: tableName);
            return (ActionResultStatus.Error, null);
          }
        }

        aggregates[i] = value;
      }

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Pushed {aggregateRequests.Length:N0} aggregate(s) to '{this.Name}' as '{sql}'.",
        messageId: "itgenagg001",
        loggingLevel: LoggingLevel.Info,
        dataSource: this.Name,
        container: tableName,
        count: aggregateRequests.Length);

      return (ActionResultStatus.Successful, aggregates);
    }
    catch (Exception exception)
    {
      // The exception is annotated with the table and the requests, then rethrown with throw; so
      // its original stack trace is kept.
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-fetch-aggregates-table", tableName);
      // aggregateRequests is not null here because the null case returns before the try.
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-fetch-aggregates-requests", string.Join(", ", aggregateRequests.Select(w => w.ToString())));

      throw;
    }
  }

  /// <summary>
  /// The declaration of how an integral column narrower than 64 bits is widened before
  /// it is added up.
  ///
  /// Returns whether widening is declared, and the type to cast to. By default nothing
  /// is declared, so sums over such columns are not pushed to the service.
  /// </summary>
  protected virtual (bool widen, string type) GetWideningForSumOfNarrowIntegral()
  {
    // By default no widening is declared, so sums over narrow integral columns stay with the
    // optimizer.
    return (false, null);
  }

  /// <inheritdoc/>
  protected virtual (bool, string) GetTextGroupingStrategy()
  {
    return (false, null);
  }

  /// <inheritdoc cref="GetTextGroupingStrategy()"/>
  protected virtual (bool, string) GetTextGroupingStrategy(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    ObjectDefinition objectDefinition,
    DatabaseColumn column)
  {
    // By default the column context is ignored. Overrides may choose per column.
    return GetTextGroupingStrategy();
  }
}
