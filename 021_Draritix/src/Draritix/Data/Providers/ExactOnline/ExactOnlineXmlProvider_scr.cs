/*
 * Builds the rows of the provider's derived tables. Some are queried from other tables of the same
 * provider through Fetch, and others are copied from in-memory records. The rows are appended to
 * dataList, and any table name not handled here falls through to the base implementation. The GL
 * account classification hierarchy is built by fetching up to ten classification levels into one
 * forest and walking it per division and scheme. The relations table reads that hierarchy back and
 * pairs each classification with itself and with the rows found below it. Time transactions and
 * planning lines are matched to the employment that covers their date, and classifications are
 * joined to their mapped GL accounts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Discretion2;
using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline
{
    public partial class ExactOnlineXmlProvider : XmlProviderFromHttpBase
    {
        /// <summary>
        /// Dispatches on requestedTable with case-insensitive comparisons; the first matching
        /// branch fills dataList and returns true, and unmatched names go to the base class. Most
        /// branches build pooled sparse arrays, run FillInPseudoColumnsDuringProcess on each, and
        /// then overwrite the leading positions with data. Only the branches that read other tables
        /// use partitionCodeFilter. Those branches throw DraritixSystemException when a fetch
        /// reports a non-success state or returns no result set. They do not throw when the result
        /// set is present but empty.
        /// </summary>
        protected override bool GetDataForAddedApplicationTables(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, string requestedTable, string partitionCodeFilter, XmlObjectDefinition xmlObjectDefinition, XmlDatabaseColumnDefinitionCollection allAvailableFields, QueryObject queryObject, AdditionalResultInformation additionalResultInformation, List<ISparseArray> dataList)
        {
            // A GL account scheme filter is picked out of the incoming query only when every
            // filter is ANDed and the table is listed in tablesWithGlAccountSchemeFilter. With
            // ORed filters, pushing one condition into the inner queries alone would drop rows
            // that another branch of the OR would keep. The first filter whose field name is in
            // glAccountSchemeColumnNames wins, compared with SqlUtility.ColumnNameComparer. If no
            // such filter exists, the result is null and no extra filter is added below.
            SimpleFilter glAccountSchemeFilter = queryObject is not null && queryObject.AreAllFiltersAnd && tablesWithGlAccountSchemeFilter.Contains(requestedTable)
                                              ? queryObject.GetAllFilters()
                                                           .FirstOrDefault(ba => ba.Field is not null && glAccountSchemeColumnNames.Contains(ba.Field.Name, SqlUtility.ColumnNameComparer))
                                              : null;

            // The field of the picked filter is replaced by a clone placed at
            // glAccountSchemeFilterPosition. The same filter object is then added unchanged to
            // every inner query built in the hierarchy, relations and (as an argument) accounts
            // branches.
            if (glAccountSchemeFilter is not null && glAccountSchemeFilter.Field is not null)
            {
                glAccountSchemeFilter.Field = glAccountSchemeFilter.Field.Clone(owner, executionOptions, glAccountSchemeFilterPosition);
            }

            // 2022-01-14 Retrieval of classifications.
            if (string.Equals(requestedTable, TableNameGlAccountClassificationHierarchy, StringComparison.OrdinalIgnoreCase))
            {
                // Collects the rows of every classification level into one result set. Its eight
                // columns are: scheme code, scheme description, depth, code, description, parent
                // code, parent description and division code.
                ResultSet setClassificationForest = new ResultSet(owner, executionOptions, Manager, "itgenexl349", QueryTreeType.Root);

                // posField runs from 0 to 7 as the columns are added. The fetched level rows are
                // copied into this set purely by position, so this column order must stay in step
                // with the select lists built for each level below.
                int posField = 0;
                setClassificationForest.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, posField++, "GLACCOUNTSCHEME_CODE_ATTR", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
                setClassificationForest.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, posField++, "GLACCOUNTSCHEME_DESCRIPTION", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
                setClassificationForest.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, posField++, "CLASSIFICATION_DEPTH", "int32", "number", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
                setClassificationForest.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, posField++, "CODE_ATTR", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
                setClassificationForest.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, posField++, "DESCRIPTION", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
                // The two parent columns differ from the other string columns in one boolean
                // argument that is set to true here.
                setClassificationForest.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, posField++, "PARENT_CODE_ATTR", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
                setClassificationForest.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, posField++, "PARENT_DESCRIPTION", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
                // The division code column is cloned at position 7. That is the position read
                // later through PARTItionCol to group the forest by division.
                setClassificationForest.Fields.Add(owner, executionOptions, divisionCodeColumn.Clone(owner, executionOptions, posField++));

                // done starts true, so the first level is always fetched. Each later level block
                // runs only while the level before it returned at least one row. An empty level
                // therefore ends the descent, and deeper levels are never queried.
                bool done = true;

                if (done)
                {
                    // Level 1 holds the root classifications of each scheme. They come from their
                    // own table, whose scheme columns are not prefixed the way the deeper levels
                    // are.
                    EntityFieldCollection efcRoots = new DynamicEntityFieldCollection("GLACCOUNTCLASSIFICATIONSLEVEL1");
                    var sourceRoots = efcRoots.GetFullQualifiedName(owner, executionOptions);
                    // Root select list, by position: scheme code, scheme description, row number
                    // pseudo column, code, description, division name, interface URL, and division
                    // code. Positions 2, 5 and 6 are overwritten after the fetch so that they line
                    // up with the forest's depth and parent columns.
                    DatabaseColumnList dclRoots = new DatabaseColumnList();
                    int posRootField = 0;
                    dclRoots.Add(new DatabaseColumn(owner, executionOptions, posRootField++, "GLACCOUNTSCHEME_CODE_ATTR", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
                    dclRoots.Add(new DatabaseColumn(owner, executionOptions, posRootField++, "GLACCOUNTSCHEME_DESCRIPTION", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
                    dclRoots.Add(new DatabaseColumn(owner, executionOptions, posRootField++, PSEUDO_COLUMN_ROWNUM, "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
                    dclRoots.Add(new DatabaseColumn(owner, executionOptions, posRootField++, "CODE_ATTR", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
                    dclRoots.Add(new DatabaseColumn(owner, executionOptions, posRootField++, "DESCRIPTION", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
                    dclRoots.Add(new DatabaseColumn(owner, executionOptions, posRootField++, "DIVISION_NAME", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
                    dclRoots.Add(new DatabaseColumn(owner, executionOptions, posRootField++, "INTERFACE_URL", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));

                    // The division code column is added last, as the eighth column, which matches
                    // forest column 7.
                    dclRoots.Add(divisionCodeColumn);

                    // Both the division code column and the division column are filtered on
                    // partitionCodeFilter, which restricts the roots to the requested division.
                    QueryObject sqlRoots = new QueryObject();
                    sqlRoots.AddFilter(owner, executionOptions, divisionCodeColumn, CompareOperator.Equals, partitionCodeFilter);
                    sqlRoots.AddFilter(owner, executionOptions, divisionColumn, CompareOperator.Equals, partitionCodeFilter);
                    // When the outer query named a GL account scheme, only the classifications of
                    // that scheme are fetched, at this level and at every level below.
                    if (glAccountSchemeFilter is not null) sqlRoots.AddFilter(owner, executionOptions, glAccountSchemeFilter);

                    sqlRoots.SelectFields = dclRoots;
                    // Fetch runs the built query against the dynamic entity collection named
                    // above. The ResultSet is taken from the returned result before its state is
                    // checked.
                    var fetchResultRoots = Fetch(owner, executionOptions, sqlExecutionStep, efcRoots, sqlRoots, null, false, false);
                    ResultSet rsRoots = fetchResultRoots.Result;

                    // A non-success state is reported with the fully qualified source name and the
                    // state. The error codes differ per level, so the failing level can be told
                    // apart.
                    if (!ActionResultStatusExtensionMethods.IsSuccessState(fetchResultRoots.State))
                    {
                        throw new DraritixSystemException(owner, executionOptions,
                            "itgenerr102",
                            $"Could not fetch '{ sourceRoots }'. Invalid result status '{ fetchResultRoots.State }'.");
                    }

                    // A missing result set is an error. An empty one is not: it simply sets done
                    // to false below.
                    if (rsRoots is null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenerr164", "Could not fetch '" + sourceRoots + "'. No results.");
                    }

                    // Positions 2, 5 and 6 of each root row are overwritten. The row number
                    // becomes depth 1, and the division name and interface URL become empty parent
                    // code and parent description. The empty parent code is what marks these rows
                    // as roots when the forest is walked later.
                    foreach(ISparseArray rsRoots__Data__iter in rsRoots.Data)
                    {
                        rsRoots__Data__iter[2] = 1;
                        rsRoots__Data__iter[5] = string.Empty;
                        rsRoots__Data__iter[6] = string.Empty;
                    }

                    // The level's rows are appended to the forest as they are, and their count
                    // decides whether the next level is queried. For example, 12 roots set done to
                    // true, while 0 roots skip all nine deeper levels.
                    setClassificationForest.Data.AddRange(rsRoots.Data);
                    done = rsRoots.Data.Count > 0;
                }

                if (done)
                {
                    // Level 2 rows come from the LEVEL2 table. Here the scheme is reached through
                    // one GLCLASSIFICATION prefix, and each row names its parent through
                    // GLCLASSIFICATION_CODE_ATTR.
                    EntityFieldCollection __efcLevel1__ = new DynamicEntityFieldCollection("GLACCOUNTCLASSIFICATIONSLEVEL2");
                    var sourceLevel1__ = __efcLevel1__.GetFullQualifiedName(owner, executionOptions);
                    DatabaseColumnList dclLevel1__ = new DatabaseColumnList();

                    // The seven AddFieldCodeDesc calls follow the forest's column order: scheme
                    // code, scheme description, row number (replaced by depth), code, description,
                    // parent code and parent description. The division code column follows them.
                    AddFieldCodeDesc(owner, executionOptions, dclLevel1__, "GLCLASSIFICATION_GLACCOUNTSCHEME_CODE_ATTR", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel1__, "GLCLASSIFICATION_GLACCOUNTSCHEME_DESCRIPTION", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel1__, PSEUDO_COLUMN_ROWNUM, false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel1__, "CODE_ATTR", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel1__, "DESCRIPTION", false);
                    // GLCLASSIFICATION_CODE_ATTR and its description fill forest columns 5 and 6,
                    // the parent code that links each row to its parent.
                    AddFieldCodeDesc(owner, executionOptions, dclLevel1__, "GLCLASSIFICATION_CODE_ATTR", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel1__, "GLCLASSIFICATION_DESCRIPTION", false);

                    dclLevel1__.Add(divisionCodeColumn);

                    QueryObject sqlLevel1__ = new QueryObject();
                    sqlLevel1__.AddFilter(owner, executionOptions, divisionCodeColumn, CompareOperator.Equals, partitionCodeFilter);
                    sqlLevel1__.AddFilter(owner, executionOptions, divisionColumn, CompareOperator.Equals, partitionCodeFilter);
                    if (glAccountSchemeFilter is not null) sqlLevel1__.AddFilter(owner, executionOptions, glAccountSchemeFilter);

                    sqlLevel1__.SelectFields = dclLevel1__;
                    var fetchResultLevel1__ = Fetch(owner, executionOptions, sqlExecutionStep, __efcLevel1__, sqlLevel1__, null, false, false);
                    ResultSet rsLevel1__ = fetchResultLevel1__.Result;

                    if (!ActionResultStatusExtensionMethods.IsSuccessState(fetchResultLevel1__.State))
                    {
                        throw new DraritixSystemException(owner, executionOptions,
                            "itgenerr103",
                            $"Could not fetch '{ sourceLevel1__ }'. Invalid result status '{ fetchResultLevel1__.State }'.");
                    }

                    if (rsLevel1__ is null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenerr165", "Could not fetch '" + sourceLevel1__ + "'. No results.");
                    }

                    // Position 2, selected as the row number, is overwritten with depth 2 for
                    // every row of this level.
                    foreach(ISparseArray rsLevel1__Data__iter in rsLevel1__.Data)
                    {
                        rsLevel1__Data__iter[2] = 2;
                    }

                    setClassificationForest.Data.AddRange(rsLevel1__.Data);
                    // An empty level 2 stops the descent here, and the forest then holds only
                    // roots.
                    done = rsLevel1__.Data.Count > 0;
                }

                if (done)
                {
                    // Level 3 uses the same layout as level 2. The scheme columns now carry two
                    // GLCLASSIFICATION prefixes, one for each step up to the scheme.
                    EntityFieldCollection __efcLevel2__ = new DynamicEntityFieldCollection("GLACCOUNTCLASSIFICATIONSLEVEL3");
                    var sourceLevel2__ = __efcLevel2__.GetFullQualifiedName(owner, executionOptions);
                    DatabaseColumnList dclLevel2__ = new DatabaseColumnList();

                    AddFieldCodeDesc(owner, executionOptions, dclLevel2__, "GLCLASSIFICATION_GLCLASSIFICATION_GLACCOUNTSCHEME_CODE_ATTR", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel2__, "GLCLASSIFICATION_GLCLASSIFICATION_GLACCOUNTSCHEME_DESCRIPTION", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel2__, PSEUDO_COLUMN_ROWNUM, false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel2__, "CODE_ATTR", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel2__, "DESCRIPTION", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel2__, "GLCLASSIFICATION_CODE_ATTR", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel2__, "GLCLASSIFICATION_DESCRIPTION", false);

                    dclLevel2__.Add(divisionCodeColumn);

                    QueryObject sqlLevel2__ = new QueryObject();
                    sqlLevel2__.AddFilter(owner, executionOptions, divisionCodeColumn, CompareOperator.Equals, partitionCodeFilter);
                    sqlLevel2__.AddFilter(owner, executionOptions, divisionColumn, CompareOperator.Equals, partitionCodeFilter);
                    if (glAccountSchemeFilter is not null) sqlLevel2__.AddFilter(owner, executionOptions, glAccountSchemeFilter);

                    sqlLevel2__.SelectFields = dclLevel2__;
                    var fetchResultLevel2__ = Fetch(owner, executionOptions, sqlExecutionStep, __efcLevel2__, sqlLevel2__, null, false, false);
                    ResultSet rsLevel2__ = fetchResultLevel2__.Result;

                    if (!ActionResultStatusExtensionMethods.IsSuccessState(fetchResultLevel2__.State))
                    {
                        throw new DraritixSystemException(owner, executionOptions,
                            "itgenerr104",
                            $"Could not fetch '{ sourceLevel2__ }'. Invalid result status '{ fetchResultLevel2__.State }'.");
                    }

                    if (rsLevel2__ is null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenerr166", "Could not fetch '" + sourceLevel2__ + "'. No results.");
                    }

                    foreach(ISparseArray rsLevel2__Data__iter in rsLevel2__.Data)
                    {
                        // Depth 3 is written here. The depth is always one more than the number of
                        // prefixes on the scheme column, here 2 prefixes plus 1.
                        rsLevel2__Data__iter[2] = 3;
                    }

                    setClassificationForest.Data.AddRange(rsLevel2__.Data);
                    done = rsLevel2__.Data.Count > 0;
                }

                if (done)
                {
                    // Level 4 repeats the pattern with three prefixes on the scheme columns and
                    // its own pair of error codes.
                    EntityFieldCollection __efcLevel3__ = new DynamicEntityFieldCollection("GLACCOUNTCLASSIFICATIONSLEVEL4");
                    var sourceLevel3__ = __efcLevel3__.GetFullQualifiedName(owner, executionOptions);
                    DatabaseColumnList dclLevel3__ = new DatabaseColumnList();

                    AddFieldCodeDesc(owner, executionOptions, dclLevel3__, "GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLACCOUNTSCHEME_CODE_ATTR", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel3__, "GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLACCOUNTSCHEME_DESCRIPTION", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel3__, PSEUDO_COLUMN_ROWNUM, false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel3__, "CODE_ATTR", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel3__, "DESCRIPTION", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel3__, "GLCLASSIFICATION_CODE_ATTR", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel3__, "GLCLASSIFICATION_DESCRIPTION", false);

                    dclLevel3__.Add(divisionCodeColumn);

                    QueryObject sqlLevel3__ = new QueryObject();
                    sqlLevel3__.AddFilter(owner, executionOptions, divisionCodeColumn, CompareOperator.Equals, partitionCodeFilter);
                    sqlLevel3__.AddFilter(owner, executionOptions, divisionColumn, CompareOperator.Equals, partitionCodeFilter);
                    if (glAccountSchemeFilter is not null) sqlLevel3__.AddFilter(owner, executionOptions, glAccountSchemeFilter);

                    sqlLevel3__.SelectFields = dclLevel3__;
                    var fetchResultLevel3__ = Fetch(owner, executionOptions, sqlExecutionStep, __efcLevel3__, sqlLevel3__, null, false, false);
                    ResultSet rsLevel3__ = fetchResultLevel3__.Result;

                    if (!ActionResultStatusExtensionMethods.IsSuccessState(fetchResultLevel3__.State))
                    {
                        throw new DraritixSystemException(owner, executionOptions,
                            "itgenerr105",
                            $"Could not fetch '{ sourceLevel3__ }'. Invalid result status '{ fetchResultLevel3__.State }'.");
                    }

                    if (rsLevel3__ is null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenerr167", "Could not fetch '" + sourceLevel3__ + "'. No results.");
                    }

                    foreach(ISparseArray rsLevel3__Data__iter in rsLevel3__.Data)
                    {
                        // Rows of the LEVEL4 table get depth 4.
                        rsLevel3__Data__iter[2] = 4;
                    }

                    setClassificationForest.Data.AddRange(rsLevel3__.Data);
                    done = rsLevel3__.Data.Count > 0;
                }

                if (done)
                {
                    // Level 5 has four prefixes on the scheme columns. It is fetched only if level
                    // 4 returned rows.
                    EntityFieldCollection __efcLevel4__ = new DynamicEntityFieldCollection("GLACCOUNTCLASSIFICATIONSLEVEL5");
                    var sourceLevel4__ = __efcLevel4__.GetFullQualifiedName(owner, executionOptions);
                    DatabaseColumnList dclLevel4__ = new DatabaseColumnList();

                    AddFieldCodeDesc(owner, executionOptions, dclLevel4__, "GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLACCOUNTSCHEME_CODE_ATTR", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel4__, "GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLACCOUNTSCHEME_DESCRIPTION", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel4__, PSEUDO_COLUMN_ROWNUM, false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel4__, "CODE_ATTR", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel4__, "DESCRIPTION", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel4__, "GLCLASSIFICATION_CODE_ATTR", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel4__, "GLCLASSIFICATION_DESCRIPTION", false);

                    dclLevel4__.Add(divisionCodeColumn);

                    QueryObject sqlLevel4__ = new QueryObject();
                    sqlLevel4__.AddFilter(owner, executionOptions, divisionCodeColumn, CompareOperator.Equals, partitionCodeFilter);
                    sqlLevel4__.AddFilter(owner, executionOptions, divisionColumn, CompareOperator.Equals, partitionCodeFilter);
                    if (glAccountSchemeFilter is not null) sqlLevel4__.AddFilter(owner, executionOptions, glAccountSchemeFilter);

                    sqlLevel4__.SelectFields = dclLevel4__;
                    var fetchResultLevel4__ = Fetch(owner, executionOptions, sqlExecutionStep, __efcLevel4__, sqlLevel4__, null, false, false);
                    ResultSet rsLevel4__ = fetchResultLevel4__.Result;

                    if (!ActionResultStatusExtensionMethods.IsSuccessState(fetchResultLevel4__.State))
                    {
                        throw new DraritixSystemException(owner, executionOptions,
                            "itgenerr106",
                            $"Could not fetch '{ sourceLevel4__ }'. Invalid result status '{ fetchResultLevel4__.State }'.");
                    }

                    if (rsLevel4__ is null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenerr168", "Could not fetch '" + sourceLevel4__ + "'. No results.");
                    }

                    foreach(ISparseArray rsLevel4__Data__iter in rsLevel4__.Data)
                    {
                        // Rows of the LEVEL5 table get depth 5.
                        rsLevel4__Data__iter[2] = 5;
                    }

                    setClassificationForest.Data.AddRange(rsLevel4__.Data);
                    done = rsLevel4__.Data.Count > 0;
                }

                if (done)
                {
                    // Level 6 has five prefixes on the scheme columns and its own error codes.
                    EntityFieldCollection __efcLevel5__ = new DynamicEntityFieldCollection("GLACCOUNTCLASSIFICATIONSLEVEL6");
                    var sourceLevel5__ = __efcLevel5__.GetFullQualifiedName(owner, executionOptions);
                    DatabaseColumnList dclLevel5__ = new DatabaseColumnList();

                    AddFieldCodeDesc(owner, executionOptions, dclLevel5__, "GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLACCOUNTSCHEME_CODE_ATTR", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel5__, "GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLACCOUNTSCHEME_DESCRIPTION", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel5__, PSEUDO_COLUMN_ROWNUM, false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel5__, "CODE_ATTR", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel5__, "DESCRIPTION", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel5__, "GLCLASSIFICATION_CODE_ATTR", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel5__, "GLCLASSIFICATION_DESCRIPTION", false);

                    dclLevel5__.Add(divisionCodeColumn);

                    QueryObject sqlLevel5__ = new QueryObject();
                    sqlLevel5__.AddFilter(owner, executionOptions, divisionCodeColumn, CompareOperator.Equals, partitionCodeFilter);
                    sqlLevel5__.AddFilter(owner, executionOptions, divisionColumn, CompareOperator.Equals, partitionCodeFilter);
                    if (glAccountSchemeFilter is not null) sqlLevel5__.AddFilter(owner, executionOptions, glAccountSchemeFilter);

                    sqlLevel5__.SelectFields = dclLevel5__;
                    var fetchResultLevel5__ = Fetch(owner, executionOptions, sqlExecutionStep, __efcLevel5__, sqlLevel5__, null, false, false);
                    ResultSet rsLevel5__ = fetchResultLevel5__.Result;

                    if (!ActionResultStatusExtensionMethods.IsSuccessState(fetchResultLevel5__.State))
                    {
                        throw new DraritixSystemException(owner, executionOptions,
                            "itgenerr107",
                            $"Could not fetch '{ sourceLevel5__ }'. Invalid result status '{ fetchResultLevel5__.State }'.");
                    }

                    if (rsLevel5__ is null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenerr169", "Could not fetch '" + sourceLevel5__ + "'. No results.");
                    }

                    foreach(ISparseArray rsLevel5__Data__iter in rsLevel5__.Data)
                    {
                        // Rows of the LEVEL6 table get depth 6.
                        rsLevel5__Data__iter[2] = 6;
                    }

                    setClassificationForest.Data.AddRange(rsLevel5__.Data);
                    done = rsLevel5__.Data.Count > 0;
                }

                if (done)
                {
                    // Level 7 has six prefixes and is reached only when every level above it
                    // produced rows.
                    EntityFieldCollection __efcLevel6__ = new DynamicEntityFieldCollection("GLACCOUNTCLASSIFICATIONSLEVEL7");
                    var sourceLevel6__ = __efcLevel6__.GetFullQualifiedName(owner, executionOptions);
                    DatabaseColumnList dclLevel6__ = new DatabaseColumnList();

                    AddFieldCodeDesc(owner, executionOptions, dclLevel6__, "GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLACCOUNTSCHEME_CODE_ATTR", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel6__, "GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLACCOUNTSCHEME_DESCRIPTION", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel6__, PSEUDO_COLUMN_ROWNUM, false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel6__, "CODE_ATTR", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel6__, "DESCRIPTION", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel6__, "GLCLASSIFICATION_CODE_ATTR", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel6__, "GLCLASSIFICATION_DESCRIPTION", false);

                    dclLevel6__.Add(divisionCodeColumn);

                    QueryObject sqlLevel6__ = new QueryObject();
                    sqlLevel6__.AddFilter(owner, executionOptions, divisionCodeColumn, CompareOperator.Equals, partitionCodeFilter);
                    sqlLevel6__.AddFilter(owner, executionOptions, divisionColumn, CompareOperator.Equals, partitionCodeFilter);
                    if (glAccountSchemeFilter is not null) sqlLevel6__.AddFilter(owner, executionOptions, glAccountSchemeFilter);

                    sqlLevel6__.SelectFields = dclLevel6__;
                    var fetchResultLevel6__ = Fetch(owner, executionOptions, sqlExecutionStep, __efcLevel6__, sqlLevel6__, null, false, false);
                    ResultSet rsLevel6__ = fetchResultLevel6__.Result;

                    if (!ActionResultStatusExtensionMethods.IsSuccessState(fetchResultLevel6__.State))
                    {
                        throw new DraritixSystemException(owner, executionOptions,
                            "itgenerr108",
                            $"Could not fetch '{ sourceLevel6__ }'. Invalid result status '{ fetchResultLevel6__.State }'.");
                    }

                    if (rsLevel6__ is null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenerr170", "Could not fetch '" + sourceLevel6__ + "'. No results.");
                    }

                    foreach(ISparseArray rsLevel6__Data__iter in rsLevel6__.Data)
                    {
                        // Rows of the LEVEL7 table get depth 7.
                        rsLevel6__Data__iter[2] = 7;
                    }

                    setClassificationForest.Data.AddRange(rsLevel6__.Data);
                    done = rsLevel6__.Data.Count > 0;
                }

                if (done)
                {
                    // Level 8 has seven prefixes on the scheme columns.
                    EntityFieldCollection __efcLevel7__ = new DynamicEntityFieldCollection("GLACCOUNTCLASSIFICATIONSLEVEL8");
                    var sourceLevel7__ = __efcLevel7__.GetFullQualifiedName(owner, executionOptions);
                    DatabaseColumnList dclLevel7__ = new DatabaseColumnList();

                    AddFieldCodeDesc(owner, executionOptions, dclLevel7__, "GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLACCOUNTSCHEME_CODE_ATTR", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel7__, "GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLACCOUNTSCHEME_DESCRIPTION", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel7__, PSEUDO_COLUMN_ROWNUM, false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel7__, "CODE_ATTR", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel7__, "DESCRIPTION", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel7__, "GLCLASSIFICATION_CODE_ATTR", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel7__, "GLCLASSIFICATION_DESCRIPTION", false);

                    dclLevel7__.Add(divisionCodeColumn);

                    QueryObject sqlLevel7__ = new QueryObject();
                    sqlLevel7__.AddFilter(owner, executionOptions, divisionCodeColumn, CompareOperator.Equals, partitionCodeFilter);
                    sqlLevel7__.AddFilter(owner, executionOptions, divisionColumn, CompareOperator.Equals, partitionCodeFilter);
                    if (glAccountSchemeFilter is not null) sqlLevel7__.AddFilter(owner, executionOptions, glAccountSchemeFilter);

                    sqlLevel7__.SelectFields = dclLevel7__;
                    var fetchResultLevel7__ = Fetch(owner, executionOptions, sqlExecutionStep, __efcLevel7__, sqlLevel7__, null, false, false);
                    ResultSet rsLevel7__ = fetchResultLevel7__.Result;

                    if (!ActionResultStatusExtensionMethods.IsSuccessState(fetchResultLevel7__.State))
                    {
                        throw new DraritixSystemException(owner, executionOptions,
                            "itgenerr143",
                            $"Could not fetch '{ sourceLevel7__ }'. Invalid result status '{ fetchResultLevel7__.State }'.");
                    }

                    if (rsLevel7__ is null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenerr171", "Could not fetch '" + sourceLevel7__ + "'. No results.");
                    }

                    foreach(ISparseArray rsLevel7__Data__iter in rsLevel7__.Data)
                    {
                        rsLevel7__Data__iter[2] = 8;
                    }

                    setClassificationForest.Data.AddRange(rsLevel7__.Data);
                    done = rsLevel7__.Data.Count > 0;
                }

                if (done)
                {
                    EntityFieldCollection __efcLevel8__ = new DynamicEntityFieldCollection("GLACCOUNTCLASSIFICATIONSLEVEL9");
                    var sourceLevel8__ = __efcLevel8__.GetFullQualifiedName(owner, executionOptions);
                    DatabaseColumnList dclLevel8__ = new DatabaseColumnList();

                    AddFieldCodeDesc(owner, executionOptions, dclLevel8__, "GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLACCOUNTSCHEME_CODE_ATTR", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel8__, "GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLACCOUNTSCHEME_DESCRIPTION", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel8__, PSEUDO_COLUMN_ROWNUM, false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel8__, "CODE_ATTR", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel8__, "DESCRIPTION", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel8__, "GLCLASSIFICATION_CODE_ATTR", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel8__, "GLCLASSIFICATION_DESCRIPTION", false);

                    dclLevel8__.Add(divisionCodeColumn);

                    QueryObject sqlLevel8__ = new QueryObject();
                    sqlLevel8__.AddFilter(owner, executionOptions, divisionCodeColumn, CompareOperator.Equals, partitionCodeFilter);
                    sqlLevel8__.AddFilter(owner, executionOptions, divisionColumn, CompareOperator.Equals, partitionCodeFilter);
                    if (glAccountSchemeFilter is not null) sqlLevel8__.AddFilter(owner, executionOptions, glAccountSchemeFilter);

                    sqlLevel8__.SelectFields = dclLevel8__;
                    var fetchResultLevel8__ = Fetch(owner, executionOptions, sqlExecutionStep, __efcLevel8__, sqlLevel8__, null, false, false);
                    ResultSet rsLevel8__ = fetchResultLevel8__.Result;

                    if (!ActionResultStatusExtensionMethods.IsSuccessState(fetchResultLevel8__.State))
                    {
                        // The message for a non-success state at this level names only the source,
                        // without the state value.
                        throw new DraritixSystemException(owner, executionOptions,
                            "itgenerr144",
                            $"Could not fetch '{ sourceLevel8__ }'. Invalid result status.");
                    }

                    if (rsLevel8__ is null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenerr172", "Could not fetch '" + sourceLevel8__ + "'. No results.");
                    }

                    foreach(ISparseArray rsLevel8__Data__iter in rsLevel8__.Data)
                    {
                        // Rows of the LEVEL8 table get depth 9. This is one more than the table's
                        // suffix, unlike the levels above, where depth equals the suffix.
                        rsLevel8__Data__iter[2] = 9;
                    }

                    setClassificationForest.Data.AddRange(rsLevel8__.Data);
                    done = rsLevel8__.Data.Count > 0;
                }

                if (done)
                {
                    // The LEVEL10 table is the deepest one queried, with nine prefixes.
                    // Classifications below it are never fetched.
                    EntityFieldCollection __efcLevel9__ = new DynamicEntityFieldCollection("GLACCOUNTCLASSIFICATIONSLEVEL10");
                    var sourceLevel9__ = __efcLevel9__.GetFullQualifiedName(owner, executionOptions);
                    DatabaseColumnList dclLevel9__ = new DatabaseColumnList();

                    AddFieldCodeDesc(owner, executionOptions, dclLevel9__, "GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLACCOUNTSCHEME_CODE_ATTR", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel9__, "GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLACCOUNTSCHEME_DESCRIPTION", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel9__, PSEUDO_COLUMN_ROWNUM, false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel9__, "CODE_ATTR", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel9__, "DESCRIPTION", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel9__, "GLCLASSIFICATION_CODE_ATTR", false);
                    AddFieldCodeDesc(owner, executionOptions, dclLevel9__, "GLCLASSIFICATION_DESCRIPTION", false);

                    dclLevel9__.Add(divisionCodeColumn);

                    QueryObject sqlLevel9__ = new QueryObject();
                    sqlLevel9__.AddFilter(owner, executionOptions, divisionCodeColumn, CompareOperator.Equals, partitionCodeFilter);
                    sqlLevel9__.AddFilter(owner, executionOptions, divisionColumn, CompareOperator.Equals, partitionCodeFilter);
                    if (glAccountSchemeFilter is not null) sqlLevel9__.AddFilter(owner, executionOptions, glAccountSchemeFilter);

                    sqlLevel9__.SelectFields = dclLevel9__;
                    var fetchResultLevel9__ = Fetch(owner, executionOptions, sqlExecutionStep, __efcLevel9__, sqlLevel9__, null, false, false);
                    ResultSet rsLevel9__ = fetchResultLevel9__.Result;

                    if (!ActionResultStatusExtensionMethods.IsSuccessState(fetchResultLevel9__.State))
                    {
                        throw new DraritixSystemException(owner, executionOptions,
                            "itgenerr145",
                            $"Could not fetch '{ sourceLevel9__ }'. Invalid result status.");
                    }

                    if (rsLevel9__ is null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenerr173", "Could not fetch '" + sourceLevel9__ + "'. No results.");
                    }

                    foreach(ISparseArray rsLevel9__Data__iter in rsLevel9__.Data)
                    {
                        // Rows of the LEVEL10 table get depth 10, the largest depth the forest can
                        // hold.
                        rsLevel9__Data__iter[2] = 10;
                    }

                    setClassificationForest.Data.AddRange(rsLevel9__.Data);
                    // done is set here, but no block follows that reads it, so the descent ends
                    // after this level whatever it returned.
                    done = rsLevel9__.Data.Count > 0;
                }

                // Output rows for the hierarchy table. Capacity is the forest size, because the
                // walk below emits at most one output row per row it visits.
                var dadfdFinal = new List<ISparseArray>(setClassificationForest.Data.Count);
                // The division code and the row number pseudo column are placed by their positions
                // in the requested table's full field list, not at fixed offsets.
                int ixDivisionCodeResult = allAvailableFields.FieldsByName["DIVISION_CODE"].Position;
                int ixPseudoRowNumber = allAvailableFields.FieldsByName[PSEUDO_COLUMN_ROWNUM].Position;

                // Fixed forest positions: column 7 holds the division code and column 0 holds the
                // scheme code. They match the field order set up for setClassificationForest.
                const int PARTItionCol = 7;
                const int SCHEmeColPartition = 0;

                // One counter runs across all divisions and schemes, so output row numbers are 1,
                // 2, 3 and so on with no restart per scheme.
                long pseudoRowNumberValue = 1;

                // The distinct division codes of the forest, converted to strings. Rows whose
                // division code converts to null are left out of the grouping, and their
                // classifications never reach the output.
                var partitionCodes = setClassificationForest.Data.Select(ba => DataBasicUtility.ConvertToString(owner, executionOptions, ba[PARTItionCol])).Distinct().WhereNotNull();

                // Both posParentCodeAttr and posSchemeCodeAttr are looked up by PARENT_CODE_ATTR,
                // so both resolve to forest column 5. posSchemeCodeAttr is used only to find rows
                // with an empty parent code.
                int posParentCodeAttr = setClassificationForest.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "PARENT_CODE_ATTR");
                int posCodeAttr = setClassificationForest.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "CODE_ATTR");
                int posSchemeCodeAttr = setClassificationForest.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "PARENT_CODE_ATTR");

                // For each division, the distinct non-null scheme codes in column 0 are walked.
                // Each division-and-scheme pair is processed on its own.
                foreach (string partitionCode in partitionCodes)
                    foreach (string schemeCode in setClassificationForest.Data.Where(ba => DataBasicUtility.ConvertToString(owner, executionOptions, ba[PARTItionCol]) == partitionCode).Select(ba => ba[SCHEmeColPartition] as string).Distinct().WhereNotNull())
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Add classification hierarchy for scheme '{schemeCode}', partition '{partitionCode}'.", "itgenexl271", LoggingLevel.Debug, partitionCode: partitionCode);

                        // Levels.
                        var allClassificationsOfScheme = setClassificationForest.Data.Where(ba => DataBasicUtility.ConvertToString(owner, executionOptions, ba[PARTItionCol]) == partitionCode && DataBasicUtility.ConvertToString(owner, executionOptions, ba[SCHEmeColPartition]) == schemeCode).ToList();

                        // Finds a row's children by comparing each candidate's parent code (column
                        // 5) with the parent row's code (column 3), using DataUtility.AreEqual.
                        // The search covers only the current division and scheme.
                        Func<ISparseArray, IEnumerable<ISparseArray>> getChildren = (ISparseArray parentRow) =>
                            allClassificationsOfScheme.Where(
                                bb =>
                                    DataUtility.AreEqual(
                                        owner, executionOptions,
                                        DataBasicUtility.ConvertToString(owner, executionOptions, bb[posParentCodeAttr]),
                                        DataBasicUtility.ConvertToString(owner, executionOptions, parentRow[posCodeAttr])));

                        // The walk starts from rows whose column 5 converts to null or empty,
                        // which are the level 1 rows whose parent was blanked after the root
                        // fetch. Traverse then follows getChildren from these starting rows, and
                        // the order it returns becomes the output order. A classification whose
                        // parent code matches no row in the scheme is never reached.
                        var hierarchyForScheme = allClassificationsOfScheme.Where(ba => string.IsNullOrEmpty(DataBasicUtility.ConvertToString(owner, executionOptions, ba[posSchemeCodeAttr]))).ToList().Traverse(getChildren).ToList();

                        foreach (var row in hierarchyForScheme)
                        {
                            // Each visited forest row becomes a new pooled sparse array of initial
                            // size 15, sized to the requested table's field count.
                            var sa = SparseArray.CreateWithPooling(owner, executionOptions, 15, allAvailableFields.Fields.Count, sparseArrayPool);
                            // Pseudo columns are filled first. The positional copies below then
                            // overwrite whatever they share with them.
                            FillInPseudoColumnsDuringProcess(owner, executionOptions, sqlExecutionStep, sa, xmlObjectDefinition, allAvailableFields, additionalResultInformation);

                            int ix = 0;

                            // The first seven forest columns are copied unchanged: scheme code,
                            // scheme description, depth, code, description, parent code and parent
                            // description.
                            sa[ix++] = row[0];
                            sa[ix++] = row[1];
                            sa[ix++] = row[2];
                            sa[ix++] = row[3];
                            sa[ix++] = row[4];
                            sa[ix++] = row[5];
                            sa[ix++] = row[6];
                            // The division code and row number go to their positions in the
                            // requested table. For example, the third row emitted overall gets row
                            // number 3 here.
                            sa[ixDivisionCodeResult] = row[PARTItionCol];
                            sa[ixPseudoRowNumber] = pseudoRowNumberValue++;

                            dadfdFinal.Add(sa);
                        }
                    }

                // All hierarchy rows are added in one call after every division and scheme is
                // done.
                dataList.AddRangeLocked(owner, executionOptions, dadfdFinal);

                return true;
            }

            // The relations table pairs each classification with itself and with the rows below
            // it. It is built by reading the hierarchy table back by name through Fetch.
            if (string.Equals(requestedTable, TableNameGlAccountClassificationRelations, StringComparison.OrdinalIgnoreCase))
            {
	            EntityFieldCollection efcHierarchy = new DynamicEntityFieldCollection(TableNameGlAccountClassificationHierarchy);
	            var sourceHierarchy = efcHierarchy.GetFullQualifiedName(owner, executionOptions);
	            DatabaseColumnList dclHierarchy = new DatabaseColumnList();

	            // Only the division code column is filtered here, and the scheme filter is added
	            // when one was picked at the top.
	            QueryObject sqlHierarchy = new QueryObject();
	            sqlHierarchy.AddFilter(owner, executionOptions, divisionCodeColumn, CompareOperator.Equals, partitionCodeFilter);
	            if (glAccountSchemeFilter is not null) sqlHierarchy.AddFilter(owner, executionOptions, glAccountSchemeFilter);

	            // Rows are sorted by CLASSIFICATION_DEPTH ascending, so within each scheme the
	            // shallower classifications are listed, and so processed as parents, first.
	            sqlHierarchy.AddSort(owner,
	                                 executionOptions,
	                                 new DatabaseColumn(owner, executionOptions, "CLASSIFICATION_DEPTH", "int16", "number", false),
	                                 SortDirection.Ascending);

	            // The select list stays empty, and column positions are resolved by name from the
	            // returned fields.
	            sqlHierarchy.SelectFields = dclHierarchy;
	            var fetchResultHierarchy = Fetch(owner, executionOptions, sqlExecutionStep, efcHierarchy, sqlHierarchy, null, false, false);
	            ResultSet rsHierarchy = fetchResultHierarchy.Result;
	            // RecordsAffected from the fetch is used only for the trace message below.
	            var rowsHierarchy = fetchResultHierarchy.RecordsAffected;

	            if (!ActionResultStatusExtensionMethods.IsSuccessState(fetchResultHierarchy.State))
	            {
		            throw new DraritixSystemException(owner, executionOptions,
		                                               "itgenerr110",
		                                               $"Could not fetch '{ sourceHierarchy }'. Invalid result status '{ fetchResultHierarchy.State }'.");
	            }

	            if (rsHierarchy?.Data == null)
	            {
		            throw new DraritixSystemException(owner, executionOptions, "itgenerr180", "Could not fetch '" + sourceHierarchy + "'. No results.");
	            }

	            DraritixTrace.WriteLine(owner, executionOptions, $"There are {rowsHierarchy:N0} GL account classification relations.", "itgenexl272", LoggingLevel.Debug, rowCount: rowsHierarchy);

	            var resultData = new List<ISparseArray>(rsHierarchy.Data.Count);

	            int ixDivisionCode = allAvailableFields.FieldsByName["DIVISION_CODE"].Position;
	            int ixPseudoRowNumber = allAvailableFields.FieldsByName[PSEUDO_COLUMN_ROWNUM].Position;
	            // All positions here come from the fetched result's own fields, not from the
	            // requested table, since the hierarchy columns keep their source names.
	            int ixParentCode = rsHierarchy.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "PARENT_CODE_ATTR");
	            int ixCode = rsHierarchy.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "CODE_ATTR");
	            int ixSchemeCode = rsHierarchy.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "GLACCOUNTSCHEME_CODE_ATTR");
	            int ixDepth = rsHierarchy.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "CLASSIFICATION_DEPTH");

	            long pseudoRowNumberValue = 1;

	            if (rsHierarchy.Data == null)
	            {
		            throw new DraritixSystemException(owner, executionOptions, "itgenerr174", "Could not fetch '" + sourceHierarchy + "'. No results.");
	            }

	            // Each distinct non-null scheme code is handled on its own. Rows of the same
	            // scheme from different divisions are grouped together in rows here.
	            foreach (string schemeCode in rsHierarchy.Data.Select(ba => DataBasicUtility.ConvertToString(owner, executionOptions, ba[ixSchemeCode])).Distinct().WhereNotNull())
	            {
		            // All hierarchy rows of the scheme, in depth order. This list is also the
		            // search space for the descendant walk below.
		            var rows = rsHierarchy.Data.Where(ba => DataBasicUtility.ConvertToString(owner, executionOptions, ba[ixSchemeCode]) == schemeCode).ToList();

		            DraritixTrace.WriteLine(owner, executionOptions, $"Add classification relations for scheme '{schemeCode}'. There are {rows.Count:N0} classifications in this scheme.", "itgenexl273", LoggingLevel.Debug, rowCount: rows.Count);

		            foreach (ISparseArray rowParent in rows)
		            {
			            // codeParent is read but the rows below take the code straight from
			            // rowParent.
			            string codeParent = DataBasicUtility.ConvertToString(owner, executionOptions, rowParent[ixCode]);
			            // One self row of initial size 14 is created for every classification,
			            // before its descendants are emitted.
			            var sa = SparseArray.CreateWithPooling(owner, executionOptions, 14, allAvailableFields.Fields.Count, sparseArrayPool);
			            FillInPseudoColumnsDuringProcess(owner, executionOptions, sqlExecutionStep, sa, xmlObjectDefinition, allAvailableFields, additionalResultInformation);

			            // Both depths are read from rowParent, so the self row always has a depth
			            // delta of 0 and isDirect false. For example, a classification at depth 3
			            // yields parent depth 3, child depth 3, delta 0.
			            int depthParent = DataUtility.ConvertToInt32(owner, executionOptions, rowParent[ixDepth]) ?? 0;
			            int depthChild = DataUtility.ConvertToInt32(owner, executionOptions, rowParent[ixDepth]) ?? 0;
			            int deltaDepth = depthChild - depthParent;
			            bool isDirect = deltaDepth == 1;

			            int ixSa = 0;

			            // Output layout: scheme code, parent code, parent depth, child code, child
			            // depth, depth delta, and whether the delta is exactly 1.
			            sa[ixSa++] = schemeCode;

			            sa[ixSa++] = rowParent[ixCode];
			            sa[ixSa++] = depthParent;

			            sa[ixSa++] = rowParent[ixCode];
			            sa[ixSa++] = depthChild;

			            sa[ixSa++] = deltaDepth;
			            sa[ixSa++] = isDirect;

			            sa[ixPseudoRowNumber] = pseudoRowNumberValue++;

			            resultData.Add(sa);

			            // Asks the hierarchy result set for the rows reachable from this
			            // classification's code through CODE_ATTR and PARENT_CODE_ATTR, searching
			            // only within this scheme's rows. Each returned row becomes one relation
			            // row.
			            var rowChildren = rsHierarchy.TraverseByParentChildRelationship(owner, executionOptions, "CODE_ATTR", "PARENT_CODE_ATTR", "PARENT_CODE_ATTR", rowParent[ixCode], rows);

			            // The parent's depth is taken again from rowParent and stays fixed for
			            // every row returned for this parent.
			            depthParent = DataUtility.ConvertToInt32(owner, executionOptions, rowParent[ixDepth]) ?? 0;
			            foreach (ISparseArray row in rowChildren)
			            {
				            sa = SparseArray.CreateWithPooling(owner, executionOptions, 14, allAvailableFields.Fields.Count, sparseArrayPool);
				            FillInPseudoColumnsDuringProcess(owner, executionOptions, sqlExecutionStep, sa, xmlObjectDefinition, allAvailableFields, additionalResultInformation);

			            	// Depths come from the hierarchy's CLASSIFICATION_DEPTH column. For a
			            	// parent at depth 2, a row at depth 3 gives delta 1 and isDirect true,
			            	// while a row at depth 4 gives delta 2 and isDirect false.
			            	depthChild = DataUtility.ConvertToInt32(owner, executionOptions, row[ixDepth]) ?? 0;
			            	deltaDepth = depthChild - depthParent;
			            	isDirect = deltaDepth == 1;

			            	ixSa = 0;

			            	sa[ixSa++] = schemeCode;

			            	sa[ixSa++] = rowParent[ixCode];
			            	sa[ixSa++] = depthParent;

			            	sa[ixSa++] = row[ixCode];
			            	sa[ixSa++] = depthChild;

			            	sa[ixSa++] = deltaDepth;
			            	sa[ixSa++] = isDirect;

			            	// The pseudo row number keeps counting across self rows, descendant
			            	// rows and schemes.
			            	sa[ixPseudoRowNumber] = pseudoRowNumberValue++;

			            	resultData.Add(sa);
			            }
		            }
	            }

	            // The relations are added in one call after every scheme is processed.
	            dataList.AddRangeLocked(owner, executionOptions, resultData);

	            return true;
            }

            // Joins each time transaction to the employment organization row that covers its date
            // for the same employee. Every transaction is kept even when nothing matches.
            if (string.Equals(requestedTable, TableNameTimeTransactionsWithEmployment, StringComparison.OrdinalIgnoreCase))
            {
                QueryObject sqlTimeTransactions = new QueryObject();
                EntityFieldCollection efcTimeTransactions = new DynamicEntityFieldCollection("TIMETRANSACTIONS");
                var sourceTimeTransactions = efcTimeTransactions.GetFullQualifiedName(owner, executionOptions);
                DatabaseColumnList dclTimeTransactions = new DatabaseColumnList();

                // The transaction select list follows timeTransactionColumnNames, with the
                // division code column added last. The copy loop below reads the first N positions
                // in that same order.
                foreach (string columnName in timeTransactionColumnNames)
                {
                    AddFieldCodeDesc(owner, executionOptions, dclTimeTransactions, columnName, null);
                }

                dclTimeTransactions.Add(divisionCodeColumn);

                // Both division columns are filtered on partitionCodeFilter, as in the hierarchy
                // levels.
                sqlTimeTransactions.AddFilter(owner, executionOptions, divisionCodeColumn, CompareOperator.Equals, partitionCodeFilter);
                sqlTimeTransactions.AddFilter(owner, executionOptions, divisionColumn, CompareOperator.Equals, partitionCodeFilter);

                sqlTimeTransactions.SelectFields = dclTimeTransactions;
                var fetchResultTimeTransactions = Fetch(owner, executionOptions, sqlExecutionStep, efcTimeTransactions, sqlTimeTransactions, null, false, false);
                ResultSet rsTimeTransactions = fetchResultTimeTransactions.Result;

                if (!ActionResultStatusExtensionMethods.IsSuccessState(fetchResultTimeTransactions.State))
                {
                    throw new DraritixSystemException(owner, executionOptions,
                        "itgenerr111",
                        $"Could not fetch '{ sourceTimeTransactions }'. Invalid result status '{ fetchResultTimeTransactions.State }'.");
                }

                // A null result set or null data counts as no results. Empty data produces no rows
                // without an error.
                if (rsTimeTransactions?.Data == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenerr176", "Could not fetch '" + sourceTimeTransactions + "'. No results.");
                }

                QueryObject sqlEmploymentOrganizations = new QueryObject();
                EntityFieldCollection efcEmploymentOrganizations = new DynamicEntityFieldCollection("EMPLOYMENTORGANIZATIONS");
                var sourceEmploymentOrganizations = efcEmploymentOrganizations.GetFullQualifiedName(owner, executionOptions);
                DatabaseColumnList dclEmploymentOrganizations = new DatabaseColumnList();

                // The employment columns to copy come first, so the copy loop below can read
                // positions 0 to N-1 of each employment row.
                foreach (string columnName in timeTransactionEmploymentOrganizationColumnNames)
                {
                    AddFieldCodeDesc(owner, executionOptions, dclEmploymentOrganizations, columnName, null);
                }

                // Employee id, start date, end date and division code are added after the copied
                // columns so they can be found by name. Only the end date is passed true as the
                // last argument.
                AddFieldCodeDesc(owner, executionOptions, dclEmploymentOrganizations, "EMPLOYMENTORGANIZATIONS_EMPLOYMENT_EMPLOYEE_EMPLOYEEHID_ATTR", false);
                AddFieldCodeDesc(owner, executionOptions, dclEmploymentOrganizations, "STARTDATE", false);
                AddFieldCodeDesc(owner, executionOptions, dclEmploymentOrganizations, "ENDDATE", true);
                AddFieldCodeDesc(owner, executionOptions, dclEmploymentOrganizations, "DIVISION_CODE", false);

                sqlEmploymentOrganizations.AddFilter(owner, executionOptions, divisionCodeColumn, CompareOperator.Equals, partitionCodeFilter);
                sqlEmploymentOrganizations.AddFilter(owner, executionOptions, divisionColumn, CompareOperator.Equals, partitionCodeFilter);

                sqlEmploymentOrganizations.SelectFields = dclEmploymentOrganizations;
                var fetchResultEmploymentOrganizations = Fetch(owner, executionOptions, sqlExecutionStep, efcEmploymentOrganizations, sqlEmploymentOrganizations, null, false, false);
                ResultSet rsEmploymentOrganizations = fetchResultEmploymentOrganizations.Result;

                if (!ActionResultStatusExtensionMethods.IsSuccessState(fetchResultEmploymentOrganizations.State))
                {
                    throw new DraritixSystemException(owner, executionOptions,
                        "itgenerr112",
                        $"Could not fetch '{ sourceEmploymentOrganizations }'. Invalid result status '{ fetchResultEmploymentOrganizations.State }'.");
                }

                if (rsEmploymentOrganizations?.Data == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenerr177", "Could not fetch '" + sourceEmploymentOrganizations + "'. No results.");
                }

                var resultData = new List<ISparseArray>();

                int ixDivisionCode = allAvailableFields.FieldsByName["DIVISION_CODE"].Position;
                int ixPseudoRowNumber = allAvailableFields.FieldsByName[PSEUDO_COLUMN_ROWNUM].Position;

                long pseudoRowNumberValue = 1;

                // The initial size for each output row is the two column counts plus 6. For
                // example, 10 transaction columns and 4 employment columns give 24.
                int rowSize = timeTransactionColumnNames.Length + timeTransactionEmploymentOrganizationColumnNames.Length + 6;

                // Matching uses the transaction's DATE and employee id against each employment's
                // employee id, start date and end date, all found by name.
                int ixDate = rsTimeTransactions.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "DATE");
                int ixEmployeeHid = rsTimeTransactions.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "EMPLOYEE_EMPLOYEEHID_ATTR");
                int ixEmploymentDivisionCode = rsEmploymentOrganizations.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "DIVISION_CODE");
                int ixEmploymentEmployeeHid = rsEmploymentOrganizations.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "EMPLOYMENTORGANIZATIONS_EMPLOYMENT_EMPLOYEE_EMPLOYEEHID_ATTR");
                int ixStartDate = rsEmploymentOrganizations.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "STARTDATE");
                int ixEndDate = rsEmploymentOrganizations.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "ENDDATE");

                // Each transaction produces exactly one output row, whether or not an employment
                // matches.
                foreach (ISparseArray rowTimeTransaction in rsTimeTransactions.Data)
                {
                    var sa = SparseArray.CreateWithPooling(owner, executionOptions, rowSize, allAvailableFields.Fields.Count, sparseArrayPool);
                    FillInPseudoColumnsDuringProcess(owner, executionOptions, sqlExecutionStep, sa, xmlObjectDefinition, allAvailableFields, additionalResultInformation);

                    int ixSa = 0;

                    // The transaction columns are copied into positions 0 onward, and ixSa is left
                    // just past them, where any matched employment columns start.
                    for (int ixColumn = 0; ixColumn < timeTransactionColumnNames.Length; ixColumn++)
                    {
                        sa[ixSa] = rowTimeTransaction[ixColumn];
                        ixSa++;
                    }

                    // The row number is set before the employment columns are appended, one number
                    // per transaction.
                    sa[ixPseudoRowNumber] = pseudoRowNumberValue++;

                    // Both values are converted to nullable types, so a missing date or id carries
                    // through as null.
                    DateTime? transactionDate = DataUtility.ConvertToDateTime(owner, executionOptions, rowTimeTransaction[ixDate]);
                    int? employeeHid = DataUtility.ConvertToInt32(owner, executionOptions, rowTimeTransaction[ixEmployeeHid]);

                    // Employment rows are scanned in the order fetched, for every transaction. Id
                    // equality on nullable ints is lifted, so two null ids also count as a match.
                    foreach (ISparseArray rowEmployment in rsEmploymentOrganizations.Data)
                    {
                        if (DataUtility.ConvertToInt32(owner, executionOptions, rowEmployment[ixEmploymentEmployeeHid]) == employeeHid)
                        {
                            DateTime? startDate = DataUtility.ConvertToDateTime(owner, executionOptions, rowEmployment[ixStartDate]);

                            // A lifted comparison with a null on either side is false. So a
                            // transaction without a date, or an employment without a start date,
                            // never matches here.
                            if (transactionDate >= startDate)
                            {
                                DateTime? endDate = DataUtility.ConvertToDateTime(owner, executionOptions, rowEmployment[ixEndDate]);

                                // An employment with no end date counts as open-ended and covers
                                // every later transaction date. One with an end date covers dates
                                // up to and including it.
                                if (transactionDate <= endDate || !endDate.HasValue)
                                {
                                    // The matched employment's leading columns are appended after
                                    // the transaction columns in the same order as its select
                                    // list.
                                    for (int ixColumn = 0; ixColumn < timeTransactionEmploymentOrganizationColumnNames.Length; ixColumn++)
                                    {
                                        sa[ixSa] = rowEmployment[ixColumn];
                                        ixSa++;
                                    }

                                    // Only the first covering employment is used. Without the
                                    // break, a second overlapping employment would append its
                                    // columns again after the first.
                                    break;
                                }
                            }
                        }
                    }

                    // If no employment matched, positions after the transaction columns stay as
                    // FillInPseudoColumnsDuringProcess left them.
                    resultData.Add(sa);
                }

                dataList.AddRangeLocked(owner, executionOptions, resultData);

                return true;
            }

            // Same join as for time transactions, but for project planning lines, matched by each
            // line's STARTDATE. The source tables are named with the schema-qualified
            // EXACTONLINEXML.. prefix.
            if (string.Equals(requestedTable, TableNameProjectPlanningLinesWithEmployment, StringComparison.OrdinalIgnoreCase))
            {
                QueryObject sqlPlanningLines = new QueryObject();
                EntityFieldCollection efcPlanningLines = new DynamicEntityFieldCollection("EXACTONLINEXML..PROJECTPLANNINGLINES");
                var sourcePlanningLines = efcPlanningLines.GetFullQualifiedName(owner, executionOptions);
                DatabaseColumnList dclPlanningLines = new DatabaseColumnList();

                // The planning line select list follows projectPlanningLineColumnNames, and the
                // division code column is added after it.
                foreach (string columnName in projectPlanningLineColumnNames)
                {
                    AddFieldCodeDesc(owner, executionOptions, dclPlanningLines, columnName, null);
                }

                dclPlanningLines.Add(divisionCodeColumn);

                sqlPlanningLines.AddFilter(owner, executionOptions, divisionCodeColumn, CompareOperator.Equals, partitionCodeFilter);
                sqlPlanningLines.AddFilter(owner, executionOptions, divisionColumn, CompareOperator.Equals, partitionCodeFilter);

                sqlPlanningLines.SelectFields = dclPlanningLines;
                var fetchResultPlanningLines = Fetch(owner, executionOptions, sqlExecutionStep, efcPlanningLines, sqlPlanningLines, null, false, false);
                ResultSet rsPlanningLines = fetchResultPlanningLines.Result;

                if (!ActionResultStatusExtensionMethods.IsSuccessState(fetchResultPlanningLines.State))
                {
                    throw new DraritixSystemException(owner, executionOptions,
                        "itgenerr113",
                        $"Could not fetch '{ sourcePlanningLines }'. Invalid result status '{ fetchResultPlanningLines.State }'.");
                }

                if (rsPlanningLines?.Data == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenerr178", "Could not fetch '" + sourcePlanningLines + "'. No results.");
                }

                QueryObject sqlEmploymentOrganizations = new QueryObject();
                EntityFieldCollection efcEmploymentOrganizations = new DynamicEntityFieldCollection("EXACTONLINEXML..EMPLOYMENTORGANIZATIONS");
                var sourceEmploymentOrganizations = efcEmploymentOrganizations.GetFullQualifiedName(owner, executionOptions);
                DatabaseColumnList dclEmploymentOrganizations = new DatabaseColumnList();

                // The employment columns to copy come first. Unlike the time transaction branch,
                // no DIVISION_CODE column is added after the lookup columns.
                foreach (string columnName in projectPlanningEmploymentOrganizationColumnNames)
                {
                    AddFieldCodeDesc(owner, executionOptions, dclEmploymentOrganizations, columnName, null);
                }

                AddFieldCodeDesc(owner, executionOptions, dclEmploymentOrganizations, "EMPLOYMENTORGANIZATIONS_EMPLOYMENT_EMPLOYEE_EMPLOYEEHID_ATTR", false);
                AddFieldCodeDesc(owner, executionOptions, dclEmploymentOrganizations, "STARTDATE", false);
                AddFieldCodeDesc(owner, executionOptions, dclEmploymentOrganizations, "ENDDATE", true);

                sqlEmploymentOrganizations.AddFilter(owner, executionOptions, divisionCodeColumn, CompareOperator.Equals, partitionCodeFilter);
                sqlEmploymentOrganizations.AddFilter(owner, executionOptions, divisionColumn, CompareOperator.Equals, partitionCodeFilter);

                sqlEmploymentOrganizations.SelectFields = dclEmploymentOrganizations;
                var fetchResultEmploymentOrganizations = Fetch(owner, executionOptions, sqlExecutionStep, efcEmploymentOrganizations, sqlEmploymentOrganizations, null, false, false);
                ResultSet rsEmploymentOrganizations = fetchResultEmploymentOrganizations.Result;

                if (!ActionResultStatusExtensionMethods.IsSuccessState(fetchResultEmploymentOrganizations.State))
                {
                    throw new DraritixSystemException(owner, executionOptions,
                        "itgenerr114",
                        $"Could not fetch '{ sourceEmploymentOrganizations }'. Invalid result status '{ fetchResultEmploymentOrganizations.State }'.");
                }

                if (rsEmploymentOrganizations?.Data == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenerr179", "Could not fetch '" + sourceEmploymentOrganizations + "'. No results.");
                }

                var resultData = new List<ISparseArray>();

                int ixDivisionCode = allAvailableFields.FieldsByName["DIVISION_CODE"].Position;
                int ixPseudoRowNumber = allAvailableFields.FieldsByName[PSEUDO_COLUMN_ROWNUM].Position;

                long pseudoRowNumberValue = 1;

                // The planning line's STARTDATE is the date tested against each employment's start
                // and end dates.
                int ixPlanningStartDate = rsPlanningLines.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "STARTDATE");
                int ixEmployeeHid = rsPlanningLines.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "EMPLOYEE_EMPLOYEEHID_ATTR");
                int ixEmploymentDivisionCode = rsEmploymentOrganizations.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "DIVISION_CODE");
                int ixEmploymentHid = rsEmploymentOrganizations.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "EMPLOYMENTORGANIZATIONS_EMPLOYMENT_EMPLOYEE_EMPLOYEEHID_ATTR");
                int ixStartDate = rsEmploymentOrganizations.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "STARTDATE");
                int ixEndDate = rsEmploymentOrganizations.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "ENDDATE");

                foreach (ISparseArray rowPlanningLine in rsPlanningLines.Data)
                {
                    // The initial size of each output row is the full field count of the requested
                    // table, not a sum of column counts.
                    var sa = SparseArray.CreateWithPooling(owner, executionOptions, allAvailableFields.Fields.Count, allAvailableFields.Fields.Count, sparseArrayPool);
                    FillInPseudoColumnsDuringProcess(owner, executionOptions, sqlExecutionStep, sa, xmlObjectDefinition, allAvailableFields, additionalResultInformation);

                    int ixSa = 0;

                    for (int ixColumn = 0; ixColumn < projectPlanningLineColumnNames.Length; ixColumn++)
                    {
                        sa[ixSa] = rowPlanningLine[ixColumn];
                        ixSa++;
                    }

                    sa[ixPseudoRowNumber] = pseudoRowNumberValue++;

                    // A planning line without a start date never matches an employment, because
                    // the lifted comparison with null is false.
                    DateTime? planningDate = DataUtility.ConvertToDateTime(owner, executionOptions, rowPlanningLine[ixPlanningStartDate]);
                    int? employeeHid = DataUtility.ConvertToInt32(owner, executionOptions, rowPlanningLine[ixEmployeeHid]);

                    foreach (ISparseArray rowEmployment in rsEmploymentOrganizations.Data)
                    {
                        // Same id test as for time transactions: nullable equality, where two
                        // nulls also match.
                        if (employeeHid == DataUtility.ConvertToInt32(owner, executionOptions, rowEmployment[ixEmploymentHid]))
                        {
                            DateTime? startDate = DataUtility.ConvertToDateTime(owner, executionOptions, rowEmployment[ixStartDate]);

                            if (planningDate >= startDate)
                            {
                                DateTime? endDate = DataUtility.ConvertToDateTime(owner, executionOptions, rowEmployment[ixEndDate]);

                                // An open-ended employment (no end date) covers any planning start
                                // date on or after its start.
                                if (planningDate <= endDate || !endDate.HasValue)
                                {
                                    for (int ixColumn = 0; ixColumn < projectPlanningEmploymentOrganizationColumnNames.Length; ixColumn++)
                                    {
                                        sa[ixSa] = rowEmployment[ixColumn];
                                        ixSa++;
                                    }

                                    // The first covering employment wins, and its columns are
                                    // appended once.
                                    break;
                                }
                            }
                        }
                    }

                    resultData.Add(sa);
                }

                dataList.AddRangeLocked(owner, executionOptions, resultData);

                return true;
            }

            // Lists each classification followed by the GL accounts mapped to it. The mappings and
            // the classifications are fetched by two helper methods running at the same time.
            if (string.Equals(requestedTable, TableNameGlAccountClassificationAccounts, StringComparison.OrdinalIgnoreCase))
            {
                // Both fetches start as long-running tasks on the default scheduler before either
                // result is read, so they overlap. Reading Result blocks until a task finishes,
                // and an exception inside it surfaces wrapped in an AggregateException.
                Task<ResultSet> taskAccountMappings = Task.Factory.StartNew(() => FetchGlAccountClassificationMappings(owner, executionOptions, sqlExecutionStep, partitionCodeFilter, glAccountSchemeFilter), CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
                Task<ResultSet> taskClassifications = Task.Factory.StartNew(() => FetchGlAccountClassifications(owner, executionOptions, sqlExecutionStep, partitionCodeFilter, glAccountSchemeFilter), CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);

                // Mappings are indexed by scheme code and then by classification code, each
                // holding a list of (code, description, balance type). The dictionaries use the
                // default string comparer, so keys differing only in case stay separate.
                var accountsBySchemeAndClassification = new Dictionary<string, Dictionary<string, List<(string glAccountCode, string glAccountDescription, string balanceType)>>>();

                // Mapping rows are read by fixed position: scheme code, classification code,
                // account code, account description and balance type, in columns 0 to 4.
                foreach (ISparseArray rowMapping in taskAccountMappings.Result.Data)
                {
                    string schemeCode = DataBasicUtility.ConvertToString(owner, executionOptions, rowMapping[0]);
                    string classificationCode = DataBasicUtility.ConvertToString(owner, executionOptions, rowMapping[1]);
                    string glAccountCode = DataBasicUtility.ConvertToString(owner, executionOptions, rowMapping[2]);
                    string glAccountDescription = DataBasicUtility.ConvertToString(owner, executionOptions, rowMapping[3]);
                    string balanceType = DataBasicUtility.ConvertToString(owner, executionOptions, rowMapping[4]);

                    // All five mapping values must be non-empty. The first missing one aborts the
                    // whole table with its own error code, and no rows are added to dataList.
                    if (string.IsNullOrEmpty(schemeCode))
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenexl206", "Missing scheme code.");
                    }

                    if (string.IsNullOrEmpty(classificationCode))
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenexl207", "Missing classification code.");
                    }

                    if (string.IsNullOrEmpty(glAccountCode))
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenexl208", "Missing GL account code.");
                    }

                    if (string.IsNullOrEmpty(glAccountDescription))
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenexl209", "Missing GL account description.");
                    }

                    if (string.IsNullOrEmpty(balanceType))
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenexl210", "Missing GL account balance type.");
                    }

                    // The scheme entry is created on first sight with capacity 1. Later mappings
                    // for the same scheme reuse it.
                    if (!accountsBySchemeAndClassification.TryGetValue(schemeCode, out var accountsByClassification))
                    {
                        accountsByClassification = new Dictionary<string, List<(string glAccountCode, string glAccountDescription, string balanceType)>>(1);
                        accountsBySchemeAndClassification[schemeCode] = accountsByClassification;
                    }

                    if (!accountsByClassification.TryGetValue(classificationCode, out var accounts))
                    {
                        accounts = new List<(string glAccountCode, string glAccountDescription, string balanceType)>(1);
                        accountsByClassification[classificationCode] = accounts;
                    }

                    // Duplicate mappings are kept, so an account mapped twice to one
                    // classification is listed twice.
                    accounts.Add((glAccountCode, glAccountDescription, balanceType));
                }

                var resultData = new List<ISparseArray>();

                int ixDivisionCode = allAvailableFields.FieldsByName["DIVISION_CODE"].Position;
                int ixPseudoRowNumber = allAvailableFields.FieldsByName[PSEUDO_COLUMN_ROWNUM].Position;

                long pseudoRowNumberValue = 1;

                // Output follows the order of the classification rows. Mappings whose scheme and
                // classification pair never appears there are not emitted.
                foreach (ISparseArray rowClassification in taskClassifications.Result.Data)
                {
                    string schemeCode = DataBasicUtility.ConvertToString(owner, executionOptions, rowClassification[0]);
                    string classificationCode = DataBasicUtility.ConvertToString(owner, executionOptions, rowClassification[1]);
                    string classificationDescription = DataBasicUtility.ConvertToString(owner, executionOptions, rowClassification[2]);
                    // Columns 3 and 4 are converted to nullable ints, and a value that does not
                    // convert becomes null.
                    int? valueColumn3 = DataUtility.ConvertToInt32(owner, executionOptions, rowClassification[3]);
                    int? valueColumn4 = DataUtility.ConvertToInt32(owner, executionOptions, rowClassification[4]);

                    // Scheme code, classification code and description must be present. The two
                    // numeric columns may be null.
                    if (string.IsNullOrEmpty(schemeCode))
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenexl212", "Missing scheme code.");
                    }

                    if (string.IsNullOrEmpty(classificationCode))
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenexl213", "Missing classification code.");
                    }

                    if (string.IsNullOrEmpty(classificationDescription))
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenexl214", "Missing classification description.");
                    }

                    // The classification row has initial size 11. Columns 3 and 4 are written in
                    // swapped order: source column 4 goes to output position 3, and source column
                    // 3 to position 4.
                    var sa = SparseArray.CreateWithPooling(owner, executionOptions, 11, allAvailableFields.Fields.Count, sparseArrayPool);
                    FillInPseudoColumnsDuringProcess(owner, executionOptions, sqlExecutionStep, sa, xmlObjectDefinition, allAvailableFields, additionalResultInformation);

                    int ixSa = 0;

                    sa[ixSa++] = schemeCode;
                    sa[ixSa++] = classificationCode;
                    sa[ixSa++] = classificationDescription;
                    sa[ixSa++] = valueColumn4;
                    sa[ixSa++] = valueColumn3;
                    // The sixth position is explicitly null on a classification row. On account
                    // rows the same position holds the GL account code.
                    sa[ixSa++] = null;
                    sa[ixPseudoRowNumber] = pseudoRowNumberValue++;

                    resultData.Add(sa);

                    // Classifications without mapped accounts produce only the classification row.
                    if (accountsBySchemeAndClassification.TryGetValue(schemeCode, out var accountsByClassification) && accountsByClassification.TryGetValue(classificationCode, out var accounts))
                    {
                        foreach (var (glAccountCode, glAccountDescription, balanceType) in accounts)
                        {
                            // Each account row repeats the five classification values and then
                            // adds account code, account description and balance type in positions
                            // 5 to 7.
                            var saAccount = SparseArray.CreateWithPooling(owner, executionOptions, 15, allAvailableFields.Fields.Count, sparseArrayPool);
                            FillInPseudoColumnsDuringProcess(owner, executionOptions, sqlExecutionStep, saAccount, xmlObjectDefinition, allAvailableFields, additionalResultInformation);

                            int ixAccount = 0;

                            saAccount[ixAccount++] = schemeCode;
                            saAccount[ixAccount++] = classificationCode;
                            saAccount[ixAccount++] = classificationDescription;
                            saAccount[ixAccount++] = valueColumn4;
                            saAccount[ixAccount++] = valueColumn3;
                            saAccount[ixAccount++] = glAccountCode;
                            saAccount[ixAccount++] = glAccountDescription;
                            saAccount[ixAccount++] = balanceType;
                            // Account rows share the counter with classification rows. For
                            // example, a classification numbered 4 with two accounts is followed
                            // by rows 5 and 6.
                            saAccount[ixPseudoRowNumber] = pseudoRowNumberValue++;

                            resultData.Add(saAccount);
                        }
                    }
                }

                dataList.AddRangeLocked(owner, executionOptions, resultData);

                return true;
            }

            // Divisions are listed straight from the in-memory divisionRecords collection without
            // querying any table, and partitionCodeFilter is not applied.
            if (string.Equals(requestedTable, TableNameDivisions, StringComparison.OrdinalIgnoreCase))
            {
                var resultData = new List<ISparseArray>(ResultSet.MapLongRowNumberToIntRowNumber(owner, executionOptions, 0L));
                int ixPseudoRowNumber = allAvailableFields.FieldsByName[PSEUDO_COLUMN_ROWNUM].Position;
                long pseudoRowNumberValue = 1;

                // The collection is locked while it is enumerated, so changes made under the same
                // lock cannot happen during the copy.
                lock (divisionRecords)
                {
                    foreach (DivisionRecord division in divisionRecords)
                    {
                        // Twelve record values are copied into positions 0 to 11 of each row, in
                        // order.
                        var sa = SparseArray.CreateWithPooling(owner, executionOptions, 19, allAvailableFields.Fields.Count, sparseArrayPool);
                        FillInPseudoColumnsDuringProcess(owner, executionOptions, sqlExecutionStep, sa, xmlObjectDefinition, allAvailableFields, additionalResultInformation);

                        int ixSa = 0;

                        sa[ixSa++] = division.Column1;
                        sa[ixSa++] = division.Column2;
                        sa[ixSa++] = division.Column3;
                        sa[ixSa++] = division.Column4;
                        sa[ixSa++] = division.Column5;
                        sa[ixSa++] = division.Column6;
                        sa[ixSa++] = division.Column7;
                        sa[ixSa++] = division.Column8;
                        sa[ixSa++] = division.Column9;
                        sa[ixSa++] = division.Column10;
                        sa[ixSa++] = division.Column11;
                        sa[ixSa++] = division.Column12;
                        sa[ixPseudoRowNumber] = pseudoRowNumberValue++;

                        resultData.Add(sa);
                    }
                }

                dataList.AddRangeLocked(owner, executionOptions, resultData);

                return true;
            }

            // Employees come from the in-memory xmlPathFilters collection. Each element is
            // enumerated as an EmployeeRecord, and its twenty values fill positions 0 to 19.
            if (string.Equals(requestedTable, TableNameEmployees, StringComparison.OrdinalIgnoreCase))
            {
                var resultData = new List<ISparseArray>(ResultSet.MapLongRowNumberToIntRowNumber(owner, executionOptions, 0L));
                int ixPseudoRowNumber = allAvailableFields.FieldsByName[PSEUDO_COLUMN_ROWNUM].Position;
                long pseudoRowNumberValue = 1;

                // Enumeration is done under a lock on the collection, like the division branch.
                lock (xmlPathFilters)
                {
                    foreach (EmployeeRecord employee in xmlPathFilters)
                    {
                        var sa = SparseArray.CreateWithPooling(owner, executionOptions, 27, allAvailableFields.Fields.Count, sparseArrayPool);
                        FillInPseudoColumnsDuringProcess(owner, executionOptions, sqlExecutionStep, sa, xmlObjectDefinition, allAvailableFields, additionalResultInformation);

                        int ixSa = 0;

                        sa[ixSa++] = employee.Column1;
                        sa[ixSa++] = employee.Column2;
                        sa[ixSa++] = employee.Column3;
                        sa[ixSa++] = employee.Column4;
                        sa[ixSa++] = employee.Column5;
                        sa[ixSa++] = employee.Column6;
                        sa[ixSa++] = employee.Column7;
                        sa[ixSa++] = employee.Column8;
                        sa[ixSa++] = employee.Column9;
                        sa[ixSa++] = employee.Column10;
                        sa[ixSa++] = employee.Column11;
                        sa[ixSa++] = employee.Column12;
                        sa[ixSa++] = employee.Column13;
                        sa[ixSa++] = employee.Column14;
                        sa[ixSa++] = employee.Column15;
                        sa[ixSa++] = employee.Column16;
                        sa[ixSa++] = employee.Column17;
                        sa[ixSa++] = employee.Column18;
                        sa[ixSa++] = employee.Column19;
                        sa[ixSa++] = employee.Column20;
                        sa[ixPseudoRowNumber] = pseudoRowNumberValue++;

                        resultData.Add(sa);
                    }
                }

                dataList.AddRangeLocked(owner, executionOptions, resultData);

                return true;
            }

            // Customer administrations come from the in-memory CustomerRegistry.Customers entries,
            // each keyed by a Guid.
            if (string.Equals(requestedTable, TableNameCustomerAdministrations, StringComparison.OrdinalIgnoreCase))
            {
                var resultData = new List<ISparseArray>(ResultSet.MapLongRowNumberToIntRowNumber(owner, executionOptions, 0L));
                int ixPseudoRowNumber = allAvailableFields.FieldsByName[PSEUDO_COLUMN_ROWNUM].Position;
                long pseudoRowNumberValue = 1;

                // When the registry holds no collection, no rows are added and the branch still
                // returns true.
                if (CustomerRegistry.Customers != null)
                {
                    lock (CustomerRegistry.Customers)
                    {
                        foreach (KeyValuePair<Guid, CustomerAdministration> customerEntry in CustomerRegistry.Customers)
                        {
                            var sa = SparseArray.CreateWithPooling(owner, executionOptions, 20, allAvailableFields.Fields.Count, sparseArrayPool);
                            FillInPseudoColumnsDuringProcess(owner, executionOptions, sqlExecutionStep, sa, xmlObjectDefinition, allAvailableFields, additionalResultInformation);

                            CustomerAdministration administration = customerEntry.Value;

                            int ixSa = 0;

                            // Thirteen administration values fill positions 0 to 12, and the Guid
                            // key itself is not written.
                            sa[ixSa++] = administration.Column1;
                            sa[ixSa++] = administration.Column2;
                            sa[ixSa++] = administration.Column3;
                            sa[ixSa++] = administration.Column4;
                            sa[ixSa++] = administration.Column5;
                            sa[ixSa++] = administration.Column6;
                            sa[ixSa++] = administration.Column7;
                            sa[ixSa++] = administration.Column8;
                            sa[ixSa++] = administration.Column9;
                            sa[ixSa++] = administration.Column10;
                            sa[ixSa++] = administration.Column11;
                            sa[ixSa++] = administration.Column12;
                            sa[ixSa++] = administration.Column13;
                            sa[ixPseudoRowNumber] = pseudoRowNumberValue++;

                            resultData.Add(sa);
                        }
                    }

                    // The rows are added only inside the non-null branch, after the lock is
                    // released.
                    dataList.AddRangeLocked(owner, executionOptions, resultData);
                }

                return true;
            }

            // The All tables below gather a per-customer owner table across all registered
            // customers, through RetrieveFirstActiveDivisionCustomersDataParallel, which appends
            // straight into dataList.
            if (string.Equals(requestedTable, TableNameAllAdministrations, StringComparison.OrdinalIgnoreCase))
            {
                // The customer count is read with a null-conditional, so a missing registry gives
                // an empty count in the trace instead of an exception here.
                DraritixTrace.WriteLine(owner, executionOptions, $"AllAdministrations is the union of the OwnerAdministrtions of {CustomerRegistry.Customers?.Count:N0} Exact Online customers.", "itgenexl274", LoggingLevel.Debug, rowCount: CustomerRegistry.Customers?.Count);

                RetrieveFirstActiveDivisionCustomersDataParallel(owner, executionOptions, sqlExecutionStep, "OwnerAdministrations", dataList);

                // This count is the total size of dataList after the call, including any rows it
                // already held.
                DraritixTrace.WriteLine(owner, executionOptions, $"Across these customers, there are {dataList.Count:N0} divisions.", "itgenexl275", LoggingLevel.Debug, rowCount: dataList.Count);

                return true;
            }

            // Same union pattern over OwnerAdministrationClassifications, without a trace of the
            // resulting row count.
            if (string.Equals(requestedTable, TableNameAllAdministrationClassifications, StringComparison.OrdinalIgnoreCase))
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"AllAdministrationClassifications is the union of the OwnerAdministrationClassifications of {CustomerRegistry.Customers?.Count:N0} Exact Online customers.", "itgenexl276", LoggingLevel.Debug, rowCount: CustomerRegistry.Customers?.Count);

                RetrieveFirstActiveDivisionCustomersDataParallel(owner, executionOptions, sqlExecutionStep, "OwnerAdministrationClassifications", dataList);

                return true;
            }

            // Same union pattern over OwnerUserAdministrations.
            if (string.Equals(requestedTable, TableNameAllUserAdministrations, StringComparison.OrdinalIgnoreCase))
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"AllUserAdministrations is the union of the OwnerUserAdministrations of {CustomerRegistry.Customers?.Count:N0} Exact Online customers.", "itgenexl277", LoggingLevel.Debug, rowCount: CustomerRegistry.Customers?.Count);

                RetrieveFirstActiveDivisionCustomersDataParallel(owner, executionOptions, sqlExecutionStep, "OwnerUserAdministrations", dataList);

                return true;
            }

            // Same union pattern over OwnerAdministrationAssignedTypes.
            if (string.Equals(requestedTable, TableNameAllAdministrationAssignedTypes, StringComparison.OrdinalIgnoreCase))
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"AllAdministrationAssignedTypes is the union of the OwnerAdministrationAssignedTypes of {CustomerRegistry.Customers?.Count:N0} Exact Online customers.", "itgenexl278", LoggingLevel.Debug, rowCount: CustomerRegistry.Customers?.Count);

                RetrieveFirstActiveDivisionCustomersDataParallel(owner, executionOptions, sqlExecutionStep, "OwnerAdministrationAssignedTypes", dataList);

                return true;
            }

            // Same union pattern over OwnerUsers.
            if (string.Equals(requestedTable, TableNameAllUsers, StringComparison.OrdinalIgnoreCase))
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"AllUsers is the union of the OwnerUsers of {CustomerRegistry.Customers?.Count:N0} Exact Online customers.", "itgenexl279", LoggingLevel.Debug, rowCount: CustomerRegistry.Customers?.Count);

                RetrieveFirstActiveDivisionCustomersDataParallel(owner, executionOptions, sqlExecutionStep, "OwnerUsers", dataList);

                return true;
            }

            // Any other table name is handled by XmlProviderFromHttpBase with all arguments passed
            // through. The scheme filter's field may already have been replaced by its clone at
            // the top.
            return base.GetDataForAddedApplicationTables(owner, executionOptions, sqlExecutionStep, sparseArrayPool, requestedTable, partitionCodeFilter, xmlObjectDefinition, allAvailableFields, queryObject, additionalResultInformation, dataList);
        }
    }
}
