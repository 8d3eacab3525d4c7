/*
 * Turns parsed OData query options for one object into a Draritix SQL select statement with the
 * alias t, along with its bound parameters. Control runs through the select list (count, all
 * columns, or chosen properties mapped back to their original names), the from clause, a where
 * clause built by GenerateWhereFromSingleValueNode, an order-by list built with
 * GenerateExpressionFromQueryNode and AppendOrderByExpression, and a limit taken from top. The
 * filter and order-by helpers share one parameter list and one parameter counter, so the numbering
 * continues across both. On any failure the exception is tagged with request context and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Draritix.Basics;
using Draritix.Cloud.Shared.Models;
using Draritix.Data;
using Microsoft.OData.UriParser;

namespace Draritix.Cloud.Shared
{
    /// <summary>
    /// Methods to handle OData Edm (Entity Data Model) related details.
    /// </summary>
    public static partial class ODataEdmUtility
    {
        /// <summary>
        /// Converts an OData URI or query string to an expression which should be used to query the Draritix SQL engine.
        /// </summary>
        /// <param name="owner">Context for Draritix SQL processing tasks.</param>
        /// <param name="executionOptions">Runtime options.</param>
        /// <param name="sqlExecutionStep">SQL execution step for code correlation.</param>
        /// <param name="dataContext">Context for handling the request to execute a SQL statement.</param>
        /// <param name="entityType">EDM entity type information.</param>
        /// <param name="objectDefinition">Description of the object being called.</param>
        /// <param name="edmModelMappings">Mapping from the normalied output names to the Draritix SQL input names.</param>
        /// <param name="dataContainerAlias">The data container being referenced.</param>
        /// <param name="selectExpandClause">The OData $select information.</param>
        /// <param name="filterClause">The OData $filter information.</param>
        /// <param name="orderByClause">The OData $orderby information.</param>
        /// <param name="topValue">The OData $top information.</param>
        /// <param name="count">OData $count information, if whether non-applicable.</param>
        /// <param name="useDraritixSql">Whether binding should contain Draritix SQL and symbol support instead of Native Database support.</param>
        /// <returns>A tuple with a SQL string to be used to execute the accordingly and bindings as a dictionary.</returns>
        public static (string Statement, ParameterList Parameters, bool AllIncluded, string[] SelectedNames, bool CountApplied) GetSqlStatementFromODataQuery(
                    GlobalState
                        owner
                  , ExecutionOptions
                        executionOptions
                  , SqlExecutionStep
                        sqlExecutionStep
                  , DataContextBase
                        dataContext
                  , DraritixEdmEntityType
                        entityType
                  , ObjectDefinition
                      objectDefinition
                  , EdmModelMappings
                      edmModelMappings
                  , string
                      dataContainerAlias
                  , SelectExpandClause
                      selectExpandClause
                  , FilterClause
                      filterClause
                  , OrderByClause
                      orderByClause
                  , long?
                      topValue
                  , bool?
                      count
                  , bool
                      useDraritixSql
            )
        {
            // The builder, parameter list and safe name are declared outside the try block so the
            // catch block can attach the partial SQL, the parameters bound so far and the resolved
            // name.
            var statement = new StringBuilder(240);
            var parameters = new ParameterList();
            // Stays null if the failure comes before the name is resolved, and the catch block
            // records that null.
            string safeName = null;

            try
            {
                // A missing definition is reported as itgenedm081, and the catch block below still
                // adds its context data to that exception.
                if (objectDefinition == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenedm081", "Missing object definition.");
                }

                // Returned as AllIncluded and cleared by a non-empty where clause or by a top
                // value. Ordering leaves it set, so an ordered but unfiltered query still counts
                // as including all rows.
                var noFilterApplied = true;
                var fullQualifiedName = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

                DraritixTrace.WriteLine(owner, executionOptions, $"Create SQL query to retrieve data for '{fullQualifiedName}'.", "itgenedm119", LoggingLevel.Info);

                if (!string.IsNullOrEmpty(dataContainerAlias))
                {
                    // The alias is appended after an @, so a call safe name orders with alias dc1
                    // becomes orders@dc1.
                    safeName = $"{objectDefinition.CallSafeName}@{dataContainerAlias}";
                }
                else
                {
                    safeName = objectDefinition.CallSafeName;
                }

                statement.Append("select ");

                List<string> selectedNames;
                bool countApplied;

                // Only an explicit true selects a count. Null and false both build a column list,
                // and in the count case $select is ignored completely.
                if (count == true)
                {
                    statement.Append("count(");
                    statement.Append("t");
                    statement.Append(".*");
                    statement.Append(')');
                    selectedNames = null;
                    countApplied = true;
                }
                else
                {
                    // A missing select clause is handled the same way as AllSelected: t.* with
                    // selectedNames left null.
                    if (selectExpandClause != null)
                    {
                        if (selectExpandClause.AllSelected)
                        {
                            statement.Append("t");
                            statement.Append(".*");
                            // Null, unlike an empty list, tells the caller that all columns were
                            // returned in their natural order.
                            selectedNames = null;
                        }
                        else
                        {
                            // The capacity is only a hint, because one path item can add zero or
                            // several columns.
                            selectedNames = new List<string>(selectExpandClause.SelectedItems.Count());

                            // One flag is shared by path items and wildcard items, so a comma goes
                            // before every column except the first one written.
                            var first = true;

                            foreach (var selectItem in selectExpandClause.SelectedItems)
                            {
                                if (selectItem is PathSelectItem pathSelectedElement)
                                {
                                    // Each property segment of the path becomes its own column.
                                    // Other segment kinds are skipped, and select items that are
                                    // neither paths nor wildcards add nothing.
                                    foreach(var propertySegment in pathSelectedElement.SelectedPath.OfType<PropertySegment>())
                                    {
                                        if (first)
                                        {
                                            first = false;
                                        }
                                        else
                                        {
                                            statement.Append(", ");
                                        }

                                        statement.Append("t");
                                        statement.Append(".");
                                        var propertyName = propertySegment.Property.Name;

                                        // Maps the normalized EDM property name back to the
                                        // Draritix SQL name. When there is no mapping, the
                                        // normalized name is used unchanged.
                                        if (!edmModelMappings
                                            .TryGetPropertyNameFromNormalized(
                                                  owner
                                                , executionOptions
                                                , propertyName
                                                , out var originalName
                                            )
                                        )
                                        {
                                            originalName = propertyName;
                                        }

                                        // Brackets are added only for Draritix SQL; the native
                                        // form writes the name as it is.
                                        if (useDraritixSql)
                                        {
                                            // Draritix SQL reserved characters.
                                            statement.Append("[");
                                            statement.Append(originalName);
                                            statement.Append("]");
                                        }
                                        else
                                        {
                                            statement.Append(originalName);
                                        }

                                        // Records the original names in select order so the caller
                                        // can match result columns. The count and all-columns
                                        // cases leave this null.
                                        selectedNames.Add(originalName);
                                    }
                                }
                                else if (selectItem is WildcardSelectItem)
                                {
                                    // A wildcard adds t.* next to any explicit columns but adds no
                                    // entry to selectedNames, so a select made only of wildcards
                                    // returns an empty array instead of null.
                                    if (first)
                                    {
                                        first = false;
                                    }
                                    else
                                    {
                                        statement.Append(", ");
                                    }

                                    statement.Append("t");
                                    statement.Append(".*");
                                }
                            }
                        }
                    }
                    else
                    {
                        statement.Append("t");
                        statement.Append(".*");
                        selectedNames = null;
                    }

                    // Every non-count branch reports that no count was applied.
                    countApplied = false;
                }

                // Each clause starts on its own line, with keywords padded to seven characters so
                // the clause bodies line up.
                statement.AppendLine();

                statement.Append("from   ");
                statement.Append(safeName);
                statement.Append(' ');
                statement.Append("t");
                SingleValueNode filterExpression;

                // Reading Expression can throw ODataException, which is rewrapped as itgenedm082.
                // A null filter clause gives a null expression and no where clause.
                try
                {
                    filterExpression = filterClause?.Expression;
                }
                catch (ODataException oDataException)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenedm082", "Could not retrieve the OData filter clause.", null, null, null, oDataException);
                }

                // Starts at 1 and is passed by ref through the filter and order-by helpers, so
                // numbers used in the where clause carry on into the order by without clashing.
                var parameterNumber = 1;

                if (filterExpression != null)
                {
                    var (filter, noParametersApplied) =
                              GenerateWhereFromSingleValueNode(
                                  owner
                                , executionOptions
                                , dataContext
                                , entityType
                                , filterExpression
                                , edmModelMappings
                                , parameters
                                , ref parameterNumber
                                , useDraritixSql
                              );

                    // An empty translation adds no where clause and leaves AllIncluded true, even
                    // though a filter was supplied.
                    if (!string.IsNullOrEmpty(filter))
                    {
                        noFilterApplied = false;

                        DraritixTrace.WriteLine(owner, executionOptions, $"OData filter transforms into where clause: {filter}", "itgenedm120", LoggingLevel.Info);

                        statement.AppendLine();
                        statement.Append("where  ");
                        statement.Append(filter);
                    }
                    else
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, "OData filter does not transform into where clause.", "itgenedm122", LoggingLevel.Info);
                    }
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "No OData filter has been specified.", "itgenedm123", LoggingLevel.Info);
                }

                var firstOrderBy = true;

                // Walks the ThenBy chain by reassigning the parameter itself, ending when the
                // chain reaches null. Each link adds one sort key in order.
                while (orderByClause != null)
                {
                    DraritixTrace.WriteLine(
                          owner
                        , executionOptions
                        , "OData order by transforms into SQL order by clause."
                        , "itgenedm128"
                        , LoggingLevel.Info
                    );

                    SingleValueNode orderByExpression;

                    try
                    {
                        // As with the filter, an ODataException raised while reading the
                        // expression is rewrapped, this time as itgenedm127.
                        orderByExpression = orderByClause.Expression;
                    }
                    catch (ODataException oDataException)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenedm127", "Could not retrieve the OData order by clause.", null, null, null, oDataException);
                    }

                    // The first key writes order and by on separate padded lines. Each later key
                    // starts a new line with a padded comma, keeping the keys aligned under the
                    // first.
                    if (firstOrderBy)
                    {
                        firstOrderBy = false;
                        statement.AppendLine();
                        statement.Append("order");
                        statement.AppendLine();
                        statement.Append("by     ");
                    }
                    else
                    {
                        statement.AppendLine();
                        statement.Append(",      ");
                    }

                    // The sort expression is built against the same parameter list and counter as
                    // the filter, so any literals it binds get the next free numbers.
                    var orderByItem =
                              GenerateExpressionFromQueryNode(
                                  owner
                                , executionOptions
                                , dataContext
                                , entityType
                                , orderByExpression
                                , edmModelMappings
                                , parameters
                                , ref parameterNumber
                                , useDraritixSql
                              );

                    AppendOrderByExpression(owner, executionOptions, statement, parameters, ref parameterNumber, orderByItem, useDraritixSql);

                    // Ascending adds nothing and relies on the SQL default sort order.
                    if (orderByClause.Direction == OrderByDirection.Descending)
                    {
                        statement.Append(" desc");
                    }

                    orderByClause = orderByClause.ThenBy;
                }

                // Any top value, including zero, adds a limit and clears AllIncluded because rows
                // may be cut off. A topValue of 50 appends limit  50.
                if (topValue != null)
                {
                    noFilterApplied = false;

                    DraritixTrace.WriteLine(owner, executionOptions, $"OData top {topValue:N0} rows has been specified.", "itgenedm124", LoggingLevel.Info, null, null, null, topValue);

                    statement.AppendLine();
                    statement.Append("limit  ");
                    statement.Append(topValue);
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "No OData top COUNT has been specified.", "itgenedm125", LoggingLevel.Info);
                }

                var statementText = statement.ToString();
                DraritixTrace.WriteLine(owner, executionOptions, "OData query was transformed into: " + statementText, "itgenedm126", LoggingLevel.Info);

                // Parameters are traced only when at least one was bound by the filter or order-by
                // helpers.
                if (parameters?.Any() == true)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "Bound parameters: " + parameters.ToString(), "itgenedm083", LoggingLevel.Info);
                }

                // The names list becomes an array, and null stays null for count and all-column
                // queries.
                return (statementText, parameters, noFilterApplied, selectedNames?.ToArray(), countApplied);
            }
            catch (Exception exception)
            {
                // Tags the exception with the object name, entity type, alias, SQL mode, partial
                // SQL, parameters and safe name under these keys, then throw preserves the
                // original stack. The name lookup is null-safe because the object definition may
                // be the missing input.
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-sql-statement-full-name", objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-sql-statement-entity-type-name", entityType?.Name);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-sql-statement-data-container-alias", dataContainerAlias);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-sql-statement-use-draritix-sql", useDraritixSql);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-sql-statement-sql", statement.ToString());
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-sql-statement-parameters", parameters?.ToString());
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-sql-statement-call-safe-name", safeName);
                throw;
            }
        }
    }
}
