using Antlr4.Runtime.Tree;

namespace Draritix.Sql.V1;

/// <summary>
/// Works out the columns a query names against one table, so the engine
/// can ask for exactly those rather than for the table's whole shape.
/// </summary>
/// <remarks>
/// Answers come from the leaf's parse tree. An answer that could be wrong is not
/// given: the caller then forwards the full shape. <see cref="GetFieldNamesInUse"/>
/// refuses whenever the accounting could be incomplete, and says so.
/// </remarks>
internal static class FieldsInUseAnalysis
{
    /// <remarks>
    /// Answers the columns of the table that are in use, or <c>null</c> when the full
    /// shape has to be forwarded. The reason for a refusal is traced.
    /// </remarks>
    internal static DatabaseColumnList? GetFieldsInUse(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExecutionHints executionHints, IParseTree? parseTree, DatabaseColumnDefinitionCollection objectDefinitionFields, EntityFieldCollection entityFields, IReadOnlyList<string>? compositePrimaryKeyFields, QueryObject? queryObject, Data.FilterGroups? filterGroupsAppliedHere, string fullTableName, bool isEnabled, bool isEnabledForSynchronizeTarget)
    {
        string? refusalReason;

        if (!isEnabled)
        {
            refusalReason = $"the engine is set not to forward projections to data containers";
        }
        else if (OperationalDataStoreExecutionHint.MayActOnResult(owner, executionOptions, sqlExecutionStep, manager, executionHints))
        {
            refusalReason = $"the Draritix Data Cache may act on this result";
        }
        else
        {
            HashSet<string>? fieldNamesInUse = GetFieldNamesInUse(owner, executionOptions, sqlExecutionStep, manager, parseTree, isEnabledForSynchronizeTarget, out refusalReason);

            if (fieldNamesInUse != null)
            {
                // An empty set only comes back for a bare count of rows; the row key is needed
                // then so the rows can still be counted.
                bool needsRowKey = fieldNamesInUse.Count == 0;

                if (queryObject != null)
                {
                    foreach (SimpleFilter simpleFilter in queryObject.GetAllFilters())
                    {
                        AddFilterField(simpleFilter.Field, fieldNamesInUse);
                        // Filter operands that compare two columns name a second column, and it
                        // has to be fetched as well.
                        AddFilterField(simpleFilter.Value as DatabaseColumn, fieldNamesInUse);
                        AddFilterField(simpleFilter.Value2 as DatabaseColumn, fieldNamesInUse);
                    }
                }

                if (filterGroupsAppliedHere != null)
                {
                    foreach (FilterGroup filterGroup in filterGroupsAppliedHere)
                    {
                        foreach (SimpleFilter simpleFilter in filterGroup.GetAllFilters())
                        {
                            AddFilterField(simpleFilter.Field, fieldNamesInUse);
                            AddFilterField(simpleFilter.Value as DatabaseColumn, fieldNamesInUse);
                            AddFilterField(simpleFilter.Value2 as DatabaseColumn, fieldNamesInUse);
                        }
                    }
                }

                DatabaseColumn? primaryKeyField;

                try
                {
                    // Adding the primary key keeps rows identifiable even when the statement does
                    // not name it.
                    primaryKeyField = entityFields.GetPrimaryKeyField(owner, executionOptions);
                }
                catch (ValidationException ex) when (ex.MessageCode == "itgenefn013")
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"The columns in use are not forwarded for '{fullTableName}': the table declares a primary key column which it does not have ({ex.Message}).", "itgendid428", LoggingLevel.Info);

                    return null;
                }

                if (primaryKeyField != null)
                {
                    fieldNamesInUse.Add(primaryKeyField.Name);
                }

                /*
                 * A statement naming no column still needs a row key: when every column of a composite
                 * primary key is a real column of the table, all of them are requested.
                 */
                if (needsRowKey && compositePrimaryKeyFields != null && compositePrimaryKeyFields.Count > 1 && compositePrimaryKeyFields.All(keyFieldName => objectDefinitionFields.Any(field => !field.IsVirtualField && SqlUtility.ColumnNameComparer.Equals(field.Name, keyFieldName))))
                {
                    foreach (string componentFieldName in compositePrimaryKeyFields)
                    {
                        fieldNamesInUse.Add(componentFieldName);
                    }
                }

                DatabaseColumnList objectFieldsInUse = new(objectDefinitionFields.Count);

                DatabaseColumn? virtualFieldInUse = null;

                foreach (DatabaseColumn field in objectDefinitionFields)
                {
                    // The names gathered from the text are not qualified, so a name from another
                    // table in the statement matches here whenever this table has a column of that
                    // name. This can only widen the request, never drop a needed column.
                    if (fieldNamesInUse.Contains(field.Name))
                    {
                        if (field.IsVirtualField)
                        {
                            virtualFieldInUse = field;
                            // A single virtual column makes the whole answer uncertain, so there
                            // is no need to look at the rest.
                            break;
                        }

                        objectFieldsInUse.Add(field);
                    }
                }

                if (virtualFieldInUse != null)
                {
                    refusalReason = $"the statement reads '{virtualFieldInUse.Name}', a column the driver computes itself from the row it receives rather than reads from the platform, so the columns the platform has to answer cannot be established from the text";
                }
                else
                {
                    if (objectFieldsInUse.Count == 0 && needsRowKey)
                    {
                        refusalReason = $"the statement only counts rows and the table has no primary key to answer them by";
                    }
                    else if (objectFieldsInUse.Count == 0)
                    {
                        refusalReason = $"none of the columns named by the statement belongs to this table";
                    }
                    else if (objectFieldsInUse.Count >= objectDefinitionFields.Count)
                    {
                        /*
                         * Nothing would be saved, so the platform is left to read the table whole.
                         */
                        refusalReason = $"the statement reads every column of the table";
                    }
                    else
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Forward {objectFieldsInUse.Count:N0} of the {objectDefinitionFields.Count:N0} columns of '{fullTableName}' as the columns in use.", "itgendid427", LoggingLevel.Info, recordsAffected: objectFieldsInUse.Count);

                        return objectFieldsInUse;
                    }
                }
            }
        }

        DraritixTrace.WriteLine(owner, executionOptions, $"The columns in use are not forwarded for '{fullTableName}': {refusalReason}.", "itgendid794", LoggingLevel.Info);

        return null;
    }

    private static void AddFilterField(DatabaseColumn? field, HashSet<string> fieldNames)
    {
        if (field != null && !string.IsNullOrEmpty(field.Name))
        {
            fieldNames.Add(field.Name);
        }
    }

    /// <summary>
    /// Answers the columns the leaf's SELECT names, or <c>null</c> when the
    /// statement stands in a shape in which its citations cannot be counted.
    /// </summary>
    /// <remarks>
    /// The columns are collected from the nearest enclosing select statement whose select lists
    /// name every output column; otherwise from the enclosing data-changing statement, or else
    /// from the outermost select statement.
    ///
    /// For a synchronize, only the side it writes is narrowed, only when
    /// <c>isEnabledForSynchronizeTarget</c> is set and only when it runs one way.
    /// </remarks>
    internal static HashSet<string>? GetFieldNamesInUse(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, IParseTree? parseTree, bool isEnabledForSynchronizeTarget, out string refusalReason)
    {
        if (parseTree == null)
        {
            refusalReason = $"the leaf carries no parse tree";

            return null;
        }

        DraritixSQL.SelectStatementContext? enclosingSelectStatement = null;
        DraritixSQL.SelectStatementContext? enclosingProjectingSelectStatement = null;
        IParseTree? enclosingDataChangingStatement = null;
        DraritixSQL.SynchronizeStatementContext? enclosingSynchronizeStatement = null;

        // branchedFrom is the child the walk climbed from, so a synchronize can tell which of its
        // sides holds the leaf.
        IParseTree? branchedFrom = null;
        IParseTree? somewhere = parseTree;

        while (somewhere != null)
        {
            if (somewhere is DraritixSQL.SelectStatementContext selectStatement)
            {
                enclosingSelectStatement = selectStatement;

                // Only the innermost select statement whose select lists carry no asterisk is
                // kept, because its output columns are the ones the leaf has to supply.
                if (enclosingProjectingSelectStatement == null && SelectListNamesEveryOutputColumn(selectStatement))
                {
                    enclosingProjectingSelectStatement = selectStatement;
                }
            }
            else if (somewhere is DraritixSQL.SynchronizeStatementContext synchronizeStatement)
            {
                if (!isEnabledForSynchronizeTarget)
                {
                    refusalReason = $"the engine is set not to narrow the table a synchronize writes";

                    return null;
                }

                if (!ReferenceEquals(branchedFrom, synchronizeStatement.rightDataSource))
                {
                    refusalReason = $"the leaf is the side a synchronize reads rather than the side it writes";

                    return null;
                }

                // Without TO the synchronize runs both ways, so the leaf's table is also read as a
                // source and its columns cannot be narrowed.
                if (synchronizeStatement.TO() == null)
                {
                    refusalReason = $"the synchronize statement runs both ways, so each side is the other's source";

                    return null;
                }

                enclosingSynchronizeStatement = synchronizeStatement;
            }
            else if (somewhere is DraritixSQL.InsertStatementContext || somewhere is DraritixSQL.UpdateStatementContext || somewhere is DraritixSQL.DeleteStatementContext)
            {
                // A data-changing statement met before any select statement means the leaf is its
                // target table rather than a subquery inside it, so every column may be written.
                if (enclosingSelectStatement == null)
                {
                    refusalReason = $"the leaf is the table a data-changing statement changes";

                    return null;
                }

                enclosingDataChangingStatement = somewhere;
            }

            branchedFrom = somewhere;
            somewhere = somewhere.Parent;
        }

        if (enclosingSynchronizeStatement != null)
        {
            HashSet<string> columns = new(SqlUtility.ColumnNameComparer);

            // The left side is read in full, so all its column names are included; names the
            // target does not have are dropped later when they are matched against the object
            // definition.
            if (!AddFieldNamesOfSynchronizeSource(owner, executionOptions, sqlExecutionStep, manager, enclosingSynchronizeStatement, columns, out refusalReason))
            {
                return null;
            }

            if (!Collect(owner, executionOptions, enclosingSynchronizeStatement, columns, out refusalReason))
            {
                return null;
            }

            if (columns.Count == 0)
            {
                refusalReason = $"the synchronize statement names no column";

                return null;
            }

            return columns;
        }

        if (enclosingSelectStatement == null)
        {
            refusalReason = $"the leaf sits in no select statement";

            return null;
        }

        HashSet<string> fieldNames = new(SqlUtility.ColumnNameComparer);

        /*
         * The statement whose columns are the ones the leaf supplies.
         */
        IParseTree datumContext = enclosingProjectingSelectStatement ?? enclosingDataChangingStatement ?? enclosingSelectStatement;

        if (!Collect(owner, executionOptions, datumContext, fieldNames, out refusalReason))
        {
            return null;
        }

        if (fieldNames.Count == 0)
        {
            /*
             * A statement that only counts rows names no column; an empty set is answered so that
             * only the primary key is fetched.
             */
            if (ContainsBareCountOfRows(datumContext))
            {
                refusalReason = null;

                return fieldNames;
            }

            refusalReason = $"the statement names no column";

            return null;
        }

        return fieldNames;
    }

    /// <summary>
    /// Whether the asterisk is the argument of a bare, non-distinct <c>count(*)</c>.
    /// </summary>
    private static bool IsBareCountOfRows(DraritixSQL.AllColumnsSpecContext allColumnsSpec)
    {
        DraritixSQL.AllColumnsSpecIdContext specId = allColumnsSpec.allColumnsSpecId();

        // An alias, an EXCEPT or any extra child makes this a real column list rather than a count
        // of rows.
        if (specId == null || specId.alias != null || specId.EXCEPT() != null || allColumnsSpec.ChildCount != 1)
        {
            return false;
        }

        if (allColumnsSpec.Parent is not DraritixSQL.PartContext part)
        {
            return false;
        }

        // count(distinct *) compares whole rows, so every column is needed.
        return part.Parent is DraritixSQL.CountAggregateFunctionContext countAggregate && countAggregate.distinct() == null;
    }

    /// <summary>
    /// Whether the statement spells a bare count of rows anywhere.
    /// </summary>
    private static bool ContainsBareCountOfRows(IParseTree tree)
    {
        if (tree is DraritixSQL.AllColumnsSpecContext allColumnsSpec && IsBareCountOfRows(allColumnsSpec))
        {
            return true;
        }

        for (int childIndex = 0; childIndex < tree.ChildCount; childIndex++)
        {
            if (ContainsBareCountOfRows(tree.GetChild(childIndex)))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Adds the columns the synchronize reads from its left side, to the columns the text names.
    /// </summary>
    /// <remarks>
    /// The left side is resolved through its data container and all columns of its object
    /// definition are added.
    /// </remarks>
    private static bool AddFieldNamesOfSynchronizeSource(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, DraritixSQL.SynchronizeStatementContext synchronizeStatement, HashSet<string> fieldNames, out string refusalReason)
    {
        DraritixSQL.TableSpecContext? tableSpecContext = synchronizeStatement.leftDataSource;

        DraritixSQL.FullTableIdentifierContext? fullTableIdentifierContext = tableSpecContext?.fullTableIdentifier();

        if (fullTableIdentifierContext == null)
        {
            refusalReason = $"the side the synchronize reads carries no table identifier";

            return false;
        }

        ObjectDefinition? objectDefinition;

        try
        {
            (string databaseName, string schemaName, string tableName, string parsedTableName, string? connectionAlias) = TransformToExpression.ParseFullTableIdentifier(owner, executionOptions, sqlExecutionStep, manager, fullTableIdentifierContext, tableSpecContext?.distributedAliasDirective());

            IDataProvider? dataProvider = !string.IsNullOrEmpty(connectionAlias) ?
                manager.GetActiveProviderByConnectionAlias(owner, executionOptions, sqlExecutionStep, connectionAlias, false) :
                manager.ActiveConnectionProvider;

            if (dataProvider == null)
            {
                refusalReason = $"the data container of '{parsedTableName}', the side the synchronize reads, is not available";

                return false;
            }

            (ActionResultStatus actionResultStatus, DataContainerColumnMetadata? columnMetadata, _, _, _) = dataProvider.GetObjectMetadata(owner, executionOptions, sqlExecutionStep, new ObjectSpecification(databaseName, schemaName, tableName), false);

            if (!actionResultStatus.IsSuccessState())
            {
                refusalReason = $"the metadata of '{parsedTableName}', the side the synchronize reads, could not be determined ({actionResultStatus})";

                return false;
            }

            // Only the first entry of the metadata is used, as the left side names a single table.
            objectDefinition = columnMetadata?.FirstOrDefault().Value;
        }
        catch (ValidationException ex)
        {
            refusalReason = $"the side the synchronize reads could not be resolved ({ex.Message})";

            return false;
        }

        if (objectDefinition == null)
        {
            refusalReason = $"the side the synchronize reads has no object definition";

            return false;
        }

        foreach (DatabaseColumn field in objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep))
        {
            if (!string.IsNullOrEmpty(field.Name))
            {
                fieldNames.Add(field.Name);
            }
        }

        refusalReason = null;

        return true;
    }

    /// <summary>
    /// Whether the set operator chain of one select statement answers every one of its output
    /// columns by name, so that a projection which names none of them is never its value.
    /// </summary>
    /// <remarks>
    /// Every select list in the chain, including those after an <c>except</c>, <c>union</c> or
    /// <c>intersect</c>, has to be free of an asterisk.
    /// </remarks>
    private static bool SelectListNamesEveryOutputColumn(DraritixSQL.SelectStatementContext selectStatement)
    {
        if (!SelectListNamesEveryOutputColumn(selectStatement.uniqueSelectStatement()))
        {
            return false;
        }

        foreach (DraritixSQL.SetOperatorSelectStatementContext setOperatorSelectStatement in selectStatement.setOperatorSelectStatement())
        {
            if (!SelectListNamesEveryOutputColumn(setOperatorSelectStatement.uniqueSelectStatement()))
            {
                return false;
            }
        }

        return true;
    }

    private static bool SelectListNamesEveryOutputColumn(DraritixSQL.UniqueSelectStatementContext? uniqueSelectStatement)
    {
        DraritixSQL.SelectListContext? selectList = uniqueSelectStatement?.selectList();

        if (selectList == null)
        {
            return false;
        }

        foreach (DraritixSQL.SelectPartContext selectPart in selectList.selectPart())
        {
            if (selectPart.part()?.allColumnsSpec() != null)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Collects the names the text binds to the table. Whatever this cannot account for refuses the
    /// statement, <c>select *</c> naming no name binds to any one table.
    /// </summary>
    private static bool Collect(GlobalState owner, ExecutionOptions executionOptions, IParseTree tree, HashSet<string> fieldNames, out string refusalReason)
    {
        switch (tree)
        {
            case DraritixSQL.AllColumnsSpecContext allColumnsSpec:
                /*
                 * An asterisk is only accepted as the argument of a bare count of rows.
                 */
                if (!IsBareCountOfRows(allColumnsSpec))
                {
                    refusalReason = $"the statement uses an asterisk";

                    return false;
                }

                break;

            case DraritixSQL.PivotClauseContext:
                refusalReason = $"the statement pivots";

                return false;

            case DraritixSQL.FieldIdentifierContext fieldIdentifier:
                // Names are gathered throughout the whole subtree, qualifiers ignored, which can
                // only add columns and never omit one the statement cites.
                AddIdentifier(fieldIdentifier.field, fieldNames);
                break;

            case DraritixSQL.ColumnContext column:
                AddIdentifier(column.columnName, fieldNames);
                break;

            case DraritixSQL.TriggerRecordVariableExpressionContext recordVariable:
                AddIdentifier(recordVariable.identifier(), fieldNames);
                break;
        }

        for (int childIndex = 0; childIndex < tree.ChildCount; childIndex++)
        {
            if (!Collect(owner, executionOptions, tree.GetChild(childIndex), fieldNames, out refusalReason))
            {
                return false;
            }
        }

        refusalReason = null;

        return true;
    }

    private static void AddIdentifier(DraritixSQL.IdentifierContext identifier, HashSet<string> fieldNames)
    {
        if (identifier  == null)
        {
            return;
        }

        string name = identifier.GetText();

        // A name at least three characters long that starts with a bracket or quote loses its
        // first and last character, so [Name] becomes Name. An empty [] is left as it is.
        if (name.Length > 2 && (name[0] == '[' || name[0] == '"'))
        {
            name = name.Substring(1, name.Length - 2);
        }

        if (name.Length > 0)
        {
            fieldNames.Add(name);
        }
    }
}
