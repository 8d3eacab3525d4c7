/*
 * Builds one ProjectionMetadata record for each SELECT item and then one for each entry of the
 * class's additionalExpressions field. A deferred LINQ query flattens each grammar select part
 * into an anonymous record of names, aliases, select-all settings and aggregate pieces. Additional
 * expressions are mapped to the same anonymous shape so the two sequences can be concatenated.
 * Each record is then parsed, given a derived discretion type, masked if needed, retyped for its
 * aggregate and appended. Duplicate aliases are renamed last, and the shared nameToLabelMapping
 * field is overwritten before any record is built.
 */
#nullable disable
using Antlr4.Runtime.Tree;
using Draritix.Basics;
using Draritix.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Sql.V1
{
  internal partial class SelectStatementTree : StatementTree<DraritixSQL.SelectStatementContext>
  {
    /// <summary>
    /// Gets the projection metadata.
    /// </summary>
    /// <param name="owner">
    /// The global state.
    /// </param>
    /// <param name="executionOptions">
    /// The execution options for this request.
    /// </param>
    /// <param name="selectList">
    /// The select expressions.
    /// </param>
    /// <param name="sourceColumns">
    /// The columns note in the source.
    /// </param>
    /// <param name="exprParser">
    /// The expression parser.
    /// </param>
    /// <param name="havingOnlyParts">Select items only referenced (syntactically) from HAVING; exposed as NULL outside the HAVING predicate.</param>
    /// <param name="groupExpressionParts">Select items present in GROUP BY; the grouping key value is used directly instead of being re-evaluated.</param>
    private List<ProjectionMetadata> GetProjectionMetadata(
      Draritix.Basics.GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      List<DraritixSQL.SelectPartContext> selectList,
      IEnumerable<DatabaseColumn> sourceColumns,
      ExpressionParser exprParser,
      HashSet<DraritixSQL.PartContext> havingOnlyParts = null,
      HashSet<DraritixSQL.PartContext> groupExpressionParts = null
    )
    {
      // Move bare columns following an unparenthesised except into the except parts.
      selectList = MoveBareColumnsIntoUnparenthesisedExcept(owner, executionOptions, sqlExecutionStep, selectList, sourceColumns, out var extendedExceptColumnNames);

      // Labels generated for the select items are looked up among those of the source columns.
      nameToLabelMapping = GetNameToLabelMapping(sourceColumns);

      // This is only a capacity hint: the select items plus the extra expressions, with a null
      // list or array counting as zero.
      var projectionMetadataItems = new List<ProjectionMetadata>((selectList?.Count ?? 0) +
        (additionalExpressions?.Length ?? 0));

      // The query is deferred, so GenerateLabel and the identifier lookups run only when the loop
      // below enumerates it, after nameToLabelMapping has been set. A null selectList yields no
      // rows. The expression is chosen as the first LISTAGG expression, the plain expression for
      // non-aggregates, null for COUNT, or the deconstructed aggregate argument otherwise. Except
      // names moved by MoveBareColumnsIntoUnparenthesisedExcept take precedence over the star's
      // own except list.
      var transformedParts =
        from selectPart in selectList ?? new List<DraritixSQL.SelectPartContext>()
        let part = selectPart.part()
        let aliased = selectPart.aliased()
        let alias = aliased == null ? GenerateSafeAlias(owner, executionOptions, sqlExecutionStep, part, true) : TransformToExpression.GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, aliased.alias, true)
        let userSpecifiedAlias = aliased == null ? null : TransformToExpression.GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, aliased.alias, false)
        let fieldIdentifier = part.expression()?.fieldIdentifier()
        let sourceName = fieldIdentifier != null ? TransformToExpression.GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, fieldIdentifier.field, true) : null
        let labelSingularExpression = selectPart.labeled()
        let allColumnsSpecId = part.allColumnsSpec()?.allColumnsSpecId()
        let allColumnSpecColumnNamePrefix = GetSingleOrDefault(owner, executionOptions, part.allColumnsSpec()?.allColumnsSpecColumnNamePrefix(), "column name prefix")
        let allColumnSpecColumnNamePostfix = GetSingleOrDefault(owner, executionOptions, part.allColumnsSpec()?.allColumnsSpecColumnNamePostfix(), "column name postfix")
        let allColumnSpecColumnLabelPrefix = GetSingleOrDefault(owner, executionOptions, part.allColumnsSpec()?.allColumnsSpecLabelPrefix(), "column label prefix")
        let allColumnSpecColumnLabelPostfix = GetSingleOrDefault(owner, executionOptions, part.allColumnsSpec()?.allColumnsSpecLabelPostfix(), "column label postfix")
        let sourceAlias = TransformToExpression.GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, fieldIdentifier != null ? TransformToExpression.GetQualifierOfFieldIdentifier(fieldIdentifier) : allColumnsSpecId?.alias, true)
        let isSelectAll = part.allColumnsSpec() != null
        let selectAllExcept = allColumnsSpecId != null && extendedExceptColumnNames.TryGetValue(allColumnsSpecId, out var exceptColumnNames) ? exceptColumnNames : GetSelectAllExceptColumnNames(allColumnsSpecId)
        let aggregateFunction = part.aggregateFunction()
        let isAggregate = aggregateFunction != null
        let isCount = isAggregate && aggregateFunction.countAggregateFunction() != null
        let deconstructedAggregate = DeconstructAggregate(owner, executionOptions, aggregateFunction)
        let isListAgg = isAggregate && deconstructedAggregate.Item1 != null
        let expr = isListAgg ? (IParseTree)GetAllExpressions(deconstructedAggregate.Item1).First() : !isAggregate ? part.expression() : isCount ? null : deconstructedAggregate.Item2
        let isCountAll = deconstructedAggregate.Item3?.allColumnsSpec() != null
        let orderByColumns = deconstructedAggregate.Item4?.sortedColumnList()
        select new
        {
          // Member names, types and order must match the record built for additional expressions
          // exactly, or the two anonymous types differ and the Concat below will not compile.
          part,
          fullName = allColumnsSpecId != null ? allColumnsSpecId.GetText() : GetProjectionFullName(owner, executionOptions, sqlExecutionStep, part),
          alias,
          userSpecifiedAlias,
          sourceAlias,
          sourceName,
          isSelectAll,
          selectAllExcept,
          selectAllColumnNamePrefix = allColumnSpecColumnNamePrefix != null ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, allColumnSpecColumnNamePrefix.stringConstant()) : null,
          selectAllColumnNamePostfix = allColumnSpecColumnNamePostfix != null ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, allColumnSpecColumnNamePostfix.stringConstant()) : null,
          selectAllColumnLabelPrefix = allColumnSpecColumnLabelPrefix != null ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, allColumnSpecColumnLabelPrefix.stringConstant()) : null,
          selectAllColumnLabelPostfix = allColumnSpecColumnLabelPostfix != null ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, allColumnSpecColumnLabelPostfix.stringConstant()) : null,
          labelSingular = labelSingularExpression != null ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, labelSingularExpression.stringConstant()) : GenerateLabel(owner, executionOptions, sqlExecutionStep, part),
          aggregate = aggregateFunction,
          aggregateFunctionName = isAggregate ? deconstructedAggregate.Item6 : null,
          isAggregate,
          isCount,
          isCountAll,
          isField = !isAggregate && (expr as DraritixSQL.ExpressionContext)?.fieldIdentifier() != null,
          expr,
          arguments = GetArgumentsForAggregate(aggregateFunction, isListAgg, deconstructedAggregate.Item1, deconstructedAggregate.Item2, deconstructedAggregate.Item3),
          orderByColumns
        };

      // additionalExpressions is class state; when it is null only the select list is processed.
      if (additionalExpressions != null)
      {
        // Extra expressions are never aggregates or select-all items, and their alias serves as
        // both the alias and the user-specified alias.
        var additionalTransformedParts =
          from additionalExpression in additionalExpressions
          let expr = additionalExpression.Expression
          let fieldIdentifier = expr?.fieldIdentifier()
          let sourceName = fieldIdentifier != null ? TransformToExpression.GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, fieldIdentifier.field, true) : null
          let sourceAlias = TransformToExpression.GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, fieldIdentifier != null ? TransformToExpression.GetQualifierOfFieldIdentifier(fieldIdentifier) : null, true)
          let alias = additionalExpression.Alias
          select new
          {
            // The null casts give each member the same type as in the select-list record. A null
            // part also means these items can never match groupExpressionParts or havingOnlyParts.
            part = (DraritixSQL.PartContext)null,
            fullName = expr.GetText(),
            alias,
            userSpecifiedAlias = alias,
            sourceAlias,
            sourceName,
            isSelectAll = false,
            selectAllExcept = (string[])null,
            selectAllColumnNamePrefix = (string)null,
            selectAllColumnNamePostfix = (string)null,
            selectAllColumnLabelPrefix = (string)null,
            selectAllColumnLabelPostfix = (string)null,
            labelSingular = (string)null,
            aggregate = (DraritixSQL.AggregateFunctionContext)null,
            aggregateFunctionName = (SqlGroupFunction?)null,
            isAggregate = false,
            isCount = false,
            isCountAll = false,
            isField = expr?.fieldIdentifier() != null,
            expr = (IParseTree)expr,
            arguments = (IParseTree[])null,
            orderByColumns = (DraritixSQL.SortedColumnListContext)null
          };

        // Select items come first and extra expressions after them, so duplicate renaming below
        // keeps the select-list alias unchanged.
        transformedParts = transformedParts.Concat(additionalTransformedParts);
      }

      foreach (var part in transformedParts)
      {
        // Only aggregates carrying a sorted column list get ordering information.
        var orderByInformationSortedColumns = part.orderByColumns == null ? null : GetSortedColumns(owner, executionOptions, sqlExecutionStep, part.orderByColumns);
        // Each aggregate argument is parsed on its own; a null argument array stays null, and the
        // COUNT nullability check relies on this.
        var projectionMetadataArguments = part.arguments?.Select(e => exprParser.ParseExpression(owner, executionOptions, sqlExecutionStep, Manager, SqlEngine, e)).ToArray();
        // Membership is tested on the grammar node itself, so only select items, never extra
        // expressions, can be treated as grouped.
        bool isGroupedConstant = part.part != null && groupExpressionParts != null && groupExpressionParts.Contains(part.part);
        // Three cases: grouped items get a placeholder instead of being re-parsed, items without
        // an expression (COUNT) get null, and everything else is parsed.
        var projectionMetadata = isGroupedConstant ? CreatePlaceholderOfGroupExpression() : part.expr == null ? null : exprParser.ParseExpression(owner, executionOptions, sqlExecutionStep, Manager, SqlEngine, part.expr);

        // A field needs both the syntactic field identifier and a parsed result whose Data is a
        // DatabaseColumn.
        bool isField = part.isField && projectionMetadata?.Data is DatabaseColumn;
        // Masking is checked only for parsed, non-grouped items that are not plain fields; the
        // found column itself is discarded.
        bool isMaskedPassthrough = !isField && projectionMetadata != null && !isGroupedConstant && DiscretionGuard.TryFindMaskedColumn(owner, executionOptions, sqlExecutionStep, exprParser.SymbolTable, part.expr, out _);
        // Skipped when derivation is off, for plain fields and for COUNT. Grouped items inspect
        // their original GROUP BY expression, because their parsed expression is only a
        // placeholder.
        DiscretionType? derivedDiscretionType = !executionOptions.DerivesDiscretionTypes || isField || part.isCount
          ? (DiscretionType?)null :
            DiscretionGuard.GetStrictestType(owner, executionOptions, sqlExecutionStep, exprParser.SymbolTable,
              isGroupedConstant ? part.part.expression() : part.expr);

        if (derivedDiscretionType.HasValue)
        {
          // The specific type is kept only for MIN or MAX directly over a column, since those
          // return one of that column's own values. Everything else, including all non-aggregates,
          // is generalised.
          if (!part.isAggregate || !(projectionMetadata?.Data is DatabaseColumn && (part.aggregateFunctionName.Equals(SqlGroupFunction.MinAggregateName) || part.aggregateFunctionName.Equals(SqlGroupFunction.MaxAggregateName))))
          {
            // If no info is found for the type, the derived type becomes null.
            derivedDiscretionType = DiscretionTypeInfo.Get(derivedDiscretionType.Value)?.General;
          }
        }
        // Aggregates over masked columns are not replaced; only non-aggregate passthroughs lose
        // their expression, and they keep only its type.
        if (isMaskedPassthrough && projectionMetadata != null && !part.isAggregate)
        {
          // Keep the shape of the original column (so it stays usable in ORDER BY, FROM filter and grouping), but mask its value and metadata.
          projectionMetadata = CreateMaskedProjection(projectionMetadata.ExpressionType);
        }

        var aggregateFunctionName = !part.isAggregate ? null : part.aggregateFunctionName;
        // Starts from the parsed type and is overridden per aggregate below; for COUNT the
        // expression is null, so this stays null.
        var exprType = projectionMetadata?.ExpressionType;

        if (part.isAggregate)
        {
          // LISTAGG joins values into text, so its result is a string whatever its input is.
          if (SqlUtility.ColumnNameComparer.Equals(aggregateFunctionName, SqlGroupFunction.ListAggAggregateName))
          {
            exprType = typeof(string);
          }
          else if (SqlUtility.ColumnNameComparer.Equals(aggregateFunctionName, SqlGroupFunction.ProductAggregateName))
          {
            // PRODUCT always yields decimal, regardless of the argument type.
            exprType = typeof(decimal);
          }
          else if (SqlUtility.ColumnNameComparer.Equals(aggregateFunctionName, SqlGroupFunction.AvgAggregateName))
          {
            // Unwrapping Nullable lets int? and int be treated alike.
            var underlyingType = exprType == null ? null : Nullable.GetUnderlyingType(exprType) ?? exprType;

            // For example, AVG over the int values 1 and 2 yields 1.5 as a decimal. Unlike SUM,
            // long and ulong are widened here too, while floating-point and decimal inputs keep
            // their type.
            if (underlyingType == typeof(sbyte) || underlyingType == typeof(byte) || underlyingType == typeof(short) || underlyingType == typeof(ushort) || underlyingType == typeof(int) || underlyingType == typeof(uint) || underlyingType == typeof(long) || underlyingType == typeof(ulong))
            {
              // AVG over 'small' integers resolves into a decimal to keep the exact fractional part,
              // mirroring SUM (which would resolve to 'long').
              exprType = typeof(decimal);
            }
          }
          else if (SqlUtility.ColumnNameComparer.Equals(aggregateFunctionName, SqlGroupFunction.SumAggregateName))
          {
            var underlyingType2 = exprType == null ? null : Nullable.GetUnderlyingType(exprType) ?? exprType;

            // For example, summing two int values of 2,000,000,000 exceeds the int range, but fits
            // in long. Inputs that are already long, ulong, floating-point or decimal keep their
            // type.
            if (underlyingType2 == typeof(sbyte) || underlyingType2 == typeof(byte) || underlyingType2 == typeof(short) || underlyingType2 == typeof(ushort) || underlyingType2 == typeof(int) || underlyingType2 == typeof(uint))
            {
              // SUM over 'small' integers that still fit in an 32 bit signed integer resolves into an 64 bit signed integer to prevent overflow.
              exprType = typeof(long);
            }
          }

          // All aggregates except COUNT get a rebuilt ProjectionMeta that copies every property
          // but sets the sixth constructor argument to true and carries IsLocalMoment over.
          if (projectionMetadata != null && !SqlUtility.ColumnNameComparer.Equals(aggregateFunctionName, SqlGroupFunction.CountAggregateName))
          {
            projectionMetadata = new ProjectionMeta(projectionMetadata.Projection, projectionMetadata.Expression, projectionMetadata.ExpressionType, projectionMetadata.IsConstant, projectionMetadata.Data, true, projectionMetadata.UsesFields, projectionMetadata.FieldsUsed)
            {
              IsLocalMoment = projectionMetadata.IsLocalMoment
            };
          }
        }

        // Deconstructed again to read Item5, whose presence marks a distinct aggregate both here
        // and in IsDistinct; non-aggregates pass null.
        var aggregateArguments = DeconstructAggregate(owner, executionOptions, part.aggregate);
        // COUNT over a single argument that can never be null counts every row, just like COUNT(*).
        var isCountAll = part.isCountAll;
        // Only a non-distinct COUNT with exactly one parsed argument qualifies, since a distinct
        // count cannot be turned into a row count.
        if (!isCountAll && part.isCount && aggregateArguments.Item5 == null && projectionMetadataArguments != null && projectionMetadataArguments.Length == 1)
        {
          var isArgNullable = projectionMetadataArguments[0].IsNullable;
          // Only nullability reported as false qualifies, and only while the "aggregate"
          // simplification is enabled.
          if (isArgNullable == false && ExpressionSimplificationControl.IsEnabled("aggregate"))
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"Count every row for '{part.fullName}', since its argument is never null.", "itgensse258");
            isCountAll = true;
            // Records that the "aggregate" simplification was applied once more.
            ExpressionSimplificationControl.CountApplication("aggregate");
          }
        }

        // Name becomes the trimmed full name for items with except names, and otherwise the source
        // field name, which is null for computed expressions. Grouped items are never reported as
        // constant, and they keep their original GROUP BY expression.
        projectionMetadataItems.Add(new ProjectionMetadata
        {
          Alias = part.alias,
          UserSpecifiedAlias = part.userSpecifiedAlias,
          Name = part.selectAllExcept != null
              ? RemoveExpectFromFullName(part.fullName)
              : part.sourceName,
          SourceAlias = part.sourceAlias,
          IsSelectAll = part.isSelectAll,
          SelectAllExcept = part.selectAllExcept,
          SelectAllColumnNamePrefix = part.selectAllColumnNamePrefix,
          SelectAllColumnNamePostfix = part.selectAllColumnNamePostfix,
          SelectAllColumnLabelPrefix = part.selectAllColumnLabelPrefix,
          SelectAllColumnLabelPostfix = part.selectAllColumnLabelPostfix,
          LabelSingular = part.labelSingular,
          IsAggregate = part.isAggregate,
          Aggregate = aggregateFunctionName,
          Expr = projectionMetadata,
          IsConstant = !isGroupedConstant && (projectionMetadata?.IsConstant ?? false),
          IsDistinct = part.isAggregate && aggregateArguments.Item5 != null,
          IsCountAll = isCountAll,
          Arguments = projectionMetadataArguments,
          ExprType = exprType,
          IsField = isField,
          OrderBy = orderByInformationSortedColumns,
          AggregateFunction = part.aggregate,
          IsHavingOnly = part.part != null && havingOnlyParts != null && havingOnlyParts.Contains(part.part),
          IsSelectAllMasked = isMaskedPassthrough,
          DerivedDiscretionType = derivedDiscretionType,
          GroupByExpression = isGroupedConstant ? part.part.expression() : null
        });
      }

      // When there are multiple columns with the same name/alias, then append a number to all but the first one, e.g.:
      // 'col34' to 'col342'.

      // Also prevent a clash between an appended number and a regular column (never together).
      var columnNames = new HashSet<string>(projectionMetadataItems.Where(pm => !string.IsNullOrEmpty(pm.Alias)).Select(pm => pm.Alias));

      // This local function is static and is called by the record initialiser above. For example,
      // "*EXCEPT(a)" becomes "*", matched without regard to case, while other names are returned
      // unchanged.
      static string RemoveExpectFromFullName(string fullName)
      {
        if (!string.IsNullOrEmpty(fullName) && fullName.StartsWith("*except", StringComparison.OrdinalIgnoreCase))
        {
          fullName = "*";
        }

        return fullName;
      }

      // Empty or null aliases are ignored, and aliases are grouped by exact, case-sensitive text.
      // GroupBy buffers its groups on first enumeration, so changing Alias inside the loop does
      // not regroup them. The first item of each group keeps its alias.
      foreach (var grpAlias in projectionMetadataItems.Where(pm => !string.IsNullOrEmpty(pm.Alias)).GroupBy(pm => pm.Alias).Where(g => g.Count() > 1))
      {
        // Numbering starts at 2, so the unchanged first item counts as number 1.
        var next = 2;

        foreach (var pm in grpAlias.Skip(1))
        {
          var newAlias = $"{pm.Alias}{next}";

          // This skips suffixes taken by original aliases or by earlier renames. For example, with
          // aliases a, a, a2, a, the second a skips a2 and becomes a3, and the last a becomes a4.
          while (columnNames.Contains(newAlias))
          {
            next++;
            newAlias = $"{pm.Alias}{next}";
          }

          pm.Alias = newAlias;

          // Registering the new name keeps later groups and later items from reusing it.
          columnNames.Add(newAlias);

          next++;
        }
      }

      // The list holds select items in order, followed by extra expressions, and its non-empty
      // aliases are all distinct.
      return projectionMetadataItems;
    }
  }
}
