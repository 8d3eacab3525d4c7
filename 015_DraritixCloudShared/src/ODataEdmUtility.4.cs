using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Draritix.Basics;
using Draritix.Cloud.Shared.Models;
using Draritix.Data;
using Microsoft.AspNetCore.Http;
using Microsoft.OData;
using Microsoft.OData.Edm;
using Microsoft.OData.UriParser;
using Microsoft.OData.UriParser.Aggregation;

namespace Draritix.Cloud.Shared
  {

  /// <summary>
  /// Utility functions for working with OData EDM.
  /// </summary>
  public static partial class ODataEdmUtility
    {

    /// <summary>
    /// Create a SQL statement from the applied aggregation via draritix-apply.
    /// </summary>
    /// <param name="owner">Context of the request.</param>
    /// <param name="executionOptions">Options of the execution.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="dataContext">Context to use for retrieving a representation of the data source to query as input and of the operators often named but not always equal to OData filter operators.</param>
    /// <param name="entityType">Entity type of the resource set.</param>
    /// <param name="objectDefinition">OData object definition of the root.</param>
    /// <param name="edmModelMappings">EDM Model mappings.</param>
    /// <param name="dataContainerAlias">Alias of the underlying data source, like 'west' or 'all'.</param>
    /// <param name="applyClause">Apply clause for OData aggregation (commonly known as the apply-section).</param>
    /// <param name="topValue">Number of rows to return.</param>
    /// <param name="count">If specified, the number of rows is reported instead of the actual row.s</param>
    /// <param name="useDraritixSql">When true, multipart identifiers are not enclosed on each level within brackets.</param>
    /// <returns>The aggregation SQL, parameters, projection list and count report preset.</returns>
    public static (string, ParameterList, ODataApplyProjectedProperty[], bool) GetSqlStatementFromODataApply(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      DataContextBase dataContext,
      DraritixEdmEntityType entityType,
      ObjectDefinition objectDefinition,
      EdmModelMappings edmModelMappings,
      string dataContainerAlias,
      ApplyClause applyClause,
      long? topValue,
      bool? count,
      bool useDraritixSql)
      {
      StringBuilder sbQuery = new StringBuilder(360);
      ParameterList parameterList = new ParameterList();
      string call_safe_name = null;

      try
        {
        if (objectDefinition == null)
          {
          throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgenedm132",
            "Missing object definition.");
          }

        if (applyClause == null)
          {
          throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgenedm146",
            "Missing OData apply clause.");
          }

        string full_qualified_name = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Create SQL query to aggregate data of '{full_qualified_name}'.",
          "itgenedm143",
          LoggingLevel.Debug);

        // An alias selects the data container by appending "@alias" to the call-safe name. Without
        // one, the plain name is used.
        if (!string.IsNullOrEmpty(dataContainerAlias))
          {
          call_safe_name = $"{objectDefinition.CallSafeName}@{dataContainerAlias}";
          }
        else
          {
          call_safe_name = objectDefinition.CallSafeName;
          }

        FilterClause filter_clause       = null;
        GroupByTransformationNode    tr_gb_node = null;
        AggregateTransformationNode  tr_ag_node = null;

        // Flow: parse the transformation chain (filter / groupby / aggregate), then build projected columns and WHERE/GROUP BY SQL.
        foreach (TransformationNode node in applyClause.Transformations)
          {
          switch (node)
            {
            case FilterTransformationNode filterNode:
              {
              // The filter transformation must come first and only once. Any filter after a
              // groupby or aggregate is rejected, because the generated WHERE clause always runs
              // before aggregation.
              if (filter_clause != null ||
                  tr_gb_node != null ||
                  tr_ag_node != null)
                {
                throw new ValidationException(
                  owner,
                  executionOptions,
                  $"itgenedm134",
                  DefaultCloudTranslations.fenladex_cloud_edm134_msg(owner, executionOptions),
                  DefaultCloudTranslations.fenladex_cloud_edm134_hint(owner, executionOptions));
                }

              filter_clause = filterNode.FilterClause;
              break;
              }
            case GroupByTransformationNode groupByNode:
              {
              // At most one groupby or aggregate step is accepted, and never both at top level.
              // Nested aggregation is only possible as the groupby's child.
              if (tr_gb_node != null ||
                  tr_ag_node != null)
                {
                throw new ValidationException(
                  owner,
                  executionOptions,
                  $"itgenedm135",
                  DefaultCloudTranslations.fenladex_cloud_edm135_msg(owner, executionOptions),
                  DefaultCloudTranslations.fenladex_cloud_edm135_hint(owner, executionOptions));
                }

              tr_gb_node = groupByNode;

              if (groupByNode.ChildTransformations != null)
                {
                // A groupby child must be a single aggregate step. Its aggregates are emitted in
                // the same select as the group columns.
                if (groupByNode.ChildTransformations is AggregateTransformationNode tchAggregateNode)
                  {
                  tr_ag_node = tchAggregateNode;
                  }
                else
                  {
                  throw new ValidationException(
                    owner,
                    executionOptions,
                    $"itgenedm204",
                    StringifyFormat.FormatSafe(DefaultCloudTranslations.fenladex_cloud_edm133_msg_par1(owner, executionOptions), groupByNode.ChildTransformations.Kind),
                    DefaultCloudTranslations.fenladex_cloud_edm133_hint(owner, executionOptions));
                  }
                }

              break;
              }
            case AggregateTransformationNode singleAggregateNode:
              {
              // A top-level aggregate without groupby yields one row over the whole (filtered)
              // source. It is rejected once a groupby or aggregate was seen.
              if (tr_gb_node != null ||
                  tr_ag_node != null)
                {
                throw new ValidationException(
                  owner,
                  executionOptions,
                  $"itgenedm205",
                  DefaultCloudTranslations.fenladex_cloud_edm135_msg(owner, executionOptions),
                  DefaultCloudTranslations.fenladex_cloud_edm135_hint(owner, executionOptions));
                }

              tr_ag_node = singleAggregateNode;

              break;
              }
            default:
              throw new ValidationException(
                owner,
                executionOptions,
                $"itgenedm133",
                StringifyFormat.FormatSafe(DefaultCloudTranslations.fenladex_cloud_edm133_msg_par1(owner, executionOptions), node.Kind),
                DefaultCloudTranslations.fenladex_cloud_edm133_hint(owner, executionOptions));
            }
          }

        // A request with only a filter, or with no transformations at all, is rejected here. It
        // would produce a select without columns.
        if (tr_gb_node == null &&
            tr_ag_node == null)
          {
          throw new ValidationException(
            owner,
            executionOptions,
            $"itgenedm142",
            DefaultCloudTranslations.fenladex_cloud_edm142_msg(owner, executionOptions),
            DefaultCloudTranslations.fenladex_cloud_edm142_hint(owner, executionOptions));
          }

        List<ODataApplyProjectedProperty> lAliases    = new List<ODataApplyProjectedProperty>();
        // Group column names and aggregate aliases share this set, case-insensitively. This makes
        // "Amount" and "amount" collide and keeps result column names unique.
        HashSet<string>                   projections = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        StringBuilder sbColumnsAndAliases = new StringBuilder(240);
        StringBuilder sbGroupBy           = new StringBuilder(120);

        // This is shared by the group loop and the aggregate loop, so the first aggregate gets a
        // comma only when group columns were written before it.
        bool bFirst = true;

        if (tr_gb_node != null)
          {
          foreach (GroupByPropertyNode groupByPropertyNode in tr_gb_node.GroupingProperties)
            { // Only simple property paths (t.field) without child transformations.
            // Only a direct property of the range variable, like $it/Field, with no nested
            // transformations is accepted. Navigation paths and computed expressions are rejected.
            if (groupByPropertyNode.Expression is not SingleValuePropertyAccessNode
                  {
                    Source: ResourceRangeVariableReferenceNode
                  } spaNode ||
                !(groupByPropertyNode.ChildTransformations == null || groupByPropertyNode.ChildTransformations.Count == 0))
              {
              throw new ValidationException(
                owner,
                executionOptions,
                $"itgenedm136",
                StringifyFormat.FormatSafe(DefaultCloudTranslations.fenladex_cloud_edm136_msg_par1(owner, executionOptions), groupByPropertyNode.Name),
                DefaultCloudTranslations.fenladex_cloud_edm136_hint(owner, executionOptions));
              }

            string logicalGroupColumnName = (spaNode.Property as IEdmNamedElement).Name;

            // Translate back within table model.
            if (!edmModelMappings.TryGetPropertyNameFromNormalized(
                  owner,
                  executionOptions,
                  logicalGroupColumnName,
                  out string physicalGroupColumnName))
              {
              // When no mapping exists, the logical name is used as the physical column name
              // unchanged.
              physicalGroupColumnName = logicalGroupColumnName;
              }

            // A property grouped twice is rejected with the same duplicate-name error as a
            // clashing alias.
            if (!projections.Add(logicalGroupColumnName))
              {
              throw new ValidationException(
                owner,
                executionOptions,
                $"itgenedm206",
                StringifyFormat.FormatSafe(DefaultCloudTranslations.fenladex_cloud_edm141_msg_par1(owner, executionOptions), logicalGroupColumnName),
                DefaultCloudTranslations.fenladex_cloud_edm141_hint(owner, executionOptions));
              }

            AppendCommaIfNotFirstInQuery(sbColumnsAndAliases, ref bFirst);

            // The group column is written as the physical column with the logical name as its
            // alias, so results come back under the name the OData client used.
            AppendColumnName(sbColumnsAndAliases, "t", physicalGroupColumnName, useDraritixSql);
            sbColumnsAndAliases.Append(' ');
            AppendColumnName(sbColumnsAndAliases, logicalGroupColumnName, useDraritixSql);

            // Fill GROUP BY based on first column instead of alias, because of limitations in post-processing.
            if (sbGroupBy.Length > 0)
              {
              sbGroupBy.AppendLine();
              sbGroupBy.Append(",      ");
              }

            AppendColumnName(sbGroupBy, "t", physicalGroupColumnName, useDraritixSql);

            // The false flag marks a group column. Aggregates are added with true, in select
            // order.
            lAliases.Add(new ODataApplyProjectedProperty(logicalGroupColumnName, false));
            }
          }

        if (tr_ag_node != null)
          {
          foreach (AggregateExpressionBase aggregateExpressionBase in tr_ag_node.AggregateExpressions)
            {
            if (aggregateExpressionBase is not AggregateExpression aggregateExpression)
              {
              throw new ValidationException(
                owner,
                executionOptions,
                $"itgenedm137",
                DefaultCloudTranslations.fenladex_cloud_edm137_msg(owner, executionOptions),
                DefaultCloudTranslations.fenladex_cloud_edm137_hint(owner, executionOptions));
              }

            string alias = aggregateExpressionBase.Alias;

            // The alias is written into the SQL text rather than passed as a parameter. It is
            // therefore limited to a letter or underscore followed by letters, digits or
            // underscores.
            if (!IsValidSqlIdentifier(alias))
              {
              throw new ValidationException(
                owner,
                executionOptions,
                $"itgenedm140",
                StringifyFormat.FormatSafe(DefaultCloudTranslations.fenladex_cloud_edm140_msg_par1(owner, executionOptions), alias),
                DefaultCloudTranslations.fenladex_cloud_edm140_hint(owner, executionOptions));
              }

            // An alias that equals a group column name or an earlier alias is rejected before any
            // SQL for it is written.
            if (!projections.Add(alias))
              {
              throw new ValidationException(
                owner,
                executionOptions,
                $"itgenedm141",
                StringifyFormat.FormatSafe(DefaultCloudTranslations.fenladex_cloud_edm141_msg_par1(owner, executionOptions), alias),
                DefaultCloudTranslations.fenladex_cloud_edm141_hint(owner, executionOptions));
              }

            AppendCommaIfNotFirstInQuery(sbColumnsAndAliases, ref bFirst);

            AppendAggregation(
              owner,
              executionOptions,
              sbColumnsAndAliases,
              aggregateExpression,
              alias,
              edmModelMappings,
              "t",
              useDraritixSql);

            sbColumnsAndAliases.Append(' ');
            AppendColumnName(sbColumnsAndAliases, alias, useDraritixSql);

            lAliases.Add(new ODataApplyProjectedProperty(alias, true));
            }
          }

        sbQuery.Append("select ");
        sbQuery.Append(sbColumnsAndAliases);
        sbQuery.AppendLine();
        sbQuery.Append("from   ");
        sbQuery.Append(call_safe_name);
        sbQuery.Append(' ');
        sbQuery.Append("t");

        // Filter parameters are numbered from 1, giving :w1, :w2 and so on in the order they are
        // written.
        int parameter_number = 1;

        SingleValueNode expression_node = filter_clause?.Expression;

        if (expression_node != null)
          {
          // Apply filter used before aggregation: translate OData filter into SQL conditions for WHERE.
          (string filterSql, bool success) = ODataEdmUtility.GetSqlStatementFromODataFilter(
            owner,
            executionOptions,
            dataContext,
            entityType,
            expression_node,
            edmModelMappings,
            parameterList,
            ref parameter_number,
            useDraritixSql);

          // When the filter translates to empty SQL, the WHERE clause is left out and all rows are
          // aggregated.
          if (!string.IsNullOrEmpty(filterSql))
            {
            sbQuery.AppendLine();
            sbQuery.Append("where  ");
            sbQuery.Append(filterSql);
            }
          } // expression_node

        if (sbGroupBy.Length > 0)
          {
          sbQuery.AppendLine();
          sbQuery.Append("group");
          sbQuery.AppendLine();
          sbQuery.Append("by     ");
          sbQuery.Append(sbGroupBy);
          }

        // A null count is treated as false.
        bool count_prefer = count.HasValue && count.Value;

        if (count_prefer)
          {
          // Wrap query to count the rows.
          StringBuilder newQuery = new StringBuilder(sbQuery.Length + 120);

          newQuery.Append("select count(");
          newQuery.Append("g");
          newQuery.Append(".*)");
          newQuery.AppendLine();
          newQuery.Append("from   ( ");
          // Continuation lines of the inner query are indented by nine spaces so they line up
          // inside the parentheses. This only affects layout.
          newQuery.Append(sbQuery.ToString().Replace(System.Environment.NewLine, System.Environment.NewLine + "         "));
          newQuery.AppendLine();
          newQuery.Append("       ) ");
          newQuery.Append("g");

          sbQuery = newQuery;
          }
        else
          {
          // Top is applied after grouping, so it limits the number of result rows, not the number
          // of source rows.
          if (topValue.HasValue)
            {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"OData top {topValue:N0} rows has been specified beside the apply.",
              "itgenedm145",
              LoggingLevel.Debug,
              null,
              null,
              null,
              topValue);

            sbQuery.AppendLine();
            sbQuery.Append("limit  ");
            sbQuery.Append(topValue);
            }
          }

        string theSql = sbQuery.ToString();

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"OData apply was transformed into: {theSql}",
          "itgenedm144",
          LoggingLevel.Debug);

        return (
          theSql,
          parameterList,
          lAliases.ToArray(),
          count_prefer);
        }
      catch (Exception e)
        {
        // Context is attached to the exception, keeping values already present, and the plain
        // throw keeps the original stack trace. The SQL recorded is whatever was built before the
        // failure.
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-sql-apply-full-name", objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-sql-apply-entity-type-name", entityType?.Name);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-sql-apply-data-container-alias", dataContainerAlias);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-sql-apply-use-draritix-sql", useDraritixSql);

        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-sql-apply-sql", sbQuery.ToString());
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-sql-apply-parameters", parameterList?.ToString());
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-sql-apply-call-safe-name", call_safe_name);

        throw;
        }
      }

    /// <summary>
    /// Append a select statement for an aggregation.
    /// </summary>
    /// <param name="owner">Context of the request.</param>
    /// <param name="executionOptions">Options of the execution.</param>
    /// <param name="sb">StringBuilder to append to.</param>
    /// <param name="aggregateExpression">Aggregation to wrap.</param>
    /// <param name="alias">Alias to use for the result set.</param>
    /// <param name="edmModelMappings">EDM Model mappings.</param>
    /// <param name="tableAlias">Alias of the table to work in, '' in case not used.</param>
    /// <param name="useDraritixSql">When true, multipart identifiers are not enclosed on each level within brackets.</param>
    private static void AppendAggregation(
      GlobalState owner,
      ExecutionOptions executionOptions,
      StringBuilder sb,
      AggregateExpression aggregateExpression,
      string alias,
      EdmModelMappings edmModelMappings,
      string tableAlias,
      bool useDraritixSql)
      {
      // Counting rows needs no column, so it is written as count(t.*) and the property checks
      // below are skipped.
      if (aggregateExpression.Method == AggregationMethod.VirtualPropertyCount)
        {
        sb.Append("count(");
        sb.Append(tableAlias);
        sb.Append(".*)");

        return;
        }

      string sql_operation;
      bool distinct;

      switch (aggregateExpression.Method)
        {
        case AggregationMethod.Min:
          sql_operation = "min";
          distinct = false;
          break;
        case AggregationMethod.Max:
          sql_operation = "max";
          distinct = false;
          break;
        case AggregationMethod.Sum:
          sql_operation = "sum";
          distinct = false;
          break;
        case AggregationMethod.Average:
          sql_operation = "avg";
          distinct = false;
          break;
        // countdistinct becomes count(distinct column). Other OData methods, including custom
        // ones, are rejected.
        case AggregationMethod.CountDistinct:
          sql_operation = "count";
          distinct = true;
          break;
        default:
          throw new ValidationException(
            owner,
            executionOptions,
            $"itgenedm138",
            StringifyFormat.FormatSafe(DefaultCloudTranslations.fenladex_cloud_edm138_msg_par1(owner, executionOptions), aggregateExpression.Method),
            DefaultCloudTranslations.fenladex_cloud_edm138_hint(owner, executionOptions));
        }

      // Aggregates accept only a direct property of the range variable, the same rule the group
      // columns follow.
      if (aggregateExpression.Expression is not SingleValuePropertyAccessNode
            {
              Source: ResourceRangeVariableReferenceNode
            } spaNode)
        {
        throw new ValidationException(
          owner,
          executionOptions,
          $"itgenedm139",
          StringifyFormat.FormatSafe(DefaultCloudTranslations.fenladex_cloud_edm139_msg_par1(owner, executionOptions), alias),
          DefaultCloudTranslations.fenladex_cloud_edm139_hint(owner, executionOptions));
        }

      string logicalGroupColumnName = (spaNode.Property as IEdmNamedElement).Name;

      // Translate back within table model.
      if (!edmModelMappings.TryGetPropertyNameFromNormalized(
             owner,
             executionOptions,
             logicalGroupColumnName,
             out string physicalGroupColumnName))
        {
        physicalGroupColumnName = logicalGroupColumnName;
        }

      sb.Append(sql_operation);
      sb.Append('(');

      if (distinct)
        {
        sb.Append("distinct ");
        }

      // The physical column is aggregated. The alias is appended by the caller.
      AppendColumnName(sb, tableAlias, physicalGroupColumnName, useDraritixSql);
      sb.Append(')');
      }

    /// <summary>
    /// Append a comma on a new line unless this is the first item.
    /// </summary>
    /// <param name="sb">StringBuilder to append to.</param>
    /// <param name="first">Whether this is the first comma written.</param>
    private static void AppendCommaIfNotFirstInQuery(StringBuilder sb, ref bool first)
      {
      if (first)
        {
        first = false;
        return;
        }

      // Each further item starts on a new line with a leading comma, aligned under "select ".
      sb.AppendLine();
      sb.Append(",      ");
      }

    /// <summary>
    /// Append a column name, maybe with a table alias.
    /// </summary>
    /// <param name="sb">StringBuilder to append to.</param>
    /// <param name="tableAlias">Table alias to use, like 't'.</param>
    /// <param name="columnName">Column name to use.</param>
    /// <param name="useDraritixSql">When true, multipart identifiers are not enclosed on each level within brackets.</param>
    private static void AppendColumnName(StringBuilder sb, string tableAlias, string columnName, bool useDraritixSql)
      {
      sb.Append(tableAlias);
      sb.Append('.');

      AppendColumnName(sb, columnName, useDraritixSql);
      }

    /// <summary>
    /// Append a column name, maybe with a table alias.
    /// </summary>
    /// <param name="sb">StringBuilder to append to.</param>
    /// <param name="columnName">Column name to use.</param>
    /// <param name="useDraritixSql">When true, multipart identifiers are not enclosed on each level within brackets.</param>
    private static void AppendColumnName(StringBuilder sb, string columnName, bool useDraritixSql)
      {
      if (useDraritixSql)
        {
        // Brackets are applied to the single name only. The table alias prefix is written outside
        // them, giving t.[Name].
        sb.Append('[');
        sb.Append(columnName);
        sb.Append(']');
        }
      else
        {
        sb.Append(columnName);
        }
      }

    /// <summary>
    /// Check if the alias is a valid SQL identifier.
    /// </summary>
    /// <param name="alias">Alias to check.</param>
    /// <returns>True if the alias is a valid SQL identifier; otherwise false.</returns>
    private static bool IsValidSqlIdentifier(string alias)
      {
      if (string.IsNullOrEmpty(alias))
        {
        return false;
        }

      // char.IsLetter accepts any Unicode letter, not just ASCII. An identifier may therefore
      // start with a non-ASCII letter.
      if (!char.IsLetter(alias[0]) && alias[0] != '_')
        {
        return false;
        }

      for (int i = 1; i < alias.Length; i++)
        {
        char c = alias[i];
        if (!char.IsLetterOrDigit(c) && c != '_')
          {
          return false;
          }
        }

      return true;
      }

    /// <summary>
    /// Write an operand as SQL.
    /// </summary>
    /// <param name="owner">Context of the request.</param>
    /// <param name="executionOptions">Options of the execution.</param>
    /// <param name="sb">StringBuilder to append to.</param>
    /// <param name="parameterList">List of parameters to complete to SQL call statement. The parameters are referred within the WHERE clause in C# style formatting, like ':myparameter' and registered as part of the operand wrapper.</param>
    /// <param name="parameter_number">Last parameter in the query or count of static parameters.</param>
    /// <param name="operand">Operand to add.</param>
    /// <param name="prependWildcard">When true, a text value is preceded by a wildcard.</param>
    /// <param name="appendWildcard">When true, a text value is followed by a wildcard.</param>
    /// <param name="useDraritixSql">When true, multipart identifiers are not enclosed on each level within brackets.</param>
    private static void WriteOperand(GlobalState      owner         , // Context of the request.
                                     ExecutionOptions executionOptions,              // Options of the execution.
                                     StringBuilder    sb            , // StringBuilder to append to.
                                     ParameterList    parameterList, // List of parameters to write text of operator to.
                                     ref int          parameter_number, // Last parameter in the query or count of static parameters.
                                     SqlOperand       operand       , // Operand to add.
                                     bool             prependWildcard, // Whether a text value is preceded by a wildcard.
                                     bool             appendWildcard,  // Whether a text value is followed by a wildcard.
                                     bool             useDraritixSql) // When true, multipart identifiers are not enclosed on each level within brackets.
      {
      bool quote_string_value = false;

      if (operand.Value is string vs)
        {
        // https://dba.stackexchange.com/questions/245556/how-to-escape-character-in-database-with-oledb-in-c-sharp

        quote_string_value = vs.IndexOfAny(xd) >= 0;

        if (quote_string_value)
          {
          // Escape the exclamation mark first; escaping it after the others would double the
          // escape characters they just added. Example: "a_b!" becomes "a!!" for the mark, then
          // "a!_b!!" for the underscore.
          vs = vs.Replace("!", "!!", StringComparison.Ordinal).Replace("%", "!%", StringComparison.Ordinal).Replace("_", "!_", StringComparison.Ordinal);
          }

        // Wildcards are added after escaping so they stay active pattern characters, while percent
        // and underscore from the value itself match only literally.
        string vs_prepared = (prependWildcard ? "%" : string.Empty) + vs + (appendWildcard ? "%" : string.Empty);

        operand = new SqlOperand(owner, executionOptions, operand.ColumnName, vs_prepared, operand.SqlStub, false);
        }

      WriteOperand(owner, executionOptions, sb, parameterList, ref parameter_number, operand, useDraritixSql);

      if (quote_string_value)
        {
        // The escape clause follows the operand only when a character was actually escaped.
        sb.Append(" escape '!' ");
        }

      }

    /// <summary>
    /// Write an operand as SQL.
    /// </summary>
    /// <param name="owner">Context of the request.</param>
    /// <param name="executionOptions">Options of the execution.</param>
    /// <param name="sb">StringBuilder to append to.</param>
    /// <param name="parameterList">List of parameters to complete to SQL call statement. The parameters are referred within the WHERE clause in C# style formatting, like ':myparameter' and registered as part of the operand wrapper.</param>
    /// <param name="parameter_number">Last parameter in the query or count of static parameters.</param>
    /// <param name="operand">Operand to add.</param>
    /// <param name="useDraritixSql">When true, multipart identifiers are not enclosed on each level within brackets.</param>
    private static void WriteOperand(GlobalState      owner         , // Context of the request.
                                     ExecutionOptions executionOptions,              // Options of the execution.
                                     StringBuilder    sb            , // StringBuilder to append to.
                                     ParameterList    parameterList, // List of parameters to write text of operator to.
                                     ref int          parameter_number, // Last parameter in the query or count of static parameters.
                                     SqlOperand       operand       , // Operand to add.
                                     bool             useDraritixSql) // When true, multipart identifiers are not enclosed on each level within brackets.
      {
      // Literal conventions: date/time become UTC DateTime; TimeOfDay/TimeOnly are anchored to today (UTC) for DB comparison.
      if (!string.IsNullOrEmpty(operand.ColumnName))
        {

        // A column operand is written as a name and never becomes a parameter.
        if (useDraritixSql)
          {
          sb.Append("[");
          }

        sb.Append(operand.ColumnName);

        if (useDraritixSql)
          {
          sb.Append("]");
          }
        }
      else if (!string.IsNullOrEmpty(operand.SqlStub))
        {
        // Enclosed stubs get parentheses so that operator precedence inside the stub cannot merge
        // with the surrounding comparison.
        if (operand.Enclosed)
          {
          sb.Append("(");
          }

        sb.Append(operand.SqlStub);

        if (operand.Enclosed)
          {
          sb.Append(")");
          }
        }
      else
        {
        // Values are always passed as parameters named w plus the current number. The counter is
        // advanced only in this branch, so column and stub operands use no number.
        string nextParameter = $"w{parameter_number}";

        sb.Append($":{nextParameter}");

        if (operand.Value != null)
          {
          // Read once so that every time-of-day value in one operand shares the same date.
          DateTime utcNow = DateTime.UtcNow;

          // Coerce temporal literals in OData filters (can be DateTimeOffset, Date, TimeOfDay, DateOnly, or TimeOnly) to UTC DateTime for DB comparison.
          object adjustedValue = operand.Value switch
                                 {
                                   DateTimeOffset dateTimeOffset => dateTimeOffset.UtcDateTime,
                                   Date date => new DateTime(date.Year, date.Month, date.Day, 0, 0, 0, DateTimeKind.Utc),
                                   TimeOfDay timeOfDay => new DateTime(utcNow.Year, utcNow.Month, utcNow.Day, timeOfDay.Hours, timeOfDay.Minutes, timeOfDay.Seconds, DateTimeKind.Utc),
                                   DateOnly dateOfDay => new DateTime(dateOfDay.Year, dateOfDay.Month, dateOfDay.Day, 0, 0, 0, DateTimeKind.Utc),
                                   TimeOnly timeOnly => new DateTime(utcNow.Year, utcNow.Month, utcNow.Day, timeOnly.Hour, timeOnly.Minute, timeOnly.Second, DateTimeKind.Utc),
                                   _ => operand.Value
                                 };

          string valueType = DotnetDataType.GetDotnetDataTypeFromType(owner, executionOptions, adjustedValue.GetType());

          parameterList.Add(owner, executionOptions, nextParameter, valueType, adjustedValue);
          }
        else
          {
          // A null value is registered with the type "null", since no runtime type can be taken
          // from it.
          parameterList.Add(owner, executionOptions, nextParameter, "null", operand.Value);
          }

        parameter_number++;
        }
      }

    /// <summary>
    /// Write an operand as SQL.
    /// </summary>
    /// <param name="owner">Context of the request.</param>
    /// <param name="executionOptions">Options of the execution.</param>
    /// <param name="sb">StringBuilder to append to.</param>
    /// <param name="parameterList">List of parameters to write text of operator to. The parameters are referred within the WHERE clause in C# style formatting, like ':myparameter' and registered as part of the operand wrapper.</param>
    /// <param name="parameter_number">Last parameter in the query or count of static parameters.</param>
    /// <param name="op">Operator to add.</param>
    /// <param name="operandLeft">Operand on the left side.</param>
    /// <param name="operandRight">Operand on the right side.</param>
    /// <param name="useDraritixSql">When true, multipart identifiers are not enclosed on each level within brackets.</param>
    private static void WriteComparison(GlobalState        owner         , // Context of the request.
                                        ExecutionOptions   executionOptions,
                                        StringBuilder      sb            , // StringBuilder to append to.
                                        ParameterList      parameterList , // List of parameters to write text of operator to.
                                        ref int            parameter_number, // Last parameter in the query or count of static parameters.
                                        BinaryOperatorKind op            , // Operator to add.
                                        SqlOperand         operandLeft   , // Operand on the left side.
                                        SqlOperand         operandRight  , // Operand on the right side.
                                        bool               useDraritixSql) // When true, multipart identifiers are not enclosed on each level within brackets.
      {
      // The operator is resolved before anything is written, so an unsupported operator fails
      // without leaving a half-written operand in the builder.
      string sqlStub = OperatorAsString(owner, executionOptions, op);

      // The left operand is written first, so its parameter gets the lower number and parameters
      // are numbered left to right.
      WriteOperand(
        owner,
        executionOptions,
        sb,
        parameterList,
        ref parameter_number,
        operandLeft,
        useDraritixSql);

      sb.Append(' ');
      sb.Append(sqlStub);
      sb.Append(' ');

      WriteOperand(
        owner,
        executionOptions,
        sb,
        parameterList,
        ref parameter_number,
        operandRight,
        useDraritixSql);
      }
    }
  }
