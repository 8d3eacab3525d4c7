/*
 * Answers requests for extra virtual tables of the Exact Online XML provider by table name and
 * appends the rows it builds to the shared dataList. Several tables are built from nested Fetch
 * calls on other tables. General ledger classifications are fetched one level at a time and then
 * ordered into trees per partition and scheme. Classification relations and member accounts are
 * derived from fetched results. Time transactions and project planning lines are joined to the
 * employment organization that is valid on their date. Other tables are copied from in-memory
 * collections under a lock or gathered per customer through
 * RetrieveFirstActiveDivisionCustomersDataParallel, and any name not matched falls through to the
 * base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Provides XML access to Exact Online.
/// </summary>
public partial class ExactOnlineXmlProvider: XmlProviderFromHttpBase
{
  /// <summary>
  /// Compares requestedTable to each known name, ignoring case, and handles the first match
  /// completely before returning true. A true result means the rows were produced here; unknown
  /// names go to the base implementation. Every branch that numbers rows looks up
  /// PSEUDO_COLUMN_ROWNUM in allAvailableFields by name. Nested fetches that report an unsuccessful
  /// status or return no result set raise DraritixSystemException with a code per fetch. In that
  /// case no rows from the failing branch reach dataList, because each branch adds its rows only
  /// once at the end.
  /// </summary>
  protected
    override
    bool
    GetDataForAddedApplicationTables(
      GlobalState              owner,
      ExecutionOptions         executionOptions,
      SqlExecutionStep         sqlExecutionStep,
      string                   requestedTable,
      string                   partitionCodeFilter,
      XmlObjectDefinition      xmlObjectDefinition,
      XmlDatabaseColumnDefinitionCollection allAvailableFields,
      QueryObject              queryObject,
      AdditionalResultInformation additionalResultInformation,
      List<ISparseArray>       dataList
    )
  {
    // Takes a scheme-code condition from the caller's query so the nested fetches can be narrowed
    // to one scheme. This is only attempted when every filter is combined with AND, because a
    // single condition can't be lifted out of an OR combination without changing the result. The
    // first filter whose field is named glschemecode, GLACCOUNTSCHEME_CODE_ATTR or
    // SCHEME_CODE_ATTR is chosen, with names compared ignoring case. In all other cases lfd stays
    // null and the nested queries filter on partition only.
    var lfd = queryObject is { AreAllFiltersAnd: true }
                ? queryObject.GetAllFilters().FirstOrDefault(
                    x => new[]
                         {
                           "glschemecode",
                           "GLACCOUNTSCHEME_CODE_ATTR",
                           "SCHEME_CODE_ATTR"
                         }.Contains(x.Field.Name, StringComparer.OrdinalIgnoreCase)
                  )
                : null;

    if (lfd != null)
    {
      // Points the chosen filter at a clone of its field named glschemecode, so the same condition
      // object can be added to each nested query whichever of the three names the caller used. The
      // change is made on the filter object returned by GetAllFilters.
      lfd.Field = lfd.Field.Clone(owner, executionOptions, "glschemecode");
    }

    // Builds the flattened classification hierarchy by fetching levels 1 to 10 one after another
    // into one result set. It then emits the rows per partition and scheme in tree order, starting
    // from the rows without a parent.
    if     (string.Equals(requestedTable, "GLAccountClassificationRelations", StringComparison.OrdinalIgnoreCase))
    {
      // Collects the union of all levels in a fixed eight-column layout: 0 scheme code, 1 scheme
      // description, 2 depth, 3 code, 4 description, 5 parent code, 6 parent description, 7
      // partition code. The output loop below reads these positions by number, so the order here
      // must not change.
      var rs = new ResultSet(owner, executionOptions, Manager);

      rs.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, 0, "GLACCOUNTSCHEME_CODE_ATTR", "string", "varchar2", null, false));
      rs.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, 1, "GLACCOUNTSCHEME_DESCRIPTION", "string", "varchar2", null, false));
      rs.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, 2, "CLASSIFICATION_DEPTH", "int32", "number", null, false));
      rs.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, 3, "CODE_ATTR", "string", "varchar2", null, false));
      rs.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, 4, "DESCRIPTION", "string", "varchar2", null, false));
      // The parent columns are nullable because level-1 rows have no parent; their parent values
      // are set to empty strings further down.
      rs.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, 5, "PARENT_CODE_ATTR", "string", "varchar2", null, false, nullable: true));
      rs.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, 6, "PARENT_DESCRIPTION", "string", "varchar2", null, false, nullable: true));
      // The partition column must stay at position 7 to match the partitionCodePos constant used
      // when grouping the rows.
      rs.Fields.Add(owner, executionOptions, _partitionCodeColumnRaw.Clone(owner, executionOptions, 7));

      // fir records whether the previous level returned any rows, and each later level is fetched
      // only while it is true. For a scheme three levels deep, levels 1 to 4 are fetched: level 4
      // returns nothing, which sets fir to false and skips levels 5 to 10. Levels deeper than 10
      // are never read.
      var fir = true;

      if (fir)
      {
        // First classification.
        {
          var col      = new DynamicEntityFieldCollection("GLACCOUNTCLASSIFICATIONSLEVEL1");

          // The rows of this fetch are copied into rs by position, so this column order must match
          // the rs layout. Positions 2, 5 and 6 are fetched only as placeholders and are
          // overwritten below, and the partition column appended last lands at position 7.
          var fie1 = new DatabaseColumnList();

          fie1.Add(new DatabaseColumn(owner, executionOptions, 0, "GLACCOUNTSCHEME_CODE_ATTR",        "string", "varchar2", null, false));
          fie1.Add(new DatabaseColumn(owner, executionOptions, 1, "GLACCOUNTSCHEME_DESCRIPTION", "string", "varchar2", null, false));
          fie1.Add(new DatabaseColumn(owner, executionOptions, 2, PSEUDO_COLUMN_ROWNUM, "string", "varchar2", null, false));
          fie1.Add(new DatabaseColumn(owner, executionOptions, 3, "CODE_ATTR",            "string", "varchar2", null, false));
          fie1.Add(new DatabaseColumn(owner, executionOptions, 4, "DESCRIPTION",         "string", "varchar2", null, false));
          fie1.Add(new DatabaseColumn(owner, executionOptions, 5, "DIVISION_NAME", "string", "varchar2", null, false));
          fie1.Add(new DatabaseColumn(owner, executionOptions, 6, "INTERFACE_URL", "string", "varchar2", null, false));
          fie1.Add(_partitionCodeColumnRaw);

          var qry = new QueryObject();

          // Restricts the fetch to the requested partition on both the raw and the aliased
          // partition column, using the same filter value. Every level repeats this pair.
          qry.AddFilter(owner, executionOptions, _partitionCodeColumnRaw, CompareOperator.Equals, partitionCodeFilter);
          qry.AddFilter(owner, executionOptions, _partitionCodeColumnAliased, CompareOperator.Equals, partitionCodeFilter);

          if (lfd != null)
          {
            // Adds the caller's scheme-code condition, renamed above, when there is one; without
            // it all schemes of the partition are fetched.
            qry.AddFilter(owner, executionOptions, lfd);
          }

          qry.SelectFields = fie1;
          {
            // Fetch returns a tuple whose first item is the status and whose second is the result
            // set; the third item is not used here. The status is checked before the result set,
            // so a failed call reports the status error even when a result set came back.
            var fir1 = Fetch(owner, executionOptions, sqlExecutionStep, col, qry, null, false, false, 0, false);
            var res1 = fir1.Item2;

            if (!fir1.Item1.IsSuccessState())
            {
              throw new DraritixSystemException(owner, executionOptions,
                                                 "itgenerr102",
                                                 $"Could not fetch '{col.FullQualifiedName}'. Invalid result status '{fir1.Item1}'.");
            }

            if (res1 is null)
            {
              throw new DraritixSystemException(owner, executionOptions,
                                                 "itgenerr164",
                                                 $"Could not fetch '{col.FullQualifiedName}'. No results.");
            }

            // Reuses the placeholder positions. Position 2 becomes depth 1, and positions 5 and 6
            // become empty strings so these rows count as roots when parents are tested with
            // IsNullOrEmpty. Example: a fetched row (scheme, scheme description, rownum 17, code,
            // description, division name, url, partition) becomes (scheme, scheme description, 1,
            // code, description, "", "", partition).
            foreach (var row in res1.Data)
            {
              row[2] = 1;
              row[5] = string.Empty;
              row[6] = string.Empty;
            }

            // Appends the fetched row objects themselves to rs; the depth and parent edits above
            // therefore have to happen before this call.
            rs.Data.AddRange(res1.Data);

            // An empty level stops the descent: every later level block is skipped once fir is
            // false.
            fir = res1.Data.Count > 0;
          }
        }
      }

      if (fir)
      {
        // Second classification.
        {
          var col      = new DynamicEntityFieldCollection("GLACCOUNTCLASSIFICATIONSLEVEL2");

          var fie1 = new DatabaseColumnList();

          // From level 2 onward the scheme code and description are reached through one
          // GLCLASSIFICATION step per level above this one. Positions 5 and 6 carry the parent
          // classification's code and description, which link each row to its parent in the tree
          // step.
          this.AddSelectColumn(owner, executionOptions, fie1, "GLCLASSIFICATION_GLACCOUNTSCHEME_CODE_ATTR", false);
          this.AddSelectColumn(owner, executionOptions, fie1, "GLCLASSIFICATION_GLACCOUNTSCHEME_DESCRIPTION", false);
          this.AddSelectColumn(owner, executionOptions, fie1, PSEUDO_COLUMN_ROWNUM, false);
          this.AddSelectColumn(owner, executionOptions, fie1, "CODE_ATTR",            false);
          this.AddSelectColumn(owner, executionOptions, fie1, "DESCRIPTION",         false);
          this.AddSelectColumn(owner, executionOptions, fie1, "GLCLASSIFICATION_CODE_ATTR", false);
          this.AddSelectColumn(owner, executionOptions, fie1, "GLCLASSIFICATION_DESCRIPTION", false);

          fie1.Add(_partitionCodeColumnRaw);

          var qry = new QueryObject();

          qry.AddFilter(owner, executionOptions, _partitionCodeColumnRaw, CompareOperator.Equals, partitionCodeFilter);
          qry.AddFilter(owner, executionOptions, _partitionCodeColumnAliased, CompareOperator.Equals, partitionCodeFilter);

          if (lfd != null)
          {
            qry.AddFilter(owner, executionOptions, lfd);
          }

          qry.SelectFields = fie1;
          {
            var fir1 = Fetch(owner, executionOptions, sqlExecutionStep, col, qry, null, false, false, 0, false);
            var res1 = fir1.Item2;

            if (!fir1.Item1.IsSuccessState())
            {
              throw new DraritixSystemException(owner, executionOptions,
                                                 "itgenerr103",
                                                 $"Could not fetch '{col.FullQualifiedName}'. Invalid result status '{fir1.Item1}'.");
            }

            if (res1 is null)
            {
              throw new DraritixSystemException(owner, executionOptions,
                                                 "itgenerr165",
                                                 $"Could not fetch '{col.FullQualifiedName}'. No results.");
            }

            foreach (var row in res1.Data)
            {
              // Only the depth placeholder is overwritten at this level; the parent code at
              // position 5 is kept because the tree step links rows through it.
              row[2] = 2;
            }

            rs.Data.AddRange(res1.Data);

            fir = res1.Data.Count > 0;
          }
        }
      }

      if (fir)
      {
        // Third classification.
        {
          var col      = new DynamicEntityFieldCollection("GLACCOUNTCLASSIFICATIONSLEVEL3");

          var fie1 = new DatabaseColumnList();

          // Level 3 needs two GLCLASSIFICATION steps to reach the scheme; the remaining columns
          // are the same as at level 2.
          this.AddSelectColumn(owner, executionOptions, fie1, "GLCLASSIFICATION_GLCLASSIFICATION_GLACCOUNTSCHEME_CODE_ATTR", false);
          this.AddSelectColumn(owner, executionOptions, fie1, "GLCLASSIFICATION_GLCLASSIFICATION_GLACCOUNTSCHEME_DESCRIPTION", false);
          this.AddSelectColumn(owner, executionOptions, fie1, PSEUDO_COLUMN_ROWNUM, false);
          this.AddSelectColumn(owner, executionOptions, fie1, "CODE_ATTR",            false);
          this.AddSelectColumn(owner, executionOptions, fie1, "DESCRIPTION",         false);
          this.AddSelectColumn(owner, executionOptions, fie1, "GLCLASSIFICATION_CODE_ATTR", false);
          this.AddSelectColumn(owner, executionOptions, fie1, "GLCLASSIFICATION_DESCRIPTION", false);

          fie1.Add(_partitionCodeColumnRaw);

          var qry = new QueryObject();

          qry.AddFilter(owner, executionOptions, _partitionCodeColumnRaw, CompareOperator.Equals, partitionCodeFilter);
          qry.AddFilter(owner, executionOptions, _partitionCodeColumnAliased, CompareOperator.Equals, partitionCodeFilter);

          if (lfd != null)
          {
            qry.AddFilter(owner, executionOptions, lfd);
          }

          qry.SelectFields = fie1;
          {
            var fir1 = Fetch(owner, executionOptions, sqlExecutionStep, col, qry, null, false, false, 0, false);
            var res1 = fir1.Item2;

            if (!fir1.Item1.IsSuccessState())
            {
              throw new DraritixSystemException(owner, executionOptions,
                                                 "itgenerr104",
                                                 $"Could not fetch '{col.FullQualifiedName}'. Invalid result status '{fir1.Item1}'.");
            }

            if (res1 is null)
            {
              throw new DraritixSystemException(owner, executionOptions,
                                                 "itgenerr166",
                                                 $"Could not fetch '{col.FullQualifiedName}'. No results.");
            }

            foreach (var row in res1.Data)
            {
              // Depth 3 replaces the row-number value at position 2, just as at the other levels.
              row[2] = 3;
            }

            rs.Data.AddRange(res1.Data);

            fir = res1.Data.Count > 0;
          }
        }
      }

      if (fir)
      {
        // Fourth classification.
        {
          var col      = new DynamicEntityFieldCollection("GLACCOUNTCLASSIFICATIONSLEVEL4");

          var fie1 = new DatabaseColumnList();

          // Three GLCLASSIFICATION steps reach the scheme from level 4.
          this.AddSelectColumn(owner, executionOptions, fie1, "GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLACCOUNTSCHEME_CODE_ATTR", false);
          this.AddSelectColumn(owner, executionOptions, fie1, "GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLACCOUNTSCHEME_DESCRIPTION", false);
          this.AddSelectColumn(owner, executionOptions, fie1, PSEUDO_COLUMN_ROWNUM, false);
          this.AddSelectColumn(owner, executionOptions, fie1, "CODE_ATTR",            false);
          this.AddSelectColumn(owner, executionOptions, fie1, "DESCRIPTION",         false);
          this.AddSelectColumn(owner, executionOptions, fie1, "GLCLASSIFICATION_CODE_ATTR", false);
          this.AddSelectColumn(owner, executionOptions, fie1, "GLCLASSIFICATION_DESCRIPTION", false);

          fie1.Add(_partitionCodeColumnRaw);

          var qry = new QueryObject();

          qry.AddFilter(owner, executionOptions, _partitionCodeColumnRaw, CompareOperator.Equals, partitionCodeFilter);
          qry.AddFilter(owner, executionOptions, _partitionCodeColumnAliased, CompareOperator.Equals, partitionCodeFilter);

          if (lfd != null)
          {
            qry.AddFilter(owner, executionOptions, lfd);
          }

          qry.SelectFields = fie1;
          {
            var fir1 = Fetch(owner, executionOptions, sqlExecutionStep, col, qry, null, false, false, 0, false);
            var res1 = fir1.Item2;

            if (!fir1.Item1.IsSuccessState())
            {
              throw new DraritixSystemException(owner, executionOptions,
                                                 "itgenerr105",
                                                 $"Could not fetch '{col.FullQualifiedName}'. Invalid result status '{fir1.Item1}'.");
            }

            if (res1 is null)
            {
              throw new DraritixSystemException(owner, executionOptions,
                                                 "itgenerr167",
                                                 $"Could not fetch '{col.FullQualifiedName}'. No results.");
            }

            foreach (var row in res1.Data)
            {
              // Depth 4 is written at position 2.
              row[2] = 4;
            }

            rs.Data.AddRange(res1.Data);

            fir = res1.Data.Count > 0;
          }
        }
      }

      if (fir)
      {
        // Fifth classification.
        {
          var col      = new DynamicEntityFieldCollection("GLACCOUNTCLASSIFICATIONSLEVEL5");

          var fie1 = new DatabaseColumnList();

          // Level 5 reaches the scheme through four GLCLASSIFICATION steps.
          this.AddSelectColumn(owner, executionOptions, fie1, "GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLACCOUNTSCHEME_CODE_ATTR", false);
          this.AddSelectColumn(owner, executionOptions, fie1, "GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLACCOUNTSCHEME_DESCRIPTION", false);
          this.AddSelectColumn(owner, executionOptions, fie1, PSEUDO_COLUMN_ROWNUM, false);
          this.AddSelectColumn(owner, executionOptions, fie1, "CODE_ATTR",            false);
          this.AddSelectColumn(owner, executionOptions, fie1, "DESCRIPTION",         false);
          this.AddSelectColumn(owner, executionOptions, fie1, "GLCLASSIFICATION_CODE_ATTR", false);
          this.AddSelectColumn(owner, executionOptions, fie1, "GLCLASSIFICATION_DESCRIPTION", false);

          fie1.Add(_partitionCodeColumnRaw);

          var qry = new QueryObject();

          qry.AddFilter(owner, executionOptions, _partitionCodeColumnRaw, CompareOperator.Equals, partitionCodeFilter);
          qry.AddFilter(owner, executionOptions, _partitionCodeColumnAliased, CompareOperator.Equals, partitionCodeFilter);

          if (lfd != null)
          {
            qry.AddFilter(owner, executionOptions, lfd);
          }

          qry.SelectFields = fie1;
          {
            var fir1 = Fetch(owner, executionOptions, sqlExecutionStep, col, qry, null, false, false, 0, false);
            var res1 = fir1.Item2;

            if (!fir1.Item1.IsSuccessState())
            {
              throw new DraritixSystemException(owner, executionOptions,
                                                 "itgenerr106",
                                                 $"Could not fetch '{col.FullQualifiedName}'. Invalid result status '{fir1.Item1}'.");
            }

            if (res1 is null)
            {
              throw new DraritixSystemException(owner, executionOptions,
                                                 "itgenerr168",
                                                 $"Could not fetch '{col.FullQualifiedName}'. No results.");
            }

            foreach (var row in res1.Data)
            {
              // Depth 5 is written at position 2.
              row[2] = 5;
            }

            rs.Data.AddRange(res1.Data);

            fir = res1.Data.Count > 0;
          }
        }
      }

      if (fir)
      {
        // Sixth classification.
        {
          var col      = new DynamicEntityFieldCollection("GLACCOUNTCLASSIFICATIONSLEVEL6");

          var fie1 = new DatabaseColumnList();

          // Level 6 reaches the scheme through five GLCLASSIFICATION steps.
          this.AddSelectColumn(owner, executionOptions, fie1, "GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLACCOUNTSCHEME_CODE_ATTR", false);
          this.AddSelectColumn(owner, executionOptions, fie1, "GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLACCOUNTSCHEME_DESCRIPTION", false);
          this.AddSelectColumn(owner, executionOptions, fie1, PSEUDO_COLUMN_ROWNUM, false);
          this.AddSelectColumn(owner, executionOptions, fie1, "CODE_ATTR",            false);
          this.AddSelectColumn(owner, executionOptions, fie1, "DESCRIPTION",         false);
          this.AddSelectColumn(owner, executionOptions, fie1, "GLCLASSIFICATION_CODE_ATTR", false);
          this.AddSelectColumn(owner, executionOptions, fie1, "GLCLASSIFICATION_DESCRIPTION", false);

          fie1.Add(_partitionCodeColumnRaw);

          var qry = new QueryObject();

          qry.AddFilter(owner, executionOptions, _partitionCodeColumnRaw, CompareOperator.Equals, partitionCodeFilter);
          qry.AddFilter(owner, executionOptions, _partitionCodeColumnAliased, CompareOperator.Equals, partitionCodeFilter);

          if (lfd != null)
          {
            qry.AddFilter(owner, executionOptions, lfd);
          }

          qry.SelectFields = fie1;
          {
            var fir1 = Fetch(owner, executionOptions, sqlExecutionStep, col, qry, null, false, false, 0, false);
            var res1 = fir1.Item2;

            if (!fir1.Item1.IsSuccessState())
            {
              throw new DraritixSystemException(owner, executionOptions,
                                                 "itgenerr107",
                                                 $"Could not fetch '{col.FullQualifiedName}'. Invalid result status '{fir1.Item1}'.");
            }

            if (res1 is null)
            {
              throw new DraritixSystemException(owner, executionOptions,
                                                 "itgenerr169",
                                                 $"Could not fetch '{col.FullQualifiedName}'. No results.");
            }

            foreach (var row in res1.Data)
            {
              // Depth 6 is written at position 2.
              row[2] = 6;
            }

            rs.Data.AddRange(res1.Data);

            fir = res1.Data.Count > 0;
          }
        }
      }

      if (fir)
      {
        // Seventh classification.
        {
          var col      = new DynamicEntityFieldCollection("GLACCOUNTCLASSIFICATIONSLEVEL7");

          var fie1 = new DatabaseColumnList();

          // Level 7 reaches the scheme through six GLCLASSIFICATION steps.
          this.AddSelectColumn(owner, executionOptions, fie1, "GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLACCOUNTSCHEME_CODE_ATTR", false);
          this.AddSelectColumn(owner, executionOptions, fie1, "GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLACCOUNTSCHEME_DESCRIPTION", false);
          this.AddSelectColumn(owner, executionOptions, fie1, PSEUDO_COLUMN_ROWNUM, false);
          this.AddSelectColumn(owner, executionOptions, fie1, "CODE_ATTR",            false);
          this.AddSelectColumn(owner, executionOptions, fie1, "DESCRIPTION",         false);
          this.AddSelectColumn(owner, executionOptions, fie1, "GLCLASSIFICATION_CODE_ATTR", false);
          this.AddSelectColumn(owner, executionOptions, fie1, "GLCLASSIFICATION_DESCRIPTION", false);

          fie1.Add(_partitionCodeColumnRaw);

          var qry = new QueryObject();

          qry.AddFilter(owner, executionOptions, _partitionCodeColumnRaw, CompareOperator.Equals, partitionCodeFilter);
          qry.AddFilter(owner, executionOptions, _partitionCodeColumnAliased, CompareOperator.Equals, partitionCodeFilter);

          if (lfd != null)
          {
            qry.AddFilter(owner, executionOptions, lfd);
          }

          qry.SelectFields = fie1;
          {
            var fir1 = Fetch(owner, executionOptions, sqlExecutionStep, col, qry, null, false, false, 0, false);
            var res1 = fir1.Item2;

            if (!fir1.Item1.IsSuccessState())
            {
              throw new DraritixSystemException(owner, executionOptions,
                                                 "itgenerr108",
                                                 $"Could not fetch '{col.FullQualifiedName}'. Invalid result status '{fir1.Item1}'.");
            }

            if (res1 is null)
            {
              throw new DraritixSystemException(owner, executionOptions,
                                                 "itgenerr170",
                                                 $"Could not fetch '{col.FullQualifiedName}'. No results.");
            }

            foreach (var row in res1.Data)
            {
              // Depth 7 is written at position 2.
              row[2] = 7;
            }

            rs.Data.AddRange(res1.Data);

            fir = res1.Data.Count > 0;
          }
        }
      }

      if (fir)
      {
        // Eight classification.
        {
          var col      = new DynamicEntityFieldCollection("GLACCOUNTCLASSIFICATIONSLEVEL8");

          var fie1 = new DatabaseColumnList();

          // Level 8 reaches the scheme through seven GLCLASSIFICATION steps.
          this.AddSelectColumn(owner, executionOptions, fie1, "GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLACCOUNTSCHEME_CODE_ATTR", false);
          this.AddSelectColumn(owner, executionOptions, fie1, "GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLACCOUNTSCHEME_DESCRIPTION", false);
          this.AddSelectColumn(owner, executionOptions, fie1, PSEUDO_COLUMN_ROWNUM, false);
          this.AddSelectColumn(owner, executionOptions, fie1, "CODE_ATTR",            false);
          this.AddSelectColumn(owner, executionOptions, fie1, "DESCRIPTION",         false);
          this.AddSelectColumn(owner, executionOptions, fie1, "GLCLASSIFICATION_CODE_ATTR", false);
          this.AddSelectColumn(owner, executionOptions, fie1, "GLCLASSIFICATION_DESCRIPTION", false);

          fie1.Add(_partitionCodeColumnRaw);

          var qry = new QueryObject();

          qry.AddFilter(owner, executionOptions, _partitionCodeColumnRaw, CompareOperator.Equals, partitionCodeFilter);
          qry.AddFilter(owner, executionOptions, _partitionCodeColumnAliased, CompareOperator.Equals, partitionCodeFilter);

          if (lfd != null)
          {
            qry.AddFilter(owner, executionOptions, lfd);
          }

          qry.SelectFields = fie1;
          {
            var fir1 = Fetch(owner, executionOptions, sqlExecutionStep, col, qry, null, false, false, 0, false);
            var res1 = fir1.Item2;

            if (!fir1.Item1.IsSuccessState())
            {
              throw new DraritixSystemException(owner, executionOptions,
                                                 "itgenerr143",
                                                 $"Could not fetch '{col.FullQualifiedName}'. Invalid result status '{fir1.Item1}'.");
            }

            if (res1 is null)
            {
              throw new DraritixSystemException(owner, executionOptions,
                                                 "itgenerr171",
                                                 $"Could not fetch '{col.FullQualifiedName}'. No results.");
            }

            foreach (var row in res1.Data)
            {
              // Depth 8 is written at position 2.
              row[2] = 8;
            }

            rs.Data.AddRange(res1.Data);

            fir = res1.Data.Count > 0;
          }
        }
      }

      if (fir)
      {
        // Ninth classification.
        {
          var col      = new DynamicEntityFieldCollection("GLACCOUNTCLASSIFICATIONSLEVEL9");

          var fie1 = new DatabaseColumnList();

          // Level 9 reaches the scheme through eight GLCLASSIFICATION steps.
          this.AddSelectColumn(owner, executionOptions, fie1, "GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLACCOUNTSCHEME_CODE_ATTR", false);
          this.AddSelectColumn(owner, executionOptions, fie1, "GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLACCOUNTSCHEME_DESCRIPTION", false);
          this.AddSelectColumn(owner, executionOptions, fie1, PSEUDO_COLUMN_ROWNUM, false);
          this.AddSelectColumn(owner, executionOptions, fie1, "CODE_ATTR",            false);
          this.AddSelectColumn(owner, executionOptions, fie1, "DESCRIPTION",         false);
          this.AddSelectColumn(owner, executionOptions, fie1, "GLCLASSIFICATION_CODE_ATTR", false);
          this.AddSelectColumn(owner, executionOptions, fie1, "GLCLASSIFICATION_DESCRIPTION", false);

          fie1.Add(_partitionCodeColumnRaw);

          var qry = new QueryObject();

          qry.AddFilter(owner, executionOptions, _partitionCodeColumnRaw, CompareOperator.Equals, partitionCodeFilter);
          qry.AddFilter(owner, executionOptions, _partitionCodeColumnAliased, CompareOperator.Equals, partitionCodeFilter);

          if (lfd != null)
          {
            qry.AddFilter(owner, executionOptions, lfd);
          }

          qry.SelectFields = fie1;
          {
            var fir1 = Fetch(owner, executionOptions, sqlExecutionStep, col, qry, null, false, false, 0, false);
            var res1 = fir1.Item2;

            if (!fir1.Item1.IsSuccessState())
            {
              throw new DraritixSystemException(owner, executionOptions,
                                                 "itgenerr144",
                                                 $"Could not fetch '{col.FullQualifiedName}'. Invalid result status.");
            }

            if (res1 is null)
            {
              throw new DraritixSystemException(owner, executionOptions,
                                                 "itgenerr172",
                                                 $"Could not fetch '{col.FullQualifiedName}'. No results.");
            }

            foreach (var row in res1.Data)
            {
              // Depth 9 is written at position 2.
              row[2] = 9;
            }

            rs.Data.AddRange(res1.Data);

            fir = res1.Data.Count > 0;
          }
        }
      }

      if (fir)
      {
        // Tenth classification.
        {
          var col      = new DynamicEntityFieldCollection("GLACCOUNTCLASSIFICATIONSLEVEL10");

          var fie1 = new DatabaseColumnList();

          // Level 10 is the deepest level fetched; it reaches the scheme through nine
          // GLCLASSIFICATION steps.
          this.AddSelectColumn(owner, executionOptions, fie1, "GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLACCOUNTSCHEME_CODE_ATTR", false);
          this.AddSelectColumn(owner, executionOptions, fie1, "GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLCLASSIFICATION_GLACCOUNTSCHEME_DESCRIPTION", false);
          this.AddSelectColumn(owner, executionOptions, fie1, PSEUDO_COLUMN_ROWNUM, false);
          this.AddSelectColumn(owner, executionOptions, fie1, "CODE_ATTR",    false);
          this.AddSelectColumn(owner, executionOptions, fie1, "DESCRIPTION", false);
          this.AddSelectColumn(owner, executionOptions, fie1, "GLCLASSIFICATION_CODE_ATTR", false);
          this.AddSelectColumn(owner, executionOptions, fie1, "GLCLASSIFICATION_DESCRIPTION", false);
          fie1.Add(_partitionCodeColumnRaw);

          var qry = new QueryObject();

          qry.AddFilter(owner, executionOptions, _partitionCodeColumnRaw, CompareOperator.Equals, partitionCodeFilter);
          qry.AddFilter(owner, executionOptions, _partitionCodeColumnAliased, CompareOperator.Equals, partitionCodeFilter);

          if (lfd != null)
          {
            qry.AddFilter(owner, executionOptions, lfd);
          }

          qry.SelectFields = fie1;
          {
            // Deconstructs the same three-item tuple that the other levels read through Item1 and
            // Item2.
            var (fir1, res1, _) = Fetch(owner, executionOptions, sqlExecutionStep, col, qry, null, false, false, 0, false);

            if (!fir1.IsSuccessState())
            {
              throw new DraritixSystemException(owner, executionOptions,
                                                 "itgenerr145",
                                                 $"Could not fetch '{col.FullQualifiedName}'. Invalid result status.");
            }

            if (res1 is null)
            {
              throw new DraritixSystemException(owner, executionOptions,
                                                 "itgenerr173",
                                                 $"Could not fetch '{col.FullQualifiedName}'. No results.");
            }

            foreach (var row in res1.Data)
            {
              // Depth 10 is written at position 2; after this level fir is no longer read by any
              // later fetch.
              row[2] = 10;
            }

            rs.Data.AddRange(res1.Data);

            fir = res1.Data.Count > 0;
          }
        }
      }

      // The capacity is the number of fetched rows; the tree step can emit fewer rows when some
      // rows have no path from a root.
      var outputData =
        new List<ISparseArray>(rs.Data.Count);

      // Output positions come from the table definition in allAvailableFields rather than from rs.
      // The partition code is written to the DIVISION_CODE column and the running number to the
      // row-number pseudo column.
      var codePos = allAvailableFields.FieldsByName["DIVISION_CODE"].Position;
      var rowNumberPos = allAvailableFields.FieldsByName[PSEUDO_COLUMN_ROWNUM].Position;

      // These positions follow the rs layout built above: the partition column was added at
      // position 7 and the scheme code at position 0.
      const int partitionCodePos = 7;
      const int schemeCodePos = 0;

      // The row number starts at 1 and keeps counting across all partitions and schemes, so it is
      // unique within this table's output.
      var absoluteRowNumber = 1L;

      // Rows whose partition code is null are skipped by WhereNotNull, so they never reach the
      // output.
      foreach (var partitionCode in rs.Data.Select(a => a[partitionCodePos] as string).Distinct().WhereNotNull())
      {
        // Within one partition, each scheme code that is not null is built as a separate forest of
        // classification trees.
        foreach (var gss in rs.Data.Where(a => string.Equals(a[partitionCodePos] as string, partitionCode, StringComparison.OrdinalIgnoreCase)).Select(a => a[schemeCodePos] as string).Distinct().WhereNotNull())
        {
          DraritixTrace.WriteLine(owner, executionOptions,
                                   $"Add classification hierarchy for scheme '{gss}', partition '{partitionCode}'.",
                                   "itgenexl271");

          // Materializes the rows of this partition and scheme once, because the child lookup
          // below scans them again for every node visited.
          var schemeRows =
            rs.Data
              .Where(
                a =>
                  string.Equals(a[partitionCodePos] as string, partitionCode, StringComparison.OrdinalIgnoreCase) &&
                  string.Equals(a[schemeCodePos] as string, gss, StringComparison.OrdinalIgnoreCase)
              )
              .ToList();

          // Both positions are the same for every scheme; they are looked up by column name in rs.
          var parentCodePos = rs.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "PARENT_CODE_ATTR");
          var codeAttrPos   = rs.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "CODE_ATTR");

          // Roots are the rows whose parent code is null or empty. This covers every level-1 row
          // after its parent was cleared, and any deeper row whose parent code came back empty.
          var classificationRoots =
            schemeRows
              .Where(a => string.IsNullOrEmpty(a[parentCodePos] as string))
              .ToList();

          // Walks from the roots using a child function that returns the rows of the same scheme
          // whose parent code equals the current row's code, compared ignoring case. Example: root
          // A has children whose parent is A, and those have children whose parent is their code.
          // A row whose parent code matches no row of the scheme has no path from any root.
          var classificationTree =
            Draritix.Basics.ExtensionMethods.Traverse(
                classificationRoots,
                a =>
                  schemeRows
                    .Where(
                      b =>
                        string.Equals(
                          b[parentCodePos] as string,
                          a[codeAttrPos] as string,
                          StringComparison.OrdinalIgnoreCase
                        )
                    )
            )
              .ToList();

          foreach (var child in classificationTree)
          {
            // Takes a pooled sparse row sized for every available field, with an initial capacity
            // of 15 values.
            var add  = SparseArray.CreateWithPooling(owner, executionOptions, 15, allAvailableFields.Fields.Count, null);

            // The pseudo columns are filled before the real values are assigned, so any of
            // positions 0 to 6 or the row-number position set here is overwritten by the
            // assignments that follow.
            FillInPseudoColumnsDuringProcess(owner, executionOptions, sqlExecutionStep, add, xmlObjectDefinition, allAvailableFields, additionalResultInformation);

            // Copies rs positions 0 to 6 into output positions 0 to 6 in the same order: scheme
            // code, scheme description, depth, code, description, parent code, parent description.
            // The partition code from position 7 goes to the DIVISION_CODE position instead.
            var di = 0;
            add[di++] = child[schemeCodePos];
            add[di++] = child[1];
            add[di++] = child[2];
            add[di++] = child[3];
            add[di++] = child[4];
            add[di++] = child[5];
            add[di++] = child[6];

            add[codePos]      = child[partitionCodePos];
            add[rowNumberPos] = absoluteRowNumber++;
            outputData.Add(add);
          }
        }
      }

      // Adds the whole output with one locked call, so a partial hierarchy never becomes visible
      // in the shared list.
      dataList.AddRangeLocked(owner, executionOptions, outputData);

      return true;
    }

    // Builds one row per classification relation within a scheme from the
    // GLAccountClassificationRelations table, which it fetches with the partition filter and the
    // caller's scheme condition.
    if (string.Equals(requestedTable, "GLClassificationMemberClassifications", StringComparison.OrdinalIgnoreCase))
    {
      var porl = new DynamicEntityFieldCollection("GLAccountClassificationRelations");
      // The column list is left empty and is assigned to the query as its select fields.
      var cols = new DatabaseColumnList();

      var qry = new QueryObject();

      // Unlike the level fetches, only the raw partition column is filtered here.
      qry.AddFilter(owner, executionOptions, _partitionCodeColumnRaw, CompareOperator.Equals, partitionCodeFilter);

      if (lfd != null)
      {
        qry.AddFilter(owner, executionOptions, lfd);
      }

      qry.SelectFields = cols;

      // Sorts the fetched relations on CLASSIFICATION_DEPTH, declared here as an int16 number
      // column.
      qry.AddSort(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "CLASSIFICATION_DEPTH", "int16", "number", false));

      // cnt is the third item of the Fetch tuple and is used only in the trace message below.
      var (erm, res, cnt) = Fetch(owner, executionOptions, sqlExecutionStep, porl, qry, null, false, false, 0, false);

      if (!erm.IsSuccessState())
      {
        throw new DraritixSystemException(owner, executionOptions,
                                           "itgenerr110",
                                           $"Could not fetch '{porl.FullQualifiedName}'. Invalid result status '{erm}'.");
      }

      // The pattern rejects both a null result set and a result set whose Data is null.
      if (res is not { Data: {} })
      {
        throw new DraritixSystemException(owner, executionOptions,
                                           "itgenerr180",
                                           $"Could not fetch '{porl.FullQualifiedName}'. No results.");
      }

      DraritixTrace.WriteLine(owner, executionOptions,
                               $"There are {cnt:N0} GL account classification relations.",
                               "itgenexl272");

      var outputData =
        new List<ISparseArray>(res.Data.Count);

      var rowNumberPos = allAvailableFields.FieldsByName[PSEUDO_COLUMN_ROWNUM].Position;

      // Positions are looked up by name in the fetched result, so this branch does not depend on
      // the column order of the relations table.
      var codePos0 = res.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "CODE_ATTR");
      var gssPos = res.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "SCHEME_CODE_ATTR");
      var depthPos = res.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "CLASSIFICATION_DEPTH");

      var absoluteRowNumber = 1L;

      if (res.Data is null)
      {
        throw new DraritixSystemException(owner, executionOptions,
                                           "itgenerr174",
                                           $"Could not fetch '{porl.FullQualifiedName}'. No results.");
      }

      // Each distinct scheme code that is not null is processed once; codes are compared exactly
      // at this step.
      foreach (var gss in res.Data.Select(x => x[gssPos] as string).Distinct().WhereNotNull())
      {
        // Collects the rows of this scheme, ignoring case. They are passed to the traversal below
        // so that related rows are searched only within the same scheme.
        var tuples = res.Data.Where(a => string.Equals((string?) a[gssPos], gss, StringComparison.OrdinalIgnoreCase)).ToList();

        DraritixTrace.WriteLine(owner, executionOptions,
                                 $"Add classification relations for scheme '{gss}'. There are {tuples.Count:N0} classifications in this scheme.",
                                 "itgenexl273");

        foreach (var child in tuples)
        {
          // Pooled row with an initial capacity of 14 values, sized for all available fields.
          var out0  = SparseArray.CreateWithPooling(owner, executionOptions, 14, allAvailableFields.Fields.Count, null);

          FillInPseudoColumnsDuringProcess(owner, executionOptions, sqlExecutionStep, out0, xmlObjectDefinition, allAvailableFields, additionalResultInformation);

          // val and pad both read the child's own depth, which makes this row a self relation.
          // Example: a child of depth 3 yields (scheme, code, 3, code, 3, 0, false). A depth that
          // is null or can't be converted counts as 0.
          var val     = DataUtility.ConvertToInt32(owner, executionOptions, child[depthPos]) ?? 0;
          var pad     = DataUtility.ConvertToInt32(owner, executionOptions, child[depthPos]) ?? 0;
          var idx     = 0;
          out0[idx++] = gss;
          out0[idx++] = child[codePos0];
          out0[idx++] = pad;
          out0[idx++] = child[codePos0];
          out0[idx++] = val;
          out0[idx++] = val - pad;
          out0[idx++] = val - pad == 1;

          out0[rowNumberPos] = absoluteRowNumber++;

          outputData.Add(out0);

          // For each row that TraverseByParentChildRelationship returns from the child's code
          // through the CODE_ATTR and PARENT_CODE_ATTR columns of the scheme's rows, one extra
          // relation row is emitted after the child's self row.
          foreach (var parent in res.TraverseByParentChildRelationship(owner, executionOptions, "CODE_ATTR", "PARENT_CODE_ATTR", "PARENT_CODE_ATTR", child[codePos0],
                                                                       tuples))
          {
            var out1  = SparseArray.CreateWithPooling(owner, executionOptions, 14, allAvailableFields.Fields.Count, null);

            FillInPseudoColumnsDuringProcess(owner, executionOptions, sqlExecutionStep, out1, xmlObjectDefinition, allAvailableFields, additionalResultInformation);

            // The distance is the related row's depth minus the child's depth, and the flag is set
            // only when it is exactly 1. Example: child depth 3 and related depth 4 give 1 and
            // true; related depth 2 gives -1 and false.
            var pad1 = DataUtility.ConvertToInt32(owner, executionOptions, child[depthPos]) ?? 0;
            var val1 = DataUtility.ConvertToInt32(owner, executionOptions, parent[depthPos]) ?? 0;

            var diff    = val1 - pad1;
            var isDir  = diff == 1;

            var ack = 0;

            out1[ack++] = gss;
            out1[ack++] = child[codePos0];
            out1[ack++] = pad1;
            out1[ack++] = parent[codePos0];
            out1[ack++] = val1;
            out1[ack++] = diff;
            out1[ack++] = isDir;
            out1[rowNumberPos] = absoluteRowNumber++;

            outputData.Add(out1);
          }
        }
      }

      // All relation rows of all schemes are added in one locked call.
      dataList.AddRangeLocked(owner, executionOptions, outputData);

      return true;
    }

    // Joins each time transaction to the employment organization row of the same employee whose
    // period contains the transaction date. The organization columns are appended after the
    // transaction columns.
    if (string.Equals(requestedTable, "TimeTransactionsExtended", StringComparison.OrdinalIgnoreCase))
    {
      var qry = new QueryObject();

      var col1      = new DynamicEntityFieldCollection("TIMETRANSACTIONS");
      var fie1      = new DatabaseColumnList();

      // The select list follows _timeTransactionColumns in order, so result positions 0 to N-1
      // line up with that array; the copy loop below relies on this.
      foreach (var s in _timeTransactionColumns)
      {
          this.AddSelectColumn(owner, executionOptions, fie1, s);
      }

      fie1.Add(_partitionCodeColumnRaw);

      qry.AddFilter(owner, executionOptions, _partitionCodeColumnRaw, CompareOperator.Equals, partitionCodeFilter);

      qry.AddFilter(owner, executionOptions, _partitionCodeColumnAliased, CompareOperator.Equals, partitionCodeFilter);

      qry.SelectFields = fie1;

      {
        // First fetch: every time transaction of the partition, with no scheme or caller filter
        // applied.
        var (fir, res1, _) = Fetch(owner, executionOptions, sqlExecutionStep, col1, qry, null, false, false, 0, false);

        if (!fir.IsSuccessState())
        {
          throw new DraritixSystemException(owner, executionOptions,
                                             "itgenerr111",
                                             $"Could not fetch '{col1.FullQualifiedName}'. Invalid result status '{fir}'.");
        }

        if (res1 is not { Data: {} })
        {
          throw new DraritixSystemException(owner, executionOptions,
                                             "itgenerr176",
                                             $"Could not fetch '{col1.FullQualifiedName}'. No results.");
        }

        // A new query object keeps the transaction select list and filters from being carried into
        // the organization fetch.
        qry = new QueryObject();

        {
          // Select all contracts until end date.

          // https://stackoverflow.com/questions/2194766/windowing-with-sql-including-end-date

          var col      = new DynamicEntityFieldCollection("EMPLOYMENTORGANIZATIONS");
          var fie      = new DatabaseColumnList();

          // The organization columns come first so that positions 0 to M-1 match
          // _timeTransactionEmploymentOrganizationColumns. The employee, start date, end date and
          // division columns after them are used for matching and are not copied.
          foreach (var s in _timeTransactionEmploymentOrganizationColumns)
          {
            this.AddSelectColumn(owner, executionOptions, fie, s);
          }

          this.AddSelectColumn(owner, executionOptions, fie, "EMPLOYMENTORGANIZATIONS_EMPLOYMENT_EMPLOYEE_EMPLOYEEHID_ATTR", false);
          this.AddSelectColumn(owner, executionOptions, fie, "STARTDATE", false);
          this.AddSelectColumn(owner, executionOptions, fie, "ENDDATE", true);
          this.AddSelectColumn(owner, executionOptions, fie, "DIVISION_CODE", false);

          qry.AddFilter(owner, executionOptions, _partitionCodeColumnRaw, CompareOperator.Equals, partitionCodeFilter);

          qry.AddFilter(owner, executionOptions, _partitionCodeColumnAliased, CompareOperator.Equals, partitionCodeFilter);

          qry.SelectFields = fie;

          {
            // Second fetch: every employment organization of the partition, read in full before
            // the join starts.
            var (fir0, res, _) = Fetch(owner, executionOptions, sqlExecutionStep, col, qry, null, false, false, 0, false);

            if (!fir0.IsSuccessState())
            {
              throw new DraritixSystemException(owner, executionOptions,
                                                 "itgenerr112",
                                                 $"Could not fetch '{col.FullQualifiedName}'. Invalid result status '{fir0}'.");
            }

            if (res is not { Data: {} })
            {
              throw new DraritixSystemException(owner, executionOptions,
                                                 "itgenerr177",
                                                 $"Could not fetch '{col.FullQualifiedName}'. No results.");
            }

            var outputData =
              new List<ISparseArray>(res1.Data.Count);

            var rowNumberPos = allAvailableFields.FieldsByName[PSEUDO_COLUMN_ROWNUM].Position;
            var absoluteRowNumber = 1L;

            // The initial capacity is the transaction columns plus the organization columns plus
            // 6. Example: 10 transaction columns and 4 organization columns give 20.
            var col1Cnt = _timeTransactionColumns.Length;
            var col0Cnt = _timeTransactionEmploymentOrganizationColumns.Length;
            var totcnt  = col1Cnt + col0Cnt + 6;

            // One output row is produced per transaction, whether or not an organization matches.
            foreach (var row1 in res1.Data)
            {
              var add = SparseArray.CreateWithPooling(owner, executionOptions, totcnt,
                                        allAvailableFields.Fields.Count, null);

              // Pseudo columns are filled first; the copies below overwrite any of the leading
              // positions they set.
              FillInPseudoColumnsDuringProcess(owner, executionOptions, sqlExecutionStep, add, xmlObjectDefinition, allAvailableFields, additionalResultInformation);

              var offset = 0;

              // All regular columns.
              for (var i = 0; i < _timeTransactionColumns.Length; i++)
              {
                // Copies transaction columns by position; offset ends at the number of transaction
                // columns, where the organization columns start.
                add[offset] = row1[i];
                offset++;
              }

              add[rowNumberPos] = absoluteRowNumber++;

              // The transaction date and employee id are found by column name in the transaction
              // result for every row.
              var date = DataUtility.ConvertToDateTime(owner, executionOptions, row1[res1.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "DATE")]);

              var employeeId = DataUtility.ConvertToInt32(owner, executionOptions, row1[res1.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "EMPLOYEE_EMPLOYEEHID_ATTR")]);

              // These positions are the same for every transaction; they are computed again on
              // each pass.
              var employeePos = res.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "EMPLOYMENTORGANIZATIONS_EMPLOYMENT_EMPLOYEE_EMPLOYEEHID_ATTR");
              var startDatePos = res.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "STARTDATE");
              var endDatePos = res.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "ENDDATE");

              // Scans every organization row for each transaction, so the work grows with
              // transactions times organization rows. Only the first matching row is used because
              // of the break.
              foreach (var resRow in res.Data)
              {
                var currentEmployeeId = DataUtility.ConvertToInt32(owner, executionOptions, resRow[employeePos]);

                // Both ids are nullable ints, and C# treats two nulls as equal here. A transaction
                // without an employee id therefore matches organization rows without one.
                if (employeeId == currentEmployeeId)
                {
                  var currentStartDate = DataUtility.ConvertToDateTime(owner, executionOptions, resRow[startDatePos]);

                  // The lifted comparison is false when either date is null, so a transaction
                  // without a date, or an organization without a start date, never matches.
                  if (date                                                   >= currentStartDate)
                  {
                    var currentEndDate = DataUtility.ConvertToDateTime(owner, executionOptions, resRow[endDatePos]);

                    // The end date is inclusive, and a null end date counts as open-ended.
                    // Example: a transaction on the last day of a contract still matches that
                    // contract.
                    if (date <= currentEndDate || currentEndDate == null)
                    {
                      // All regular columns.
                      for (var i = 0; i < _timeTransactionEmploymentOrganizationColumns.Length; i++)
                      {
                        // When no organization matches, these positions keep whatever the pooled
                        // row and the pseudo-column fill left there.
                        add[offset] = resRow[i];
                        offset++;
                      }

                      break;
                    }
                  }
                }
              }

              outputData.Add(add);
            }

            // Adds all joined rows at once and ends the branch; no later table name is checked.
            dataList.AddRangeLocked(owner, executionOptions, outputData);

            return true;
          }
        }
      }
    }

    // Joins project planning lines to employment organizations in the same way as the
    // time-transaction branch, using the planning line's start date.
    if (string.Equals(requestedTable, "ProjectPlanningLinesExtended", StringComparison.OrdinalIgnoreCase))
    {
      var qry = new QueryObject();

      // Both nested fetches here use names qualified with EXACTONLINEXML.. as they stand.
      var col      = new DynamicEntityFieldCollection("EXACTONLINEXML..PROJECTPLANNINGLINES");
      var fie      = new DatabaseColumnList();

      // The select order follows _projectPlanningLineColumns, which the positional copy below
      // depends on.
      foreach (var s in _projectPlanningLineColumns)
      {
        this.AddSelectColumn(owner, executionOptions, fie, s);
      }

      fie.Add(_partitionCodeColumnRaw);

      qry.AddFilter(owner, executionOptions, _partitionCodeColumnRaw, CompareOperator.Equals, partitionCodeFilter);

      qry.AddFilter(owner, executionOptions, _partitionCodeColumnAliased, CompareOperator.Equals, partitionCodeFilter);

      qry.SelectFields = fie;

      {
        // Fetches every planning line of the partition; the caller's filters are not passed on.
        var (fir, res1, _) = Fetch(owner, executionOptions, sqlExecutionStep, col, qry, null, false, false, 0, false);

        if (!fir.IsSuccessState())
        {
          throw new DraritixSystemException(owner, executionOptions,
                                             "itgenerr113",
                                             $"Could not fetch '{col.FullQualifiedName}'. Invalid result status '{fir}'.");
        }

        if (res1 is not { Data: {} })
        {
          throw new DraritixSystemException(owner, executionOptions,
                                             "itgenerr178",
                                             $"Could not fetch '{col.FullQualifiedName}'. No results.");
        }

        // A new query object for the organization fetch, so the planning-line select list does not
        // carry over.
        qry = new QueryObject();

        {
          // Select all employment organizations until end date.

          // https://stackoverflow.com/questions/2194766/windowing-with-sql-including-end-date

          var col0     = new DynamicEntityFieldCollection("EXACTONLINEXML..EMPLOYMENTORGANIZATIONS");
          var fie0     = new DatabaseColumnList();

          // Organization columns come first for the positional copy; the employee, start date and
          // end date columns follow for matching only.
          foreach (var s in _projectPlanningEmploymentOrganizationColumns)
          {
            this.AddSelectColumn(owner, executionOptions, fie0, s);
          }

          this.AddSelectColumn(owner, executionOptions, fie0, "EMPLOYMENTORGANIZATIONS_EMPLOYMENT_EMPLOYEE_EMPLOYEEHID_ATTR", false);
          this.AddSelectColumn(owner, executionOptions, fie0, "STARTDATE", false);
          this.AddSelectColumn(owner, executionOptions, fie0, "ENDDATE", true);

          qry.AddFilter(owner, executionOptions, _partitionCodeColumnRaw, CompareOperator.Equals, partitionCodeFilter);

          qry.AddFilter(owner, executionOptions, _partitionCodeColumnAliased, CompareOperator.Equals, partitionCodeFilter);

          qry.SelectFields = fie0;

          {
            var (fir0, res, _) = Fetch(owner, executionOptions, sqlExecutionStep, col0, qry, null, false, false, 0, false);

            if (!fir0.IsSuccessState())
            {
              throw new DraritixSystemException(owner, executionOptions,
                                                 "itgenerr114",
                                                 $"Could not fetch '{col0.FullQualifiedName}'. Invalid result status '{fir0}'.");
            }

            if (res is not { Data: { } })
            {
              throw new DraritixSystemException(owner, executionOptions,
                                                 "itgenerr179",
                                                 $"Could not fetch '{col0.FullQualifiedName}'. No results.");
            }

            var outputData =
              new List<ISparseArray>(res1.Data.Count);

            var rowNumberPos = allAvailableFields.FieldsByName[PSEUDO_COLUMN_ROWNUM].Position;
            var absoluteRowNumber = 1L;

            // The initial capacity equals the number of available fields, unlike the computed sum
            // in the time-transaction branch.
            var totcnt = allAvailableFields.Fields.Count;

            foreach (var row1 in res1.Data)
            {
              var add = SparseArray.CreateWithPooling(owner, executionOptions, totcnt,
                                        allAvailableFields.Fields.Count, null);

              FillInPseudoColumnsDuringProcess(owner, executionOptions, sqlExecutionStep, add, xmlObjectDefinition, allAvailableFields, additionalResultInformation);

              var offset = 0;

              // All regular columns.
              for (var i = 0; i < _projectPlanningLineColumns.Length; i++)
              {
                add[offset] = row1[i];
                offset++;
              }

              add[rowNumberPos] = absoluteRowNumber++;

              // The match uses the planning line's STARTDATE only, so a line spanning two
              // contracts takes the contract valid on its first day.
              var date = DataUtility.ConvertToDateTime(owner, executionOptions, row1[res1.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "STARTDATE")]);

              var employeeId = DataUtility.ConvertToInt32(owner, executionOptions, row1[res1.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "EMPLOYEE_EMPLOYEEHID_ATTR")]);

              var employeePos = res.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "EMPLOYMENTORGANIZATIONS_EMPLOYMENT_EMPLOYEE_EMPLOYEEHID_ATTR");
              var startDatePos = res.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "STARTDATE");
              var endDatePos = res.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "ENDDATE");

              // Scans linearly and keeps the first organization that matches; the same null rules
              // apply as in the time-transaction join.
              foreach (var resRow in res.Data)
              {
                var currentEmployeeId = DataUtility.ConvertToInt32(owner, executionOptions, resRow[employeePos]);

                // Nullable int equality: two null employee ids compare as equal.
                if (employeeId == currentEmployeeId)
                {
                  var currentStartDate = DataUtility.ConvertToDateTime(owner, executionOptions, resRow[startDatePos]);

                  if (date                                                   >= currentStartDate)
                  {
                    var currentEndDate = DataUtility.ConvertToDateTime(owner, executionOptions, resRow[endDatePos]);

                    // Inclusive end date; a null end date leaves the period open.
                    if (date <= currentEndDate || currentEndDate == null)
                    {
                      // All regular columns.
                      for (var i = 0; i < _projectPlanningEmploymentOrganizationColumns.Length; i++)
                      {
                        // Appends the organization columns after the planning-line columns;
                        // unmatched lines keep these positions unset by this loop.
                        add[offset] = resRow[i];
                        offset++;
                      }

                      break;
                    }
                  }
                }
              }

              outputData.Add(add);
            }

            // Adds all rows in one locked call and returns.
            dataList.AddRangeLocked(owner, executionOptions, outputData);

            return true;
          }
        }
      }
    }

    // Lists each classification followed by the general ledger accounts assigned to it, per
    // scheme, combining two result sets fetched in parallel.
    if (string.Equals(requestedTable, "GLClassificationMemberAccounts", StringComparison.OrdinalIgnoreCase))
    {
      // Both fetches start at once on long-running tasks so their requests overlap.
      // CancellationToken.None means they can't be cancelled from here.
      var accountsTask =
        Task
          .Factory
          .StartNew(() => FetchGLClassificationAccounts(owner, executionOptions, sqlExecutionStep, partitionCodeFilter),
                    CancellationToken.None,
                    TaskCreationOptions.LongRunning,
                    TaskScheduler.Default);

      var membersTask =
        Task
          .Factory
          .StartNew(() => FetchGLClassificationMembers(owner, executionOptions, sqlExecutionStep, partitionCodeFilter),
                    CancellationToken.None,
                    TaskCreationOptions.LongRunning,
                    TaskScheduler.Default);

      // Index of accounts by scheme code, then classification code. These dictionaries use the
      // default string comparer, so lookups are case-sensitive, unlike the case-insensitive
      // matching in the other branches.
      var outputData = new Dictionary<string, Dictionary<string, List<(string glCode, string glName, string glBalance)>>>();

      // Wait for accounts.
      foreach (var gl in accountsTask.Result.Data)
      {
        // Reading accountsTask.Result blocks until that fetch ends, and an exception inside it
        // surfaces wrapped in an AggregateException. Account rows give scheme code, classification
        // code, account code, name and balance type at positions 0 to 4.
        var gssCode = DataUtility.ConvertToString(owner, executionOptions, gl[0]);
        var gsCode  = DataUtility.ConvertToString(owner, executionOptions, gl[1]);
        var glCode  = DataUtility.ConvertToString(owner, executionOptions, gl[2]);
        var glName  = DataUtility.ConvertToString(owner, executionOptions, gl[3]);
        var glBal   = DataUtility.ConvertToString(owner, executionOptions, gl[4]);

        // Each of the five account values must be non-empty. The first empty value aborts the
        // whole table with its own error code, and no rows are added.
        if (string.IsNullOrEmpty(gssCode))
        {
          throw new DraritixSystemException(owner, executionOptions,
                                             "itgenexl206",
                                             $"Missing scheme code.");
        }

        if (string.IsNullOrEmpty(gsCode))
        {
          throw new DraritixSystemException(owner, executionOptions,
                                             "itgenexl207",
                                             $"Missing classification code.");
        }

        if (string.IsNullOrEmpty(glCode))
        {
          throw new DraritixSystemException(owner, executionOptions,
                                             "itgenexl208",
                                             $"Missing GL account code.");
        }

        if (string.IsNullOrEmpty(glName))
        {
          throw new DraritixSystemException(owner, executionOptions,
                                             "itgenexl209",
                                             $"Missing GL account description.");
        }

        if (string.IsNullOrEmpty(glBal))
        {
          throw new DraritixSystemException(owner, executionOptions,
                                             "itgenexl210",
                                             $"Missing GL account balance type.");
        }

        // Creates the inner dictionary and the list on first use of a key. Example: two accounts
        // with the same scheme and classification end up in one list of two, in fetch order.
        if (!outputData.TryGetValue(gssCode, out var gsCodes))
        {
          gsCodes = new Dictionary<string, List<(string glCode, string glName, string glBalance)>>(1);
          outputData[gssCode] = gsCodes;
        }

        if (!gsCodes.TryGetValue(gsCode, out var gsValues))
        {
          gsValues = new List<(string glCode, string glName, string glBalance)>(1);
          gsCodes[gsCode] = gsValues;
        }

        gsValues.Add((glCode, glName, glBal));
      }

      // Wait for members.
      var outputData1 =
        new List<ISparseArray>();

      // Initial capacity for a classification row; account rows below use 15.
      const int colCnt = 11;
      var rowNumberPos = allAvailableFields.FieldsByName[PSEUDO_COLUMN_ROWNUM].Position;

      var absoluteRowNumber = 1L;

      // membersTask.Result blocks until the member fetch ends; by this point the account index is
      // complete.
      var rowRes =
        membersTask
          .Result
          .Data;

      foreach (var membersRow in rowRes)
      {
        // Member rows give scheme, code, description, depth and parent code at positions 0 to 4;
        // depth and parent code go through ConvertToInt32.
        var scheme      = DataUtility.ConvertToString(owner, executionOptions, membersRow[0]);
        var code        = DataUtility.ConvertToString(owner, executionOptions, membersRow[1]);
        var description = DataUtility.ConvertToString(owner, executionOptions, membersRow[2]);
        var depth       = DataUtility.ConvertToInt32(owner, executionOptions, membersRow[3]);
        var parentCode  = DataUtility.ConvertToInt32(owner, executionOptions, membersRow[4]);

        // Scheme, code and description must be non-empty; depth and parent code may be null.
        if (string.IsNullOrEmpty(scheme))
        {
          throw new DraritixSystemException(owner, executionOptions,
                                             "itgenexl212",
                                             $"Missing scheme code.");
        }

        if (string.IsNullOrEmpty(code))
        {
          throw new DraritixSystemException(owner, executionOptions,
                                             "itgenexl213",
                                             $"Missing classification code.");
        }

        if (string.IsNullOrEmpty(description))
        {
          throw new DraritixSystemException(owner, executionOptions,
                                             "itgenexl214",
                                             $"Missing classification description.");
        }

        // The classification row is emitted before its accounts, so each classification's accounts
        // follow it directly in the row numbering.
        var add = SparseArray.CreateWithPooling(owner, executionOptions, colCnt, allAvailableFields.Fields.Count, null);

        FillInPseudoColumnsDuringProcess(owner, executionOptions, sqlExecutionStep, add, xmlObjectDefinition, allAvailableFields, additionalResultInformation);

        var idx = 0;
        add[idx++] = scheme;
        add[idx++] = code;
        add[idx++] = description;
        add[idx++] = parentCode;
        add[idx++] = depth;

        // No accounts on this level.
        add[idx++] = null;

        add[rowNumberPos] = absoluteRowNumber++;

        outputData1.Add(add);

        // Corresponding accounts.
        if (outputData.TryGetValue(scheme, out var gss) &&
            gss.TryGetValue(code, out var accounts))
        {
          foreach (var account in accounts)
          {
            var glCode = account.glCode;
            var glDescr = account.glName;
            var glBal = account.glBalance;

            // Each account row repeats the classification's five values and then adds the account
            // code, description and balance type at positions 5 to 7.
            var add1 = SparseArray.CreateWithPooling(owner, executionOptions, 15, allAvailableFields.Fields.Count, null);

            FillInPseudoColumnsDuringProcess(owner, executionOptions, sqlExecutionStep, add1, xmlObjectDefinition, allAvailableFields, additionalResultInformation);

            var idx1 = 0;
            add1[idx1++] = scheme;
            add1[idx1++] = code;
            add1[idx1++] = description;

            add1[idx1++] = parentCode;
            add1[idx1++] = depth;

            add1[idx1++] = glCode;
            add1[idx1++] = glDescr;
            add1[idx1++] = glBal;

            add1[rowNumberPos] = absoluteRowNumber++;

            outputData1.Add(add1);
          }
        }
      }

      // The rows of every classification and account are added in one locked call.
      dataList.AddRangeLocked(owner, executionOptions, outputData1);

      return true;
    }

    // Lists the entries of divisionRecords, one row per entry with twelve values taken from its
    // Column0 to Column11 members.
    if (string.Equals(requestedTable, "UploadXMLTopics", StringComparison.OrdinalIgnoreCase))
    {
      var _offset = 0L;

      // The initial capacity comes from mapping row number 0 to an int row number.
      var dataSet = new List<ISparseArray>(ResultSet.MapLongRowNumberToIntRowNumber(owner, executionOptions, _offset));

      var rowNumberPos = allAvailableFields.FieldsByName[PSEUDO_COLUMN_ROWNUM].Position;
      var index        = 1L;

      // The lock is taken on the collection object itself. Code that changes
      // divisionRecords must lock the same object, or this enumeration can fail part
      // way.
      var technischeIdentifikatieLock =
        divisionRecords;

      // The lock is held while every row is built, so the collection can't be changed in the
      // middle of the loop by code that takes the same lock.
      lock (technischeIdentifikatieLock)
      {
        foreach (var technischeIdentificatie in divisionRecords)
        {
          // Pooled row with an initial capacity of 19 values; twelve are set here besides the row
          // number.
          var nextRow  = SparseArray.CreateWithPooling(owner, executionOptions, 19, allAvailableFields.Fields.Count, null);
          FillInPseudoColumnsDuringProcess(owner, executionOptions, sqlExecutionStep, nextRow, xmlObjectDefinition, allAvailableFields, additionalResultInformation);

          var nextPos = 0;

          nextRow[nextPos++]  = technischeIdentificatie.Column0();
          nextRow[nextPos++]  = technischeIdentificatie.Column1();
          nextRow[nextPos++]  = technischeIdentificatie.Column2();
          nextRow[nextPos++]  = technischeIdentificatie.Column3();
          nextRow[nextPos++]  = technischeIdentificatie.Column4;
          nextRow[nextPos++]  = technischeIdentificatie.Column5;
          nextRow[nextPos++]  = technischeIdentificatie.Column6();
          nextRow[nextPos++]  = technischeIdentificatie.Column7();
          nextRow[nextPos++]  = technischeIdentificatie.Column8();
          nextRow[nextPos++]  = technischeIdentificatie.Column9();
          nextRow[nextPos++]  = technischeIdentificatie.Column10();
          nextRow[nextPos++]  = technischeIdentificatie.Column11();
          nextRow[rowNumberPos] = index++;

          dataSet.Add(nextRow);
        }
      }

      // The rows are added to dataList after the lock on divisionRecords has been released.
      dataList.AddRangeLocked(owner, executionOptions, dataSet);

      return true;
    }

    // Lists the entries of xmlPathFilters, one row per entry with twenty values taken from Column0
    // to Column19.
    if (string.Equals(requestedTable, "UploadXMLTopicFragments", StringComparison.OrdinalIgnoreCase))
    {
      var _offset = 0L;

      var dataSet = new List<ISparseArray>(ResultSet.MapLongRowNumberToIntRowNumber(owner, executionOptions, _offset));

      var rowNumberPos = allAvailableFields.FieldsByName[PSEUDO_COLUMN_ROWNUM].Position;
      var index        = 1L;

      // The same lock rule applies to xmlPathFilters as to the topics
      // collection.
      var technischeSamengesteldFragmentIndentifacieLock =
        xmlPathFilters;

      // Holds the lock on xmlPathFilters for the whole enumeration.
      lock (technischeSamengesteldFragmentIndentifacieLock)
      {
        foreach (var samengesteldFragmentIndentifacie in xmlPathFilters)
        {
          // Initial capacity of 27 values; twenty are filled here besides the row number.
          var nextRow  = SparseArray.CreateWithPooling(owner, executionOptions,
                                         27,
                                         allAvailableFields.Fields.Count, null);

          FillInPseudoColumnsDuringProcess(owner, executionOptions, sqlExecutionStep, nextRow, xmlObjectDefinition, allAvailableFields, additionalResultInformation);

          var nextPos = 0;

          nextRow[nextPos++] = samengesteldFragmentIndentifacie.Column0();
          nextRow[nextPos++] = samengesteldFragmentIndentifacie.Column1();
          nextRow[nextPos++] = samengesteldFragmentIndentifacie.Column2();
          nextRow[nextPos++] = samengesteldFragmentIndentifacie.Column3();
          nextRow[nextPos++] = samengesteldFragmentIndentifacie.Column4();
          nextRow[nextPos++] = samengesteldFragmentIndentifacie.Column5();
          nextRow[nextPos++] = samengesteldFragmentIndentifacie.Column6();
          nextRow[nextPos++] = samengesteldFragmentIndentifacie.Column7();
          nextRow[nextPos++] = samengesteldFragmentIndentifacie.Column8();
          nextRow[nextPos++] = samengesteldFragmentIndentifacie.Column9();
          nextRow[nextPos++] = samengesteldFragmentIndentifacie.Column10();
          nextRow[nextPos++] = samengesteldFragmentIndentifacie.Column11();
          nextRow[nextPos++] = samengesteldFragmentIndentifacie.Column12();
          nextRow[nextPos++] = samengesteldFragmentIndentifacie.Column13();
          nextRow[nextPos++] = samengesteldFragmentIndentifacie.Column14();
          nextRow[nextPos++] = samengesteldFragmentIndentifacie.Column15();
          nextRow[nextPos++] = samengesteldFragmentIndentifacie.Column16();
          nextRow[nextPos++] = samengesteldFragmentIndentifacie.Column17();
          nextRow[nextPos++] = samengesteldFragmentIndentifacie.Column18();
          nextRow[nextPos++] = samengesteldFragmentIndentifacie.Column19();
          nextRow[rowNumberPos] = index++;

          dataSet.Add(nextRow);
        }
      }

      // Adds the fragment rows in one call once the lock is released.
      dataList.AddRangeLocked(owner, executionOptions, dataSet);

      return true;
    }

    // Lists the customers held in the connection state, one row per customer with thirteen values.
    if (String.Equals(requestedTable, "AllAdministrationCustomers", StringComparison.OrdinalIgnoreCase))
    {
      var _offset = 0L;

      var dataSet = new List<ISparseArray>(ResultSet.MapLongRowNumberToIntRowNumber(owner, executionOptions, _offset));

      var rowNumberPos = allAvailableFields.FieldsByName[PSEUDO_COLUMN_ROWNUM].Position;
      var index        = 1L;

      // The Customers reference is read once to serve as the lock. When it is null no rows are
      // added, yet the branch still returns true, so the base class is not asked.
      var aLock = GetConnectionState().Customers;

      if (aLock != null)
      {
        lock (aLock)
        {
          // Customers is read again inside the lock, and each entry's Value is used while its key
          // is ignored.
          foreach (var aKeyValue in GetConnectionState().Customers)
          {
            // Pooled row with an initial capacity of 20 values; thirteen are set here.
            var nextRow = SparseArray.CreateWithPooling(owner, executionOptions, 20, allAvailableFields.Fields.Count, null);
            FillInPseudoColumnsDuringProcess(owner, executionOptions, sqlExecutionStep, nextRow, xmlObjectDefinition, allAvailableFields, additionalResultInformation);

            var nextPos = 0;

            var customer = aKeyValue.Value;

            nextRow[nextPos++] = customer.Column0();
            nextRow[nextPos++] = customer.Column1();
            nextRow[nextPos++] = customer.Column2();
            nextRow[nextPos++] = customer.Column3();
            nextRow[nextPos++] = customer.Column4();
            nextRow[nextPos++] = customer.Column5();
            nextRow[nextPos++] = customer.Column6();
            nextRow[nextPos++] = customer.Column7();
            nextRow[nextPos++] = customer.Column8();
            nextRow[nextPos++] = customer.Column9();
            nextRow[nextPos++] = customer.Column10();
            nextRow[nextPos++] = customer.Column11();
            nextRow[nextPos++] = customer.Column12();
            nextRow[rowNumberPos] = index++;

            dataSet.Add(nextRow);
          }
        }

        // The add happens only when a customer collection exists.
        dataList.AddRangeLocked(owner, executionOptions, dataSet);
      }

      return true;
    }

    // Combines the OwnerAdministrations rows of every customer. When Customers is null, the count
    // in the trace text formats as empty.
    if (String.Equals(requestedTable, "AllAdministrations", StringComparison.OrdinalIgnoreCase))
    {
      DraritixTrace.WriteLine(owner, executionOptions,
                               $"AllAdministrations is the union of the OwnerAdministrtions of {GetConnectionState().Customers?.Count:N0} Exact Online customers.",
                               "itgenexl274");

      // The helper appends its rows to dataList directly; this branch adds nothing itself.
      RetrieveFirstActiveDivisionCustomersDataParallel(owner, executionOptions, sqlExecutionStep, "OwnerAdministrations", dataList);

      // The count reported is the full size of dataList, including any rows it held before this
      // call.
      DraritixTrace.WriteLine(owner, executionOptions,
                               $"Across these customers, there are {dataList.Count:N0} divisions.",
                               "itgenexl275");

      return true;
    }

    // Combines OwnerAdministrationClassifications across customers through the same helper that
    // writes into dataList.
    if (String.Equals(requestedTable, "AllAdministrationClassifications", StringComparison.OrdinalIgnoreCase))
    {
      DraritixTrace.WriteLine(owner, executionOptions,
                               $"AllAdministrationClassifications is the union of the OwnerAdministrationClassifications of {GetConnectionState().Customers?.Count:N0} Exact Online customers.",
                               "itgenexl276");

      RetrieveFirstActiveDivisionCustomersDataParallel(owner, executionOptions, sqlExecutionStep, "OwnerAdministrationClassifications", dataList);

      return true;
    }

    // Combines OwnerUserAdministrations across customers through the same helper.
    if (String.Equals(requestedTable, "AllUserAdministrations", StringComparison.OrdinalIgnoreCase))
    {
      DraritixTrace.WriteLine(owner, executionOptions,
                               $"AllUserAdministrations is the union of the OwnerUserAdministrations of {GetConnectionState().Customers?.Count:N0} Exact Online customers.",
                               "itgenexl277");

      RetrieveFirstActiveDivisionCustomersDataParallel(owner, executionOptions, sqlExecutionStep, "OwnerUserAdministrations", dataList);

      return true;
    }

    // Combines OwnerAdministrationAssignedTypes across customers through the same helper.
    if (String.Equals(requestedTable, "AllAdministrationAssignedTypes", StringComparison.OrdinalIgnoreCase))
    {
      DraritixTrace.WriteLine(owner, executionOptions,
                               $"AllAdministrationAssignedTypes is the union of the OwnerAdministrationAssignedTypes of {GetConnectionState().Customers?.Count:N0} Exact Online customers.",
                               "itgenexl278");

      RetrieveFirstActiveDivisionCustomersDataParallel(owner, executionOptions, sqlExecutionStep, "OwnerAdministrationAssignedTypes", dataList);

      return true;
    }

    // Combines OwnerUsers across customers through the same helper.
    if (String.Equals(requestedTable, "AllUsers", StringComparison.OrdinalIgnoreCase))
    {
      DraritixTrace.WriteLine(owner, executionOptions,
                               $"AllUsers is the union of the OwnerUsers of {GetConnectionState().Customers?.Count:N0} Exact Online customers.",
                               "itgenexl279");

      RetrieveFirstActiveDivisionCustomersDataParallel(owner, executionOptions, sqlExecutionStep, "OwnerUsers", dataList);

      return true;
    }

    // Any table name not matched above is passed on unchanged to the base provider, whose result
    // is returned.
    return base.GetDataForAddedApplicationTables(owner, executionOptions, sqlExecutionStep, requestedTable, partitionCodeFilter,
                                                 xmlObjectDefinition,
                                                 allAvailableFields, queryObject, additionalResultInformation, dataList);
  }
}
