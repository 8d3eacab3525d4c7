/*
 * Checks the referential integrity of a connection by reading its tables page by page, per
 * partition. GatherRelations collects three sources of relations: those the driver declares, those
 * stated by the vendor, and candidates found from column names. Plan counts rows and turns them
 * into calls and allowance windows. Read then runs ReadPartition for each partition, side by side
 * when there are several. Each page passes through Analyse, which counts primary keys, fills
 * shared indexes of referenced keys with hashes of carried attributes, and checks child values
 * against them; the platform is asked again live before a value counts as missing. When a table is
 * read to its end, waiting values are settled and each relation gets a verdict per partition. The
 * journal, the partition statuses and the partition works are shared by the partition threads
 * under one lock, and the results can be exported as a file, JSON, Markdown or an Excel workbook.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Basics;
using OfficeOpenXml;

namespace Draritix.Data
{
  /// <summary>
  /// Analyses the referential integrity of an opened connection: the relations between the tables and whether their values exist in the referenced tables.
  /// </summary>
  /// <remarks>
  /// <para>
  /// The relations are the ones declared by the driver, the relations added from a statement of the vendor and, when requested, the candidates found on the names of the columns. A candidate is never reported as proven.
  /// </para>
  /// <para>
  /// The tables are read one at the time per partition. Before every call the share of the allowance windows of the platform is checked; the reading waits until a window rewinds or stops when the share of the day is used.
  /// </para>
  /// </remarks>
  public sealed class RelationAnalysis
  {
    /// <summary>
    /// At least this many column names must be shared by two tables with the same primary key
    /// before they become a synonym pair; the second condition, nine tenths of the union, is
    /// applied next to it in GetSynonymCandidates.
    /// </summary>
    private const int MinimumCommonColumns = 6;
    /// <summary>
    /// Number of unanswered tables in a row that ends a partition while none of its tables is
    /// complete yet; UnansweredTable switches to the larger limit below once one table is complete,
    /// and the private Read resets the run after each table read to its end.
    /// </summary>
    private const int ConsecutiveFailuresAtStart = 5;
    /// <summary>
    /// Number of unanswered tables in a row that ends a partition once at least one of its tables
    /// was read completely.
    /// </summary>
    private const int MaximumFailuresAfterProgress = 50;
    /// <summary>
    /// Written into each relation analysis file by ToFile as FormatVersion.
    /// </summary>
    private const int FileFormatVersion = 1;

    /// <summary>
    /// Minimum number of rows a table must hold before its key or a comparison with another table is judged.
    /// </summary>
    public const int MinimumRowsForEvidence = 50;

    /// <summary>
    /// Splits a table name into a stem and one trailing suffix Bulk, Sync or Read, ignoring case;
    /// the lazy stem removes only the last suffix, so OrdersBulkSync gives the stem OrdersBulk and
    /// pairs with OrdersBulk, not with Orders.
    /// </summary>
    private static readonly Regex SuffixPattern = new Regex("^(?<stem>.+?)(Bulk|Sync|Read)$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);

    /// <summary>
    /// The owner and execution options are passed to every exception and trace line the analysis
    /// writes.
    /// </summary>
    private readonly GlobalState _owner;
    private readonly ExecutionOptions _executionOptions;
    /// <summary>
    /// The driver side of the analysis: tables, partitions, allowances, row counts, pages and
    /// single-row lookups all come through this host.
    /// </summary>
    private readonly IRelationAnalysisHost _host;

    // Whether the pages read are kept in the HTTP disk cache of the driver.
    private bool _cache;
    /// <summary>
    /// Every timestamp, completion time and wait between allowance windows goes through this clock,
    /// so a test clock controls both the time read and the sleeping.
    /// </summary>
    private readonly IRelationAnalysisClock _clock;

    // The tables of the connection by full name, gathered with the relations.
    private Dictionary<string, RelationTableInfo> _tables;
    /// <summary>
    /// Set at the start of the first GatherRelations; after that every caller gets the same
    /// relation list back without a new gathering.
    /// </summary>
    private bool _gathered;

    /// <summary>
    /// Shared and changeable: ApplyFile overwrites its values, and each partition's AllowanceGate
    /// is given these settings when GetPartitionWork builds it.
    /// </summary>
    private readonly RelationAnalysisSettings _settings;
    /// <summary>
    /// Guards _journal, _works and _partitions, which the partition threads started by Read reach
    /// at the same time.
    /// </summary>
    private readonly object _gate = new object();
    /// <summary>
    /// Relations in the order they were added: those declared by the driver, then the name
    /// candidates, then relations added later by AddStatement.
    /// </summary>
    private readonly List<AnalysedRelation> _relations = new List<AnalysedRelation>();
    /// <summary>
    /// One work state per partition code, ignoring case; GetPartitionWork builds it, and it stays
    /// after reading so key results, table statuses and synonyms can still be read.
    /// </summary>
    private readonly Dictionary<string, PartitionWork> _works = new Dictionary<string, PartitionWork>(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Partition statuses by code, ignoring case; created on first use by WithRelationStatus and
    /// read only as copies.
    /// </summary>
    private readonly Dictionary<string, RelationPartitionStatus> _partitions = new Dictionary<string, RelationPartitionStatus>(StringComparer.OrdinalIgnoreCase);

    // Number of rows per partition and table read, counted when planning.
    private readonly Dictionary<string, RelationCount> _counts = new Dictionary<string, RelationCount>(StringComparer.OrdinalIgnoreCase);

    // Synonym candidates, computed on demand.
    private List<(string TableA, string TableB, List<string> Signals)> _synonyms;
    /// <summary>
    /// Full names of the tables in any synonym candidate pair; NotTestableTableComplete keeps the
    /// key sets only for these tables.
    /// </summary>
    private HashSet<string> _synonymTables;

    /// <summary>
    /// The journal entries, oldest first; Journal adds to it and GetJournal copies it, both under
    /// _gate.
    /// </summary>
    private readonly List<RelationAnalysisEvent> _journal = new List<RelationAnalysisEvent>();

    /// <summary>
    /// Creates the analysis for an opened connection.
    /// </summary>
    /// <param name="owner">The connection.</param>
    /// <param name="executionOptions">The options of the execution, for logging.</param>
    /// <param name="host">The driver connection.</param>
    /// <param name="settings">The settings.</param>
    /// <param name="clock">The clock, defaulting to the system clock.</param>
    public RelationAnalysis(
      GlobalState            owner,
      ExecutionOptions       executionOptions,
      IRelationAnalysisHost  host,
      RelationAnalysisSettings settings,
      IRelationAnalysisClock clock = null)
    {
      // The owner is checked first because the other exceptions are raised with it; for a missing
      // owner the exception gets a state made by GlobalState.ForAuto instead.
      _owner           = owner           ?? throw new DraritixSystemException(GlobalState.ForAuto(nameof(RelationAnalysis), ".ctor"), executionOptions, "itgenrla001", "Missing owner for the Relation Analysis.");
      _executionOptions = executionOptions;
      _host            = host            ?? throw new DraritixSystemException(owner, executionOptions, "itgenrla001", "Missing connection for the Relation Analysis.");
      _settings        = settings        ?? throw new DraritixSystemException(owner, executionOptions, "itgenrla001", "Missing settings for the Relation Analysis.");
      // Without a clock the system clock is used.
      _clock           = clock           ?? new RelationSystemClock();

      // Each share is the fraction of a platform window's limit the analysis may spend, such as
      // 0.75 of 1000 calls giving 750 calls; a value below 0 or above 1 stops the construction
      // with itgenrla006.
      if (settings.MinuteShare is < 0 or > 1 || settings.HourShare is < 0 or > 1 || settings.DayShare is < 0 or > 1)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenrla006",
          "A share of an allowance is a fraction between 0 and 1, such as 0.75 for 75 %.");
      }
    }

    /// <summary>
    /// The settings of the analysis.
    /// </summary>
    public RelationAnalysisSettings Settings => _settings;

    /// <summary>
    /// Listens to the reading journal as it grows.
    /// </summary>
    public Action<RelationAnalysisEvent> JournalListener { get; set; }

    /// <summary>
    /// The relations known for the opened connection.
    /// </summary>
    public IReadOnlyList<AnalysedRelation> Relations => _relations;

    /// <summary>
    /// The plan computed by the last call to <see cref="Plan" />, or <c>null</c> when no plan was made yet.
    /// </summary>
    public RelationAnalysisPlan LastPlan { get; private set; }

    /// <summary>
    /// Analyses a page of rows of a table of a partition: counts the keys, indexes the referenced values and checks the values of the relations of which the table is the child.
    /// </summary>
    /// <param name="partition">The partition.</param>
    /// <param name="tableName">Full name of the table.</param>
    /// <param name="columnNames">The columns of the rows.</param>
    /// <param name="rows">The rows.</param>
    public void Analyse(string partition, string tableName, IReadOnlyList<string> columnNames, IReadOnlyList<object[]> rows)
    {
      // Gets the work of the partition, building it when it does not exist yet, so Analyse also
      // works when called directly without Read.
      PartitionWork work = GetPartitionWork(partition);

      // Only tables at either end of a selected relation have a TableWork in the partition, so any
      // other table name is refused with itgenrla003.
      if (!work.Tables.TryGetValue(tableName, out TableWork table))
      {
        throw new DraritixSystemException(_owner, _executionOptions,
          "itgenrla003", "The connection has no table '" + tableName + "' to analyse.");
      }

      // When the columns of this page differ in count or names from those the positions were
      // resolved against, the name-to-position map and the child column positions of the open
      // relations of this table are rebuilt before any row is read.
      if (table.Columns.Count != columnNames.Count || !table.Columns.SequenceEqual(columnNames, StringComparer.OrdinalIgnoreCase))
      {
        table.Columns     = columnNames;
        table.ColumnIndex = columnNames.Select((d, e) => (Name: d, Index: e)).ToDictionary(x => x.Name, x => x.Index, StringComparer.OrdinalIgnoreCase);

        ResolveTableIndices(work, table);
      }

      // The first page after a reset gets number 1; CountKeys and IndexParentPage compare these
      // numbers to tell a key twice on one page from a key repeated on a later page.
      table.Page++;
      table.RowsRead += rows.Count;

      // Pages are only counted as cached while ApplyCacheSettings left the HTTP disk cache
      // switched on.
      if (_cache)
      {
        table.PagesInCache++;
      }

      long page = table.Page;

      // The keys are counted for every page, also when no relation uses the table as parent; they
      // feed the key verdict and the synonym comparison.
      CountKeys(table, rows, page);

      // Parent indices are filled before the child checks of the same page, so in a table
      // referring to itself a value whose referenced row is on the same page is already found.
      foreach (ParentIndex index in work.Indices.Values.Where(d => string.Equals(d.ParentTable, tableName, StringComparison.OrdinalIgnoreCase)))
      {
        IndexParentPage(work, table, index, rows, page);
      }

      // Only open relations whose child table is this one are checked; a refuted or settled
      // relation costs no further work on later pages.
      foreach (RelationWork relationWork in work.Relations.Where(d => !d.Abandoned && string.Equals(d.Analysed.ChildTable, tableName, StringComparison.OrdinalIgnoreCase)))
      {
        AnalysedPage(work, relationWork, rows, page);
      }
    }

    /// <summary>
    /// Asks the platform again whether the referenced row of a value exists.
    /// </summary>
    /// <param name="partition">The partition.</param>
    /// <param name="relation">The relation.</param>
    /// <param name="referencedValues">The values of the referenced columns.</param>
    /// <param name="carriedHashes">The hashes of the carried attributes, or <c>null</c>.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>The result of the check.</returns>
    public RelationCheckResult CheckAgain(string partition, AnalysedRelation relation, IReadOnlyList<object> referencedValues, IReadOnlyList<ulong> carriedHashes, CancellationToken cancellationToken)
    {
      PartitionWork work = GetPartitionWork(partition);

      // The relation is matched by reference to the AnalysedRelation instance, not by its id, so
      // another object with the same id is not found and itgenrla004 is raised.
      RelationWork relationWork = work.Relations.FirstOrDefault(d => ReferenceEquals(d.Analysed, relation));

      if (relationWork == null)
      {
        throw new DraritixSystemException(_owner, _executionOptions,
          "itgenrla004", "The relation '" + relation.Id + "' is not selected for analysis.");
      }

      // A null list of carried hashes becomes an empty one, so only whether the referenced row
      // exists is checked.
      return CheckParentRow(work, relationWork, referencedValues, carriedHashes ?? Array.Empty<ulong>(), cancellationToken);
    }

    /// <summary>
    /// Asks the driver for the referenced row of one key and compares the carried attributes by
    /// hash. The gate is passed first, judged on the calls of the last live check. Afterwards the
    /// calls are added to the partition total and to the gate. CallsLastPage is set to at least 1,
    /// so the next page read consults the gate even when this check cost nothing.
    /// </summary>
    private RelationCheckResult CheckParentRow(PartitionWork work, RelationWork relationWork, IReadOnlyList<object> referencedValues, IReadOnlyList<ulong> carriedHashes, CancellationToken cancellationToken)
    {
      WaitForAllowance(work, cancellationToken, true);

      RelationTableInfo parent = GetTable(relationWork.Analysed.ParentTable);

      // The parent columns of the carried attributes are asked for in the relation's order; the
      // loop below pairs row[n] with carriedHashes[n] by position.
      IReadOnlyList<string> carriedColumns = relationWork.Analysed.CarriedAttributes.Select(m => m.ParentColumnName).ToArray();

      object[] row = _host.FindRow(work.Partition, parent, relationWork.Analysed.ParentColumns, referencedValues, carriedColumns, out int callsMade);

      work.CallsMade     += callsMade;
      work.CallsLastPage  = Math.Max(callsMade, 1);
      work.LimitGate.RegisterCalls(_host.GetAllowances(work.Partition), callsMade);
      work.CallsLastCheck = callsMade;

      relationWork.Result.LiveChecks++;

      RelationCheckResult result;

      // A null row means the driver found no row for these referenced values.
      if (row == null)
      {
        result = RelationCheckResult.Missing;
      }
      else
      {
        result = RelationCheckResult.Exists;

        // Only as many positions as both lists hold are compared, and the first different hash
        // gives AttributeDiffers; for example carried hashes [h1, h2] against row values hashing
        // to [h1, h3] give AttributeDiffers at n = 1.
        for (int n = 0; n < carriedHashes.Count && n < row.Length; n++)
        {
          if (TableKeyComparison.ToHashCode(row[n], relationWork.KeyIsCaseSensitive) != carriedHashes[n])
          {
            result = RelationCheckResult.AttributeDiffers;

            break;
          }
        }
      }

      Journal("live-check", work.Partition, relationWork.Analysed.ParentTable, relationWork.Analysed.Id, null, callsMade, $"Asked again live: {result}.");

      return result;
    }

    /// <summary>
    /// Adds the key of each row of a parent page to a shared index, together with the hashes of
    /// that index's carried attribute columns. A key seen before makes the index not unique when it
    /// comes back on the same page or with other carried hashes. The same key on a later page with
    /// the same hashes passes, as a row that moved between pages. Only the first conflict is
    /// reported, through ParentKeyNotUnique.
    /// </summary>
    private void IndexParentPage(PartitionWork work, TableWork table, ParentIndex index, IReadOnlyList<object[]> rows, long page)
    {
      // Positions are looked up by name on every page, since the columns of the page may have
      // changed since the last one.
      int[] keyIndices     = index.ParentColumns.Select(h => table.ColumnIndex[h]).ToArray();
      int[] carriedIndices = index.CarriedAttributeColumns.Select(m => table.ColumnIndex[m]).ToArray();

      var key = new object[keyIndices.Length];

      foreach (object[] row in rows)
      {
        for (int q = 0; q < keyIndices.Length; q++)
        {
          key[q] = row[keyIndices[q]];
        }

        // Rows for which Canonicalise gives null have no usable key and are left out of the index,
        // so no child value can match them.
        string keyValue = TableKeyComparison.Canonicalise(key, index.CaseSensitive);

        if (keyValue == null)
        {
          continue;
        }

        // The hashes follow the order of the index's CarriedAttributeColumns;
        // HashCarriedAttributesEqual reaches them through each relation's
        // CarriedAttributeTargetIndices.
        ulong[] hashes = carriedIndices.Length == 0
          ? Array.Empty<ulong>()
          : carriedIndices.Select(r => TableKeyComparison.ToHashCode(row[r], index.CaseSensitive)).ToArray();

        // The first occurrence of a key stores the page it was seen on together with its carried
        // hashes.
        if (!index.EntryByKey.TryGetValue(keyValue, out var entry))
        {
          index.EntryByKey[keyValue] = (page, hashes);
        }
        else if ((entry.Item1 == page || !entry.Item2.AsSpan().SequenceEqual(hashes)) && !index.NotUnique)
        {
          index.NotUnique        = true;
          index.NotUniqueExample = keyValue;

          ParentKeyNotUnique(work, index);
        }
      }
    }

    /// <summary>
    /// Marks each open non-textual relation that uses this index as having a referenced key that is
    /// not unique, and adds the first example key as an exception. With early refutation each of
    /// these relations is settled at once as Contradicted. Textual relations are left out here.
    /// </summary>
    private void ParentKeyNotUnique(PartitionWork partitionWork, ParentIndex index)
    {
      foreach (RelationWork relationWork in partitionWork.Relations.Where(d => !d.Abandoned && d.Index == index && d.Analysed.Kind != RelationKind.Textual))
      {
        relationWork.Result.ParentKeyNotUnique = true;
        // This exception has no row id, because the conflict is found in the referenced table and
        // not on a child row.
        relationWork.Result.Exceptions.Add(new RelationException(null, index.NotUniqueExample ?? string.Empty,
                                             "The referenced key is not unique."));

        if (Settings.EarlyRefutation)
        {
          ContradictedNotTestable(partitionWork, relationWork, "The referenced key is not unique.");
        }
      }
    }

    /// <summary>
    /// Checks the child values of one page for one relation. The child columns of each row are
    /// joined into a canonical key. Empty keys are skipped, textual relations only collect the key
    /// for GatherFoundIn, and other relations count distinct values and pass the key, the carried
    /// hashes and the row id to HandleKeyValue. The loop stops as soon as the relation is refuted.
    /// </summary>
    private void AnalysedPage(
      PartitionWork        partitionWork,
      RelationWork        relationWork,
      IReadOnlyList<object[]> rows,
      long                page)
    {
      RelationWork  relationWork1 = relationWork;
      var analysisResult = relationWork1.Result;

      // The values of a textual relation are gathered per child table and counted per referenced table once every table is read.

      bool evaluateCondition = relationWork1.Analysed.Kind == RelationKind.Textual;

      // GetPartitionWork puts each textual relation into a TextualChildTable, so First finds the
      // group that holds this relation.
      TextualChildTable childTable = evaluateCondition
        ? partitionWork.TextualChildTables.First(d => d.Relations.Contains(relationWork1))
        : null;

      var key   = new object[relationWork1.ChildColumnIndices.Length];
      // The parent of every selected relation got a TableWork in GetPartitionWork, so this lookup
      // finds it.
      TableWork parentTable1 = partitionWork.Tables[relationWork1.Analysed.ParentTable];

      foreach (object[] row in rows)
      {
        // Rows counts every row of the child table, also those with an empty key, so Rows minus
        // FilledValues is the number of empty foreign keys.
        analysisResult.Rows++;

        for (int i = 0; i < relationWork1.ChildColumnIndices.Length; i++)
        {
          key[i] = row[relationWork1.ChildColumnIndices[i]];
        }

        string filledKey = TableKeyComparison.Canonicalise(key, relationWork1.KeyIsCaseSensitive);

        if (filledKey == null)
        {
          // Empty foreign keys are a business decision.

          continue;
        }

        analysisResult.FilledValues++;

        if (evaluateCondition)
        {
          childTable?.ChildValues.Add(filledKey);

          continue;
        }

        // FilledValues holds the distinct keys of this relation in this partition; DistinctValues
        // grows only the first time a key is seen. Example: keys 7, 7 and 9 give a FilledValues
        // count of 3 and DistinctValues of 2.
        if (relationWork1.FilledValues.Add(filledKey))
        {
          analysisResult.DistinctValues++;
        }

        ulong[] carriedAttributeHashes = relationWork1.CarriedAttributeIndices.Length > 0
          ? relationWork1.CarriedAttributeIndices.Select(i => TableKeyComparison.ToHashCode(row[i], relationWork1.KeyIsCaseSensitive)).ToArray()
          : Array.Empty<ulong>();

        // A row id is kept only when the child table has a one-column primary key that was read;
        // it labels the exception in the reports, and otherwise the exception shows the referenced
        // value.
        string rowId = relationWork1.IdIndex < 0
          ? null
          : TableKeyComparison.Canonicalise(row[relationWork1.IdIndex], false);

        // The key array is reused for the next row, so a clone is passed on; a PotentialException
        // may keep these raw values until the parent table is complete.
        HandleKeyValue(partitionWork, relationWork1, parentTable1, filledKey, (object[])key.Clone(), carriedAttributeHashes, rowId);

        if (relationWork1.Abandoned)
        {
          // Refuted: a following value would change nothing.

          break;
        }
      }

      // A relation refuted during this page drops its buffered values at once, since they no
      // longer change its verdict.
      if (relationWork1.Abandoned)
      {
        relationWork1.FilledValues.Clear();
        relationWork1.PotentialExceptions.Clear();
      }
    }

    /// <summary>
    /// Decides what one child key value means. Found in the parent index: fine, unless the carried
    /// attributes differ. Found to exist by an earlier live check (kept in NotFound): nothing to
    /// do. Parent read completely, or early refutation allowed for a relation between two different
    /// tables: reported now, which checks it live. Otherwise the value waits as a potential
    /// exception until the parent table is complete.
    /// </summary>
    private void HandleKeyValue(
      PartitionWork    partitionWork,
      RelationWork     relationWork,
      TableWork        parentTable,
      string           keyValue,
      object[]         rawValues,
      ulong[]          carriedAttributeHashes,
      string rowId)
    {
      if (relationWork.Index.EntryByKey.TryGetValue(keyValue, out var carried))
      {
        // Found: confirmed when every carried attribute is the same.

        if (carriedAttributeHashes.Length > 0 && !HashCarriedAttributesEqual(relationWork, carried.Item2, carriedAttributeHashes))
        {
          ReportException(partitionWork, relationWork, keyValue, rawValues, carriedAttributeHashes, rowId, true);
        }

        return;
      }

      // ReportException adds a key here when the live check found its referenced row, so these
      // keys are skipped without another call to the platform.
      if (relationWork.NotFound.Contains(keyValue))
      {
        return;
      }

      // A table referring to itself is kept out of early refutation: while it is being read, its
      // own later pages may still hold the referenced key.
      if (parentTable.Complete || (Settings.EarlyRefutation && !relationWork.EarlyRefutationSuspended && !string.Equals(relationWork.Analysed.ChildTable, relationWork.Analysed.ParentTable, StringComparison.OrdinalIgnoreCase)))
      {
        ReportException(partitionWork, relationWork, keyValue, rawValues, carriedAttributeHashes, rowId, false);

        return;
      }

      // Each key waits once; the raw values and row id of its first occurrence are kept for the
      // live check and the report.
      if (!relationWork.PotentialExceptions.TryGetValue(keyValue, out PotentialException potential))
      {
        potential                  = new PotentialException(rawValues, rowId);
        relationWork.PotentialExceptions[keyValue] = potential;
      }

      if (carriedAttributeHashes.Length > 0)
      {
        // The carried hashes are folded into one value by xor and multiply, so each different
        // combination of carried values for this key is kept once; a second combination adds a
        // second entry, and FindPotentialExceptions checks every entry.
        ulong h = 14695981039346656037UL;

        foreach (ulong value in carriedAttributeHashes)
        {
          h = (h ^ value) * 1099511628211UL;
        }

        potential.ChildValueHashes[h] = carriedAttributeHashes;
      }
    }

    /// <summary>
    /// Compares the child's carried hashes with the hashes stored for the parent key, through the
    /// positions in CarriedAttributeTargetIndices. A position of -1, or one outside the stored
    /// hashes, counts as a difference. Example: target positions [1, 0], parent hashes [p0, p1] and
    /// child hashes [p1, p0] are equal.
    /// </summary>
    private bool HashCarriedAttributesEqual(RelationWork relationWork, ulong[] parentValues, ulong[] childValues)
    {
      for (int i = 0; i < childValues.Length; i++)
      {
        int parentIndex = relationWork.CarriedAttributeTargetIndices[i];

        if (parentIndex < 0 || parentIndex >= parentValues.Length || parentValues[parentIndex] != childValues[i])
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Confirms a suspected exception with a live check before counting it. The value found live
    /// counts as moved while reading, not as an exception, and is remembered so it is not asked
    /// again. A confirmed one is counted either as missing or as differing, kept as an example, and
    /// with early refutation it refutes the relation.
    /// </summary>
    private void ReportException(
      PartitionWork    partitionWork,
      RelationWork     relationWork,
      string           keyValue,
      object[]         rawValues,
      ulong[]          carriedAttributeHashes,
      string rowId,
      bool             differentAttributeValue)
    {
      // The dedupe key is the key value alone for a missing row, or the key value plus the carried
      // hashes for a differing attribute, so one key counts once as missing and once for each
      // different set of attributes; key K with hashes 11 and 12 gives K|11,12.
      string exceptionKey = differentAttributeValue
        ? keyValue + "|" + string.Join(",", carriedAttributeHashes)
        : keyValue;

      // A key already confirmed under this dedupe key is neither checked live nor counted again.
      if (relationWork.ExceptionsKeys.Contains(exceptionKey))
      {
        return;
      }

      // The live check is given CancellationToken.None, so it is not cancelled from here; it still
      // passes the allowance gate and may throw AllowanceReached, which ends the partition as
      // Stopped.
      RelationCheckResult result = CheckParentRow(partitionWork, relationWork, rawValues, carriedAttributeHashes, CancellationToken.None);

      if (result == RelationCheckResult.Exists)
      {
        // The row exists: the value moved while reading, which is no proven exception.

        relationWork.Result.ValuesMovedWhileReading++;
        // The key joins NotFound so HandleKeyValue and FindPotentialExceptions skip its later
        // occurrences without asking the platform again.
        relationWork.NotFound.Add(keyValue);

        // Once MaximumMovedValues values were found live, early refutation stops for this
        // relation, and later suspects wait for the complete parent table instead of each costing
        // a live check.
        if (relationWork.Result.ValuesMovedWhileReading >= Settings.MaximumMovedValues)
        {
          relationWork.EarlyRefutationSuspended = true;
        }

        return;
      }

      // Counted from here on under its dedupe key, so the counters below grow once per key or
      // key-and-attribute combination.
      relationWork.ExceptionsKeys.Add(exceptionKey);

      string   reason;

      if (result == RelationCheckResult.AttributeDiffers)
      {
        relationWork.Result.ValuesWithDifferingAttribute++;

        reason = "A carried attribute differs from that of the referenced row.";
      }
      else
      {
        relationWork.Result.ValuesWithoutParent++;

        reason = "The referenced row does not exist.";
      }

      // At most 20 examples are kept per relation and partition, while ValuesWithoutParent and
      // ValuesWithDifferingAttribute keep counting all of them.
      if (relationWork.Result.Exceptions.Count < 20)
      {
        relationWork.Result.Exceptions.Add(new RelationException(rowId, keyValue, reason));
      }

      if (Settings.EarlyRefutation)
      {
        ContradictedNotTestable(partitionWork, relationWork, reason);
      }
    }

    /// <summary>
    /// Settles a relation as Contradicted at the first confirmed exception: it is marked abandoned,
    /// so no later page checks it, and its buffered values are dropped. AnalysedPage and
    /// FindPotentialExceptions check Abandoned after each report to stop their loops.
    /// </summary>
    private void ContradictedNotTestable(PartitionWork partitionWork, RelationWork relationWork, string reason)
    {
      relationWork.Abandoned = true;
      relationWork.Result.Verdict = RelationVerdict.Contradicted;
      relationWork.Result.StoppedAtFirstException = true;

      relationWork.FilledValues.Clear();
      relationWork.PotentialExceptions.Clear();

      Journal("refuted", partitionWork.Partition, relationWork.Analysed.ChildTable, relationWork.Analysed.Id, null, 0,
        reason + " Stopped at the first confirmed exception.");
    }

    /// <summary>
    /// Runs when a table was read to its end. The table is marked complete, its number of distinct
    /// keys stored, and completion times stamped on the relations using it as child or parent. Then
    /// the waiting values of relations whose parent this table is are settled, each open relation
    /// gets the verdict the table states allow, and the textual groups are counted.
    /// </summary>
    private void NotTestableTableComplete(PartitionWork partitionWork, TableWork completeTable)
    {
      TableWork table = completeTable;

      DateTime now = _clock.UtcNow;

      table.Complete     = true;
      table.CompletedUtc = now;

      // DistinctKeys is taken from the key set before it may be dropped below; a table whose key
      // was never counted gets 0.
      table.DistinctKeys = table.Keys?.Count ?? 0;

      // The keys are only retained for the tables which are compared as synonyms.

      if (!SynonymTables().Contains(table.Info.FullName))
      {
        table.Keys = null;
      }

      Journal("table-complete", partitionWork.Partition, table.Info.FullName, null, table.Page, 0,
        $"'{table.Info.FullName}' is read completely: {table.RowsRead:N0} rows in {table.Page:N0} pages.");

      foreach (RelationWork relationWork in partitionWork.Relations)
      {
        if (string.Equals(relationWork.Analysed.ChildTable, table.Info.FullName, StringComparison.OrdinalIgnoreCase))
        {
          relationWork.Result.ChildCompleteUtc = now;
        }

        if (string.Equals(relationWork.Analysed.ParentTable, table.Info.FullName, StringComparison.OrdinalIgnoreCase))
        {
          relationWork.Result.ParentCompleteUtc = now;
          // ParentRows is the number of rows read in this reading of the referenced table, not a
          // count of the driver.
          relationWork.Result.ParentRows        = table.RowsRead;
        }
      }

      foreach (RelationWork parentRelation in partitionWork.Relations.Where(
        d => !d.Abandoned && d.Analysed.Kind != RelationKind.Textual && string.Equals(d.Analysed.ParentTable, table.Info.FullName, StringComparison.OrdinalIgnoreCase)))
      {
        // Waiting values can only be settled now: with the referenced table complete, a key still
        // not in the index is missing for certain, apart from a live check.
        FindPotentialExceptions(partitionWork, parentRelation);
      }

      foreach (RelationWork relationWork in partitionWork.Relations.Where(d => !d.Abandoned))
      {
        NotTestableRelationIfPossible(partitionWork, relationWork);
      }

      GatherFoundIn(partitionWork);
    }

    /// <summary>
    /// Settles the waiting values of a relation once its referenced table is complete. A value now
    /// in the index is checked on each kept combination of carried hashes and reported at the first
    /// difference; a value still missing is reported unless a live check already found it. The
    /// entries are copied first, because a report can refute the relation, which clears
    /// PotentialExceptions during the loop.
    /// </summary>
    private void FindPotentialExceptions(PartitionWork partitionWork, RelationWork relationWork)
    {
      foreach (KeyValuePair<string, PotentialException> potential in relationWork.PotentialExceptions.ToList())
      {
        if (relationWork.Abandoned)
        {
          break;
        }

        // Found once the referenced table was read further.

        if (relationWork.Index.EntryByKey.TryGetValue(potential.Key, out var match))
        {
          foreach (ulong[] childValues in potential.Value.ChildValueHashes.Values)
          {
            if (!HashCarriedAttributesEqual(relationWork, match.Item2, childValues))
            {
              ReportException(partitionWork, relationWork, potential.Key, potential.Value.RawValues, childValues, potential.Value.RowId, true);

              // Only the first different combination is reported for a key; the others would only
              // repeat the same refutation.
              break;
            }
          }

          continue;
        }

        if (!relationWork.NotFound.Contains(potential.Key))
        {
          ReportException(partitionWork, relationWork, potential.Key, potential.Value.RawValues,
            potential.Value.ChildValueHashes.Values.FirstOrDefault() ?? Array.Empty<ulong>(), potential.Value.RowId, false);
        }
      }

      // Whatever was reported or found, nothing waits any more once the referenced table is
      // complete.
      relationWork.PotentialExceptions.Clear();
    }

    /// <summary>
    /// Gives a non-textual open relation its verdict as far as the table states allow. An empty
    /// referenced table or an empty child column settles it as NotTestable even while the other
    /// table is unread. Otherwise both tables must be complete; then a referenced key that is not
    /// unique, or any confirmed exception, gives Contradicted, and anything else gives Confirmed,
    /// or ConfirmedCandidate for a name candidate.
    /// </summary>
    private void NotTestableRelationIfPossible(PartitionWork partitionWork, RelationWork relationWork)
    {
      if (relationWork.Abandoned || relationWork.Analysed.Kind == RelationKind.Textual)
      {
        return;
      }

      TableWork childTable1 = partitionWork.Tables[relationWork.Analysed.ChildTable];

      TableWork parentTable1 = partitionWork.Tables[relationWork.Analysed.ParentTable];

      RelationPartitionResult analysisResult = relationWork.Result;

      // Example: a complete referenced table that answered 0 rows makes every relation to it
      // NotTestable, whether or not its child was read.
      if (parentTable1.Complete && parentTable1.RowsRead == 0)
      {
        VerdictNotTestable(partitionWork, relationWork, RelationVerdict.NotTestable,
          "The referenced table answers no rows.");

        return;
      }

      // FilledValues counts the rows with a non-empty key; zero after a complete child reading
      // leaves nothing to check.
      if (childTable1.Complete && analysisResult.FilledValues == 0)
      {
        VerdictNotTestable(partitionWork, relationWork, RelationVerdict.NotTestable,
          "The column has no filled value.");

        return;
      }

      if (!childTable1.Complete || !parentTable1.Complete)
      {
        return;
      }

      // A not-unique key found on the index, also without early refutation, makes the relation
      // Contradicted even when every value was found.
      if (relationWork.Index.NotUnique || analysisResult.ParentKeyNotUnique)
      {
        analysisResult.ParentKeyNotUnique = true;

        VerdictNotTestable(partitionWork, relationWork, RelationVerdict.Contradicted,
          "The referenced key is not unique.");

        return;
      }

      if (analysisResult.ValuesWithoutParent > 0 || analysisResult.ValuesWithDifferingAttribute > 0)
      {
        VerdictNotTestable(partitionWork, relationWork, RelationVerdict.Contradicted,
          "A value has no referenced row or another carried attribute.");

        return;
      }

      VerdictNotTestable(partitionWork, relationWork,
        relationWork.Analysed.Kind == RelationKind.Candidate ? RelationVerdict.ConfirmedCandidate : RelationVerdict.Confirmed,
        "Every filled value has a referenced row.");
    }

    /// <summary>
    /// Sets the final verdict and reason, closes the relation and frees its buffers; the journal
    /// entry is filed under the child table.
    /// </summary>
    private void VerdictNotTestable(PartitionWork partitionWork, RelationWork relationWork, RelationVerdict verdict, string reason)
    {
      relationWork.Abandoned = true;
      relationWork.Result.Verdict = verdict;
      relationWork.Result.Reason = reason;

      relationWork.FilledValues.Clear();
      relationWork.PotentialExceptions.Clear();

      Journal("verdict", partitionWork.Partition, relationWork.Analysed.ChildTable, relationWork.Analysed.Id, null, 0, verdict + ": " + reason);
    }

    /// <summary>
    /// Counts the values of textual relations once a child table and every table its relations
    /// refer to are complete. Each value is looked up in each relation's parent index; a value can
    /// count for several tables, and values found in none are counted once for the whole group.
    /// Example: values a, b and c, with the first referenced table holding a and the second holding
    /// a and b, give 1, 2 and 1 in none. Completed makes each group run once.
    /// </summary>
    private void GatherFoundIn(PartitionWork partitionWork)
    {
      foreach (TextualChildTable group in partitionWork.TextualChildTables.Where(e => !e.Completed))
      {
        if (!partitionWork.Tables[group.FullName].Complete)
        {
          continue;
        }

        if (group.Relations.Any(j => !partitionWork.Tables[j.Analysed.ParentTable].Complete))
        {
          continue;
        }

        group.Completed = true;

        long foundInNone = 0;
        var foundIn = group.Relations.ToDictionary(d => d, d => 0L);

        foreach (string value in group.ChildValues)
        {
          bool isMatched = false;

          foreach (RelationWork relation in group.Relations)
          {
            if (relation.Index.EntryByKey.ContainsKey(value))
            {
              foundIn[relation]++;
              isMatched = true;
            }
          }

          if (!isMatched)
          {
            foundInNone++;
          }
        }

        foreach (RelationWork relation in group.Relations)
        {
          // Every relation of the group gets the same DistinctValues and FoundInNone, taken from
          // the values the group shares.
          relation.Result.DistinctValues = group.ChildValues.Count;
          relation.Result.FoundInNone    = foundInNone;

          relation.Result.FoundIn.Add(new RelationFoundIn(relation.Analysed.ParentTable, foundIn[relation]));

          // Textual relations are never Confirmed here: they end as EmptyColumn or NotTestable,
          // with the counts per referenced table as their result.
          VerdictNotTestable(partitionWork, relation,
            relation.Result.FilledValues == 0 ? RelationVerdict.EmptyColumn : RelationVerdict.NotTestable,
            relation.Result.FilledValues == 0 ? "The column has no filled value." : "The values are counted per referenced table and in none.");
        }
      }
    }

    /// <summary>
    /// Final pass after the reading of a partition ends normally: gives the verdicts still possible
    /// and counts the textual groups not yet counted.
    /// </summary>
    private void VerdictNotTestablePartitions(PartitionWork work)
    {
      foreach (RelationWork relationWork in work.Relations.Where(d => !d.Abandoned))
      {
        NotTestableRelationIfPossible(work, relationWork);
      }

      GatherFoundIn(work);
    }

    /// <summary>
    /// The options of the HTTP disk cache of the connection.
    /// </summary>
    /// <returns>The options, or <c>null</c> when the driver has no HTTP disk cache.</returns>
    public RelationCacheSettings GetCacheSettings() => _host.GetCacheSettings();

    /// <summary>
    /// The allowances of the platform for a partition.
    /// </summary>
    /// <param name="partition">The partition, or <c>null</c> for the first partition to analyse.</param>
    /// <returns>The allowances.</returns>
    public IReadOnlyList<RelationAllowance> GetAllowances(string partition = null)
    {
      // Without a partition the first partition to analyse is used, else the first default
      // partition of the driver; First throws when the driver has no partition at all.
      string code = partition ?? GetPartitionsToAnalyse().FirstOrDefault() ?? _host.GetPartitions().First();

      return _host.GetAllowances(code);
    }

    /// <summary>
    /// Writes all settings affecting the selection, the allowance shares and the cache to the
    /// trace, with the count of selected relations, at the moment named by the caller.
    /// </summary>
    internal void TraceSettings(string moment)
    {
      RelationAnalysisSettings settings = Settings;

      DraritixTrace.WriteLine(_owner, _executionOptions,
        $"Relation Analysis settings at {moment}: share of a minute {settings.MinuteShare:P0}, of an hour {settings.HourShare:P0}, of a day {settings.DayShare:P0}; "
        + $"partitions {(settings.Partitions == null ? "all" : string.Join(",", settings.Partitions))}; test enforced keys {settings.TestEnforcedKeys}; only declared relations {settings.OnlyDeclaredRelations}; "
        + $"find candidates {settings.FindCandidates}; early refutation {settings.EarlyRefutation}; keep pages in the HTTP disk cache {settings.KeepPagesInCache} for {settings.CacheMaxAgeDays:N0} days{(_host.GetCacheSettings() == null ? " (the driver has no HTTP disk cache)" : string.Empty)}; "
        + $"tables {(settings.Tables == null ? "all" : string.Join(",", settings.Tables))}; relations selected {_relations.Count(g => g.Selected):N0} of {_relations.Count:N0}.",
        "itgenrla022",
        LoggingLevel.Info);
    }

    /// <summary>
    /// Applies the HTTP disk cache settings of the analysis to the connection, and adds a change to the reading journal.
    /// </summary>
    public void ApplyCacheSettings()
    {
      RelationCacheSettings cache = _host.GetCacheSettings();

      // Without a disk cache in the driver, no page is counted as cached.
      if (cache == null)
      {
        _cache = false;

        return;
      }

      // The maximum age in seconds, with at least one day and at most int.MaxValue: 30 days give
      // 30 × 86400 = 2,592,000 seconds, and 0 or fewer days give 86,400.
      int maximumAge = (int)Math.Min(int.MaxValue, Math.Max(1, Settings.CacheMaxAgeDays) * 86400L);

      // The driver is changed, and the change journaled, only when the switch differs or, with
      // caching on, the age differs; while caching stays off the age is not compared.
      if (cache.Enabled != Settings.KeepPagesInCache || (Settings.KeepPagesInCache && cache.MaxAgeSeconds != maximumAge))
      {
        _host.SetCacheSettings(Settings.KeepPagesInCache, maximumAge);

        Journal("cache", null, null, null, null, 0, Settings.KeepPagesInCache
          ? $"HTTP disk cache switched on with a maximum age of {Settings.CacheMaxAgeDays:N0} days."
          : "HTTP disk cache switched off.");
      }

      _cache = Settings.KeepPagesInCache;
    }

    /// <summary>
    /// The reading journal of the analysis so far, oldest first.
    /// </summary>
    /// <returns>The entries of the journal.</returns>
    public IReadOnlyList<RelationAnalysisEvent> GetJournal()
    {
      // The journal is copied under the lock, so a caller can walk the copy while partition
      // threads keep adding entries.
      lock (_gate)
      {
        return _journal.ToArray();
      }
    }

    /// <summary>
    /// How far the reading of each partition is.
    /// </summary>
    /// <returns>The statuses per partition.</returns>
    public IReadOnlyList<RelationPartitionStatus> GetPartitionStatuses()
    {
      lock (_gate)
      {
        // Each status is copied under the lock and sorted by partition code, so the caller gets a
        // snapshot that later changes do not touch.
        return _partitions.Values
          .Select(d => new RelationPartitionStatus
            {
              Partition        = d.Partition,
              State            = d.State,
              ContinuesUtc     = d.ContinuesUtc,
              TablesTotal      = d.TablesTotal,
              TablesComplete   = d.TablesComplete,
              CallsMade        = d.CallsMade,
              Message          = d.Message,
              ShareUsed        = d.ShareUsed
            })
          .OrderBy(d => d.Partition, StringComparer.OrdinalIgnoreCase)
          .ToArray();
      }
    }

    /// <summary>
    /// Establishes the relations known for the opened connection: the declared relations of each table together with, when requested, the candidates found on the names of the columns.
    /// </summary>
    /// <returns>The analysed relations.</returns>
    /// <remarks>
    /// No call is made to the platform.
    /// </remarks>
    public IReadOnlyList<AnalysedRelation> GatherRelations()
    {
      // The relations are gathered only once per instance; later calls return the same list, and
      // ApplySettings selects again without gathering.
      if (_gathered)
      {
        return _relations;
      }

      _gathered = true;

      IReadOnlyList<RelationTableInfo> tables = _host.GetTables();

      _tables = new Dictionary<string, RelationTableInfo>(StringComparer.OrdinalIgnoreCase);

      foreach (RelationTableInfo tableInfo in tables)
      {
        // The table map is filled before the relations are made, so Analyse can mark a relation
        // whose referenced table the connection does not have.
        _tables[tableInfo.FullName] = tableInfo;
      }

      foreach (RelationTableInfo tableInfo in tables)
      {
        foreach (ForeignKeyDefinition foreignKeyDefinition in tableInfo.ForeignKeys)
        {
          _relations.Add(Analyse(tableInfo, foreignKeyDefinition));
        }
      }

      // Candidates are searched after the driver relations, so columns already in a declared
      // relation are skipped.
      if (Settings.FindCandidates)
      {
        FindCandidates(tables);
      }

      // Every gathered relation gets its Selected flag from the current settings.
      ApplySelection();

      return _relations;
    }

    /// <summary>
    /// Declares a relation which is known from a statement of the vendor, not from a declared relation of the driver.
    /// </summary>
    /// <param name="childTable">Full name of the table containing the foreign key.</param>
    /// <param name="childColumns">The columns of the foreign key.</param>
    /// <param name="parentTable">Full name of the referenced table.</param>
    /// <param name="parentColumns">The referenced columns.</param>
    /// <param name="statement">The statement.</param>
    /// <returns>The relation.</returns>
    /// <remarks>
    /// When the relation was already known, the statement is added to it and a candidate becomes a vendor key.
    /// </remarks>
    public AnalysedRelation AddStatement(
      string                 childTable,
      IReadOnlyList<string>  childColumns,
      string                 parentTable,
      IReadOnlyList<string>  parentColumns,
      RelationStatement      statement)
    {
      // The relations are gathered first, so a statement on a known relation finds it by id
      // instead of adding a second copy.
      GatherRelations();

      RelationTableInfo child  = GetTable(childTable);
      RelationTableInfo parent = GetTable(parentTable);

      // The id is built from the full names stored for the tables, so a table name given in other
      // case still meets the existing id, which is also compared ignoring case.
      string id = GetRelationId(child.FullName, childColumns, parent.FullName, parentColumns);

      AnalysedRelation existing = _relations.FirstOrDefault(
        d => string.Equals(d.Id, id, StringComparison.OrdinalIgnoreCase));

      if (existing != null)
      {
        // A later statement replaces an earlier one on the same relation.
        existing.Statement = statement;

        if (existing.Kind == RelationKind.Candidate)
        {
          existing.Kind = RelationKind.VendorKey;
        }

        return existing;
      }

      var result = new AnalysedRelation(
        id,
        RelationKind.VendorKey,
        child.FullName,
        childColumns,
        parent.FullName,
        parentColumns,
        KeyGuarantee.Declared,
        null,
        false)
      {
        Statement = statement
      };

      _relations.Add(result);

      // Only a new relation leads to a new selection here; it is selected by the same rules as the
      // gathered relations.
      ApplySelection();

      return result;
    }

    /// <summary>
    /// Adds a column of the child table whose value is compared to the value of a column of the referenced row.
    /// </summary>
    /// <param name="relationId">Identifier of the relation.</param>
    /// <param name="childColumn">The column of the child table.</param>
    /// <param name="parentColumn">The column of the referenced table.</param>
    public void AddCarriedAttribute(string relationId, string childColumn, string parentColumn)
    {
      GatherRelations();

      AnalysedRelation relation = _relations.FirstOrDefault(
        d => string.Equals(d.Id, relationId, StringComparison.OrdinalIgnoreCase));

      if (relation == null)
      {
        throw new DraritixSystemException(_owner, _executionOptions,
          "itgenrla004", "The Relation Analysis has no relation '" + relationId + "'.");
      }

      // An added attribute takes effect in partition work built afterwards: GetPartitionWork
      // copies the carried columns into the shared index when it builds a partition.
      relation.CarriedAttributes.Add(new RelationCarriedAttribute(childColumn, parentColumn));
    }

    /// <summary>
    /// The relations known for the opened connection. Reads no table.
    /// </summary>
    /// <returns>The analysed relations.</returns>
    public IReadOnlyList<AnalysedRelation> Show()
    {
      return GatherRelations();
    }

    /// <summary>
    /// Applies the current settings to the selection of the relations to analyse.
    /// </summary>
    public void ApplySettings()
    {
      GatherRelations();

      ApplySelection();
    }

    /// <summary>
    /// Gathers the relations if needed, then looks the name up ignoring case; an unknown name
    /// throws itgenrla003.
    /// </summary>
    internal RelationTableInfo GetTable(string fullName)
    {
      GatherRelations();

      if (_tables != null && _tables.TryGetValue(fullName, out RelationTableInfo table))
      {
        return table;
      }

      throw new DraritixSystemException(_owner, _executionOptions,
        "itgenrla003", "The connection has no table '" + fullName + "' to analyse.");
    }

    /// <summary>
    /// Unlike GetTable, this does not gather the relations, so before GatherRelations has run it
    /// finds no table.
    /// </summary>
    internal bool TryGetTable(string fullName, out RelationTableInfo table)
    {
      table = null;

      return _tables != null && _tables.TryGetValue(fullName, out table);
    }

    /// <summary>
    /// Example: child Sales.Order with column CustomerId and parent Sales.Customer with Id give
    /// Sales.Order(CustomerId)-&gt;Sales.Customer(Id); the column order is part of the id.
    /// </summary>
    internal static string GetRelationId(string childTable, IReadOnlyList<string> childColumns, string parentTable, IReadOnlyList<string> parentColumns)
    {
      return $"{childTable}({string.Join(",", childColumns)})->{parentTable}({string.Join(",", parentColumns)})";
    }

    /// <summary>
    /// Turns one foreign key of the driver into an analysed relation: it resolves the full name of
    /// the referenced table and chooses the kind of relation from the definition.
    /// </summary>
    private AnalysedRelation Analyse(RelationTableInfo table, ForeignKeyDefinition definition)
    {
      // The referenced schema comes from the definition, else from the child table, else it is
      // left out; a child in schema Sales pointing at Customer without a schema gives
      // Sales.Customer.
      string parentTable = definition.ReferencedSchemaName == null
        ? table.SchemaName == null
          ? definition.ReferencedTableName
          : table.SchemaName + "." + definition.ReferencedTableName
        : definition.ReferencedSchemaName + "." + definition.ReferencedTableName;

      RelationKind kind;

      // Textual and candidate keys keep their kind; other keys become EnforcedKey when the
      // guarantee is Enforced, NestingKey when the referenced table holds the child table, and
      // VendorKey otherwise.
      switch (definition.Kind)
      {
        case ForeignKeyKind.Textual:
          kind = RelationKind.Textual;
          break;

        case ForeignKeyKind.Candidate:
          kind = RelationKind.Candidate;
          break;

        default:
          if (definition.Guarantee == KeyGuarantee.Enforced || definition.Guarantee == KeyGuarantee.Enforced)
          {
            kind = RelationKind.EnforcedKey;
          }
          else if (table.HolderTableName != null && string.Equals(table.HolderTableName, parentTable, StringComparison.OrdinalIgnoreCase))
          {
            kind = RelationKind.NestingKey;
          }
          else
          {
            kind = RelationKind.VendorKey;
          }
          break;
      }

      var relation = new AnalysedRelation(
        GetRelationId(table.FullName, definition.ColumnNames, parentTable, definition.ReferencedColumnNames),
        kind,
        table.FullName,
        definition.ColumnNames,
        parentTable,
        definition.ReferencedColumnNames,
        definition.Guarantee,
        definition.Description,
        true);

      // A referenced table unknown to the connection makes the relation not testable, and
      // ApplySelection then leaves it unselected.
      if (_tables != null && !_tables.ContainsKey(parentTable))
      {
        relation.NotTestableReason = "The connection has no table '" + parentTable + "'.";
      }

      return relation;
    }

    /// <summary>
    /// Only tables with a one-column primary key can be referenced, and that key becomes the
    /// referenced column. Example: column customer_id gives the stem customer, which matches tables
    /// named customer, customers or customeres, ignoring case. One column yields a candidate for
    /// each table that matches.
    /// </summary>
    private void FindCandidates(IReadOnlyList<RelationTableInfo> tables)
    {
      // Columns ending on _id which are in no declared relation, matched on the name of the table they may refer to.

      var declared = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

      foreach (AnalysedRelation relation in _relations)
      {
        foreach (string column in relation.ChildColumns)
        {
          declared.Add(relation.ChildTable + "." + column);
        }
      }

      foreach (RelationTableInfo table in tables)
      {
        foreach (string column in table.ColumnNames)
        {
          // A column named just _id has no stem and is skipped, as are columns already in a
          // relation of the driver.
          if (!column.EndsWith("_id", StringComparison.OrdinalIgnoreCase) || column.Length <= 3 || declared.Contains(table.FullName + "." + column))
          {
            continue;
          }

          string stem = column.Substring(0, column.Length - 3);

          foreach (RelationTableInfo parent in tables)
          {
            if (parent.PrimaryKeyColumnNames.Count != 1)
            {
              continue;
            }

            if (string.Equals(parent.Name, stem, StringComparison.OrdinalIgnoreCase)
                || string.Equals(parent.Name, stem + "s", StringComparison.OrdinalIgnoreCase)
                || string.Equals(parent.Name, stem + "es", StringComparison.OrdinalIgnoreCase))
            {
              string[] childColumns  = { column };
              string[] parentColumns = { parent.PrimaryKeyColumnNames[0] };

              _relations.Add(new AnalysedRelation(
                GetRelationId(table.FullName, childColumns, parent.FullName, parentColumns),
                RelationKind.Candidate,
                table.FullName,
                childColumns,
                parent.FullName,
                parentColumns,
                KeyGuarantee.Declared,
                $"Found on the name of column '{column}' and the name of table '{parent.Name}'; the vendor states no such relation.",
                false));
            }
          }
        }
      }
    }

    /// <summary>
    /// Sets Selected on every relation: selected unless known not testable, an enforced key while
    /// TestEnforcedKeys is off, not declared by the driver while OnlyDeclaredRelations is on, or
    /// outside the table filter.
    /// </summary>
    private void ApplySelection()
    {
      HashSet<string> chosenTables = Settings.Tables == null
        ? null
        : new HashSet<string>(Settings.Tables, StringComparer.OrdinalIgnoreCase);

      foreach (AnalysedRelation relation in _relations)
      {
        bool selected = relation.NotTestableReason == null;

        if (relation.Kind == RelationKind.EnforcedKey && !Settings.TestEnforcedKeys)
        {
          selected = false;
        }

        if (Settings.OnlyDeclaredRelations && !relation.DeclaredByDriver)
        {
          selected = false;
        }

        // With a table filter, both the child and the referenced table must be in it; a relation
        // with only one end chosen is not analysed.
        if (chosenTables != null)
        {
          if (!chosenTables.Contains(relation.ChildTable) || !chosenTables.Contains(relation.ParentTable))
          {
            selected = false;
          }
        }

        relation.Selected = selected;
      }
    }

    /// <summary>
    /// Records an event in the journal and the trace. The listener is called inside the lock, so it
    /// sees the entries in journal order, but it must not wait for another thread that needs _gate.
    /// </summary>
    private void Journal(string kind, string partition, string table, string relation, long? page, int callsMade, string message)
    {
      var entry = new RelationAnalysisEvent(_clock.UtcNow, kind, partition, table, relation, page, callsMade, message);

      lock (_gate)
      {
        _journal.Add(entry);

        JournalListener?.Invoke(entry);
      }

      // The trace line is written outside the lock, so a slow trace does not hold up the other
      // partitions.
      DraritixTrace.WriteLine(_owner, _executionOptions,
        "Relation Analysis " + kind + ": " + message,
        "itgenrla021",
        LoggingLevel.Info,
        null, null, null,
        callsMade,
        null, null, table, partition);
    }

    /// <summary>
    /// Applies a change to the status of a partition under the lock, creating the status on first
    /// use with only its code set.
    /// </summary>
    private void WithRelationStatus(string partition, Action<RelationPartitionStatus> change)
    {
      lock (_gate)
      {
        if (!_partitions.TryGetValue(partition, out RelationPartitionStatus status))
        {
          status = new RelationPartitionStatus { Partition = partition };

          _partitions[partition] = status;
        }

        change(status);
      }
    }

    /// <summary>
    /// Counts the primary key values of a page for the key verdict and the synonym comparison. Keys
    /// maps each key to the page it was first seen on: the same key again on that page is a
    /// duplicate, on another page a repeat. Rows with an empty key are counted apart. Nothing is
    /// counted when the driver declares no key, or when a key column is not among the columns read.
    /// </summary>
    private void CountKeys(TableWork table, IReadOnlyList<object[]> rows, long page)
    {
      IReadOnlyList<string> keyColumns = table.Info.PrimaryKeyColumnNames;

      if (keyColumns.Count == 0)
      {
        return;
      }

      var indices = new int[keyColumns.Count];

      for (int i = 0; i < indices.Length; i++)
      {
        // One key column missing from the page skips the whole page, so KeyRows stays 0 for it.
        if (!table.ColumnIndex.TryGetValue(keyColumns[i], out indices[i]))
        {
          return;
        }
      }

      // The key set compares ordinally and stays null until a page with all key columns arrives.
      table.Keys ??= new Dictionary<string, long>(StringComparer.Ordinal);

      var keyValues = new object[indices.Length];

      foreach (object[] row in rows)
      {
        for (int i = 0; i < indices.Length; i++)
        {
          keyValues[i] = row[indices[i]];
        }

        table.KeyRows++;

        string key = TableKeyComparison.Canonicalise(keyValues, false);

        if (key == null)
        {
          table.NullKeyRows++;
        }
        else if (!table.Keys.TryGetValue(key, out long seenOnPage))
        {
          table.Keys[key] = page;
        }
        else if (seenOnPage == page)
        {
          // Example: key 5 twice on page 2 adds one duplicate; key 5 on page 1 and again on page 3
          // adds one repeat.
          table.DuplicateKeys++;

          // Only the first conflicting key is kept as the example, whether it is a duplicate or a
          // repeat.
          if (table.Example == null)
          {
            table.Example = key;
          }
        }
        else
        {
          // Most often a row which moved to another page while reading.

          table.RepeatedKeys++;

          if (table.Example == null)
          {
            table.Example = key;
          }
        }
      }
    }

    /// <summary>
    /// The verdict on the primary key of each table read so far.
    /// </summary>
    /// <returns>The results of the tables.</returns>
    public IReadOnlyList<TableKeyResult> GetTableKeyResults()
    {
      var results = new List<TableKeyResult>();

      PartitionWork[] works;

      // The works are taken as a snapshot under the lock; their tables are then read without it.
      lock (_gate)
      {
        works = _works.Values.ToArray();
      }

      foreach (PartitionWork work in works.OrderBy(d => d.Partition, StringComparer.OrdinalIgnoreCase))
      {
        foreach (TableWork table in work.Tables.Values.OrderBy(d => d.Info.FullName, StringComparer.OrdinalIgnoreCase))
        {
          var result = new TableKeyResult
                         {
                           Partition     = work.Partition,
                           Table         = table.Info.FullName,
                           KeyColumns    = table.Info.PrimaryKeyColumnNames,
                           Rows          = table.KeyRows,
                           NullKeyRows   = table.NullKeyRows,
                           DistinctKeys  = table.DistinctKeys,
                           DuplicateKeys = table.DuplicateKeys,
                           RepeatedKeys  = table.RepeatedKeys,
                           Example       = table.Example
                         };

          // The ladder, in order: no declared key, a table not answered or not read completely,
          // key columns not read, a duplicate on one page, a repeat over pages, no rows, too few
          // rows, else unique. Example: a complete table with 30 distinct keys gets no verdict and
          // the reason that 30 rows are fewer than the 50 needed.
          if (table.Info.PrimaryKeyColumnNames.Count == 0)
          {
            result.Reason = "The driver declares no primary key.";
          }
          else if (!table.Complete)
          {
            result.Reason = table.Unanswered ? "The platform did not answer the table." : "The table was not read completely.";
          }
          else if (table.KeyRows == 0 && table.Page == 0 && table.RowsRead > 0)
          {
            result.Reason = "The key columns were not read.";
          }
          else if (table.DuplicateKeys > 0)
          {
            // A duplicate on one page cannot be a row moving between pages, so it proves the key
            // is not unique.
            result.Verdict = TableKeyVerdict.NotUnique;
          }
          else if (table.RepeatedKeys > 0)
          {
            // Repeats over two pages may be rows that moved while reading, so they only make the
            // key doubtful.
            result.Verdict = TableKeyVerdict.Doubtful;
          }
          else if (table.KeyRows == 0)
          {
            result.Reason = "The table holds no rows, so the key cannot be tested.";
          }
          else if (table.KeyRows < MinimumRowsForEvidence)
          {
            result.Reason = $"The table holds {table.KeyRows:N0} rows, fewer than the " +
                            $"{MinimumRowsForEvidence} needed to call the key unique.";
          }
          else
          {
            result.Verdict = TableKeyVerdict.Unique;
          }

          results.Add(result);
        }
      }

      return results;
    }

    /// <summary>
    /// Built on first use from the synonym candidates and kept afterwards.
    /// </summary>
    private HashSet<string> SynonymTables()
    {
      if (_synonymTables == null)
      {
        _synonymTables = new HashSet<string>(
          GetSynonymCandidates().SelectMany(c => new[] { c.TableA, c.TableB }),
          StringComparer.OrdinalIgnoreCase);
      }

      return _synonymTables;
    }

    /// <summary>
    /// The pairs of tables of the connection which may hold the same data, each with the signals why, sorted by table name.
    /// </summary>
    /// <returns>The candidates.</returns>
    public IReadOnlyList<(string TableA, string TableB, IReadOnlyList<string> Signals)> GetSynonymCandidates()
    {
      // The candidates are computed once from the driver's tables and cached; later changes of
      // tables or settings do not renew them.
      if (_synonyms == null)
      {
        var pairs = new Dictionary<string, (string TableA, string TableB, List<string> Signals)>(StringComparer.OrdinalIgnoreCase);

        IReadOnlyList<RelationTableInfo> tables = _host.GetTables();

        // First signal: names equal after one trailing suffix is removed, within one schema.
        // Example: OrdersBulk and Orders in the same schema fall into the group schema|Orders and
        // become a pair; a group of three tables gives three pairs.
        foreach (var sameStem in tables.GroupBy(d =>
                                   {
                                     Match match = SuffixPattern.Match(d.Name);

                                     return (d.SchemaName ?? string.Empty) + "|" + (match != null && match.Success ? match.Groups["stem"].Value : d.Name);
                                   }, StringComparer.OrdinalIgnoreCase))
        {
          var inGroup = sameStem.ToList();

          for (int i = 0; i < inGroup.Count; i++)
          {
            for (int j = i + 1; j < inGroup.Count; j++)
            {
              AddPair(inGroup[i].FullName, inGroup[j].FullName, "The names differ only by the suffix Bulk, Sync or Read.");
            }
          }
        }

        // Second signal: the driver declares one table equivalent for reading the other; the pair
        // is added even when the named equivalent is not among the tables.
        foreach (RelationTableInfo table in tables.Where(d => !string.IsNullOrEmpty(d.EquivalentForReading)))
        {
          AddPair(table.FullName, table.EquivalentForReading, "The driver declares one as equivalent for reading the other.");
        }

        // Third signal: tables with a primary key and at least four columns, grouped by their key
        // column names sorted and joined, ignoring case.
        foreach (var sameKey in tables.Where(d => d.PrimaryKeyColumnNames.Count > 0 && d.ColumnNames.Count >= 4)
                                 .GroupBy(d => string.Join(",", d.PrimaryKeyColumnNames.OrderBy(e => e, StringComparer.OrdinalIgnoreCase)), StringComparer.OrdinalIgnoreCase))
        {
          var members = sameKey.Select(d => (Table: d, Columns: new HashSet<string>(d.ColumnNames, StringComparer.OrdinalIgnoreCase))).ToList();

          for (int i = 0; i < members.Count; i++)
          {
            for (int j = i + 1; j < members.Count; j++)
            {
              // Example: two tables of 20 columns with 19 in common have a union of 21, and 190 ≥
              // 189, so they pair; with 18 in common the union is 22 and 180 < 198, so they do
              // not.
              int common = members[i].Columns.Count(d => members[j].Columns.Contains(d));
              int size   = members[i].Columns.Count + members[j].Columns.Count - common;

              if (common >= MinimumCommonColumns && common * 10 >= size * 9)
              {
                AddPair(members[i].Table.FullName, members[j].Table.FullName, "The tables have the same key and at least nine tenths of their columns in common.");
              }
            }
          }
        }

        // The pairs are sorted by the first and then the second table name, ignoring case.
        _synonyms = pairs.Values.OrderBy(p => p.TableA, StringComparer.OrdinalIgnoreCase).ThenBy(p => p.TableB, StringComparer.OrdinalIgnoreCase)
                      .ToList();

        void AddPair(string first, string second, string signal)
        {
          // The pair is stored with the smaller name first, ignoring case, so the same two tables
          // found through two signals meet in one entry, and each signal is listed once.
          string tableA = string.Compare(first, second, StringComparison.OrdinalIgnoreCase) <= 0 ? first : second;
          string tableB = ReferenceEquals(tableA, first) ? second : first;
          string key    = tableA + "|" + tableB;

          if (!pairs.TryGetValue(key, out var pair))
          {
            pair       = (tableA, tableB, new List<string>());
            pairs[key] = pair;
          }

          if (!pair.Signals.Contains(signal))
          {
            pair.Signals.Add(signal);
          }
        }
      }

      // The cached pairs are returned as a new list, with their signals typed as read-only lists.
      return _synonyms.Select(c => (c.TableA, c.TableB, (IReadOnlyList<string>)c.Signals)).ToList();
    }

    /// <summary>
    /// The results of the comparison of the synonym candidates per partition.
    /// </summary>
    /// <returns>The results per pair.</returns>
    public IReadOnlyList<TableSynonymResult> GetSynonyms()
    {
      // The works are taken as a snapshot under the lock, then their synonym results are joined in
      // partition order.
      PartitionWork[] works;

      lock (_gate)
      {
        works = _works.Values.ToArray();
      }

      return works.OrderBy(d => d.Partition, StringComparer.OrdinalIgnoreCase)
        .SelectMany(d => d.Synonyms)
        .ToList();
    }

    /// <summary>
    /// Compares the synonyms of a partition without letting an error end it; the error is only
    /// traced. Afterwards the key sets of every table of the partition are dropped, so a later
    /// comparison on this work finds no keys and reports the pairs as not comparable.
    /// </summary>
    private void CompareSynonymsSafely(PartitionWork work)
    {
      try
      {
        CompareSynonyms(work);
      }
      catch (Exception ex)
      {
        DraritixTrace.WriteLine(_owner, _executionOptions,
          "Relation Analysis could not compare the synonyms of partition '" + work.Partition + "': " + ex.Message,
          "itgenrla005",
          LoggingLevel.Error,
          null, null, null, null, null, null, null, work.Partition);
      }

      foreach (TableWork table in work.Tables.Values)
      {
        table.Keys = null;
      }
    }

    private void CompareSynonyms(PartitionWork work)
    {
      // Clearing first makes a repeated comparison replace the earlier results instead of adding
      // to them.
      work.Synonyms.Clear();

      foreach ((string fullNameA, string fullNameB, List<string> signals) in GetSynonymCandidates().Select(c => (c.TableA, c.TableB, c.Signals.ToList())))
      {
        work.Tables.TryGetValue(fullNameA, out TableWork a);

        work.Tables.TryGetValue(fullNameB, out TableWork b);

        // A pair with neither table in this partition's work is not reported for the partition at
        // all.
        if (a == null && b == null)
        {
          continue;
        }

        var result = new TableSynonymResult
                       {
                         Partition = work.Partition,
                         TableA    = fullNameA,
                         TableB    = fullNameB,
                         Signals   = signals
                       };

        // The reasons, in order: one table not read because no relation needed it, one not read
        // completely, both read through the same equivalent table, no comparable key, and fewer
        // than 50 key rows in either table.
        if (a == null || b == null)
        {
          result.Reason = "'" + (a == null ? fullNameA : fullNameB) + "' was not needed by a relation, so it was not read for this.";
        }
        else if (!a.Complete || !b.Complete)
        {
          result.Reason = "'" + (!a.Complete ? fullNameA : fullNameB) + "' was not read completely.";
        }
        else if (string.Equals(EquivalentForReading(a.Info).FullName, EquivalentForReading(b.Info).FullName, StringComparison.OrdinalIgnoreCase))
        {
          result.Reason = "Both were read through '" + EquivalentForReading(a.Info).FullName + "', so they hold the same rows by construction.";
        }
        else if (a.Keys == null || b.Keys == null || a.Info.PrimaryKeyColumnNames.Count != b.Info.PrimaryKeyColumnNames.Count)
        {
          result.Reason = "The tables have no key which can be compared.";
        }
        else if (a.KeyRows < MinimumRowsForEvidence || b.KeyRows < MinimumRowsForEvidence)
        {
          result.Reason = $"'{(a.KeyRows < MinimumRowsForEvidence ? fullNameA : fullNameB)}' holds {(a.KeyRows < MinimumRowsForEvidence ? a.KeyRows : b.KeyRows):N0} rows in this partition, fewer than the {MinimumRowsForEvidence} needed to compare.";
        }
        else
        {
          // Counts the keys of A that are also keys of B. Example: A with 100 keys and B with 120,
          // 100 of them shared, gives AIsPartOfB; 100, 100 and 100 give Equal; none shared gives
          // Disjoint; some shared but neither contained gives Overlap.
          long inBoth = a.Keys.Keys.Count(d => b.Keys.ContainsKey(d));

          result.KeysA = a.Keys.Count;

          result.KeysB = b.Keys.Count;

          result.KeysInBoth = inBoth;

          result.Verdict = inBoth == 0 ? TableSynonymVerdict.Disjoint : inBoth == result.KeysA && inBoth == result.KeysB ? TableSynonymVerdict.Equal : inBoth == result.KeysA ? TableSynonymVerdict.AIsPartOfB : inBoth == result.KeysB ? TableSynonymVerdict.BIsPartOfA : TableSynonymVerdict.Overlap;
        }

        work.Synonyms.Add(result);

        // The message uses the reason form while the verdict is still NotCompared, and the counts
        // otherwise.
        Journal("synonym", work.Partition, fullNameA, null, null, 0,
          result.Verdict == TableSynonymVerdict.NotCompared
            ? $"'{fullNameA}' and '{fullNameB}' were not compared: {result.Reason}"
            : $"'{fullNameA}' and '{fullNameB}': {result.Verdict}; {result.KeysA:N0} and {result.KeysB:N0} keys, {result.KeysInBoth:N0} in both.");
      }
    }

    /// <summary>
    /// The partitions to analyse: those of the settings, or the default partitions of the connection.
    /// </summary>
    /// <returns>The codes of the partitions.</returns>
    public IReadOnlyList<string> GetPartitionsToAnalyse()
    {
      // Without chosen partitions the driver's default partitions are used as they are.
      if (Settings.Partitions == null || Settings.Partitions.Count == 0)
      {
        return _host.GetPartitions();
      }

      IReadOnlyList<string> offered = _host.GetOfferedPartitions();

      var result = new List<string>(Settings.Partitions.Count);

      foreach (string code in Settings.Partitions)
      {
        // A chosen code is matched to an offered code ignoring case and returned in the offered
        // spelling; an unknown code throws itgenrla002, so no partial list is returned.
        string found = offered.FirstOrDefault(d => string.Equals(d, code, StringComparison.OrdinalIgnoreCase));

        if (found == null)
        {
          throw new DraritixSystemException(_owner, _executionOptions,
            "itgenrla002", "The connection has no partition '" + code + "' to analyse.");
        }

        result.Add(found);
      }

      return result;
    }

    /// <summary>
    /// Plans the reading: the tables per partition with their number of rows and calls, and the allowance windows needed.
    /// </summary>
    /// <param name="refresh">Whether to count the rows again when they were counted before.</param>
    /// <returns>The plan.</returns>
    public RelationAnalysisPlan Plan(bool refresh = false)
    {
      GatherRelations();

      TraceSettings("the plan");

      var plan = new RelationAnalysisPlan();

      // Counts the selected relations per kind for the plan.
      foreach (var kindGroup in _relations.Where(d => d.Selected).GroupBy(d => d.Kind))
      {
        plan.RelationsByKind[kindGroup.Key] = kindGroup.Count();
      }

      // The tables to read are those at either end of a selected relation, the same set for every
      // partition.
      HashSet<string> tables = TablesToRead();

      foreach (string partition in GetPartitionsToAnalyse())
      {
        var partitionPlan = new RelationPartitionPlan { Partition = partition };

        foreach (string tableName in tables)
        {
          // Each table is counted through the table it will be read from; counts already made are
          // reused unless refresh is asked.
          partitionPlan.Tables.Add(PlanTable(partition, GetTable(tableName), tables, refresh));
        }

        OrderPlanTables(partitionPlan);

        EstimateWindows(partitionPlan, partition);

        plan.Partitions.Add(partitionPlan);

        // TablesTotal is taken from the plan only while the partition has not started; once
        // reading began, the reading keeps it.
        WithRelationStatus(partition, d =>
        {
          if (d.State == RelationPartitionState.NotStarted)
          {
            d.TablesTotal = partitionPlan.Tables.Count;
          }
        });
      }

      Journal("plan", null, null, null, null, 0,
        $"Planned {plan.TotalCalls:N0} calls over {plan.Partitions.Count:N0} partitions{(plan.HasUnknownSizes ? ", at least, since a size is unknown" : string.Empty)}.");

      // LastPlan is replaced by every Plan, also the one made inside GetRemainingPlan.
      LastPlan = plan;

      return plan;
    }

    /// <summary>
    /// The plan of what is left to read: the tables not yet complete, abandoned or no longer needed are left out.
    /// </summary>
    /// <returns>The plan.</returns>
    public RelationAnalysisPlan GetRemainingPlan()
    {
      // Builds a plan from the cached counts, which also replaces LastPlan with the full plan,
      // then removes from each partition already worked on the tables that are complete,
      // abandoned, unknown to the work or no longer needed by an open relation. A partition
      // without work keeps its whole plan.
      RelationAnalysisPlan plan = Plan(false);

      foreach (RelationPartitionPlan partitionPlan in plan.Partitions)
      {
        if (_works.TryGetValue(partitionPlan.Partition, out PartitionWork work))
        {
          partitionPlan.Tables.RemoveAll(d => !work.Tables.TryGetValue(d.TableName, out TableWork table) || table.Complete || table.Abandoned || !NotEnoughRelations(work, table));

          // The windows are estimated again from the calls left after the removal.
          partitionPlan.Windows.Clear();

          EstimateWindows(partitionPlan, partitionPlan.Partition);
        }
      }

      return plan;
    }

    private HashSet<string> TablesToRead()
    {
      var result = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

      foreach (AnalysedRelation relation in _relations.Where(d => d.Selected))
      {
        // A table in several relations is still read once per partition, as the set keeps each
        // name once, ignoring case.
        result.Add(relation.ChildTable);
        result.Add(relation.ParentTable);
      }

      return result;
    }

    /// <summary>
    /// Counts the rows through the table it will be read from, caching the count per partition and
    /// read-from name, and turns the count into calls.
    /// </summary>
    private RelationTablePlan PlanTable(string partition, RelationTableInfo table, HashSet<string> tables, bool refresh)
    {
      RelationTableInfo readFrom = EquivalentForReading(table);

      string countKey = partition + "|" + readFrom.FullName;

      // The driver is asked again only on refresh or for a new partition and table; the calls it
      // spends on counting are kept as CountCalls.
      if (refresh || !_counts.TryGetValue(countKey, out RelationCount count))
      {
        count = _host.CountRows(partition, readFrom);

        _counts[countKey] = count;
      }

      var tablePlan = new RelationTablePlan
                        {
                          TableName             = table.FullName,
                          Partition             = partition,
                          Rows                  = count.Rows,
                          RowsLowerBound        = count.Rows.HasValue ? null : count.LowerBound,
                          RowsPerCall           = readFrom.RowsPerCall,
                          RowsPerCallIsEstimate = readFrom.RowsPerCallIsEstimate,
                          CountCalls            = count.CallsMade,
                          ReadsThrough          = ReferenceEquals(readFrom, table) ? null : readFrom.FullName,
                          HolderTableName       = table.HolderTableName,
                          RelationCount         = _relations.Count(h => h.Selected && (string.Equals(h.ChildTable, table.FullName, StringComparison.OrdinalIgnoreCase) || string.Equals(h.ParentTable, table.FullName, StringComparison.OrdinalIgnoreCase)))
                        };

      // Calls are rows divided by rows per call, rounded up; with only a lower bound that bound is
      // used, and without either 0. Example: 1001 rows at 100 rows per call give 11 calls.
      long rows = count.Rows ?? count.LowerBound.GetValueOrDefault();

      tablePlan.Calls = (rows + readFrom.RowsPerCall - 1) / readFrom.RowsPerCall;

      // A nested table is read together with its holder.

      if (table.HolderTableName != null && tables.Contains(table.HolderTableName))
      {
        // A nested table whose holder is also read costs no calls of its own.
        tablePlan.Calls = 0;
      }

      return tablePlan;
    }

    /// <summary>
    /// Numbers the tables in reading order from 1: fewest calls first, tables of unknown size last,
    /// and each nested table right after its holder, since it takes the holder's sort key and sorts
    /// after it on a tie.
    /// </summary>
    private void OrderPlanTables(RelationPartitionPlan plan)
    {
      Dictionary<string, RelationTablePlan> byName = plan.Tables.ToDictionary(h => h.TableName, StringComparer.OrdinalIgnoreCase);

      List<RelationTablePlan> ordered = plan.Tables
        .OrderBy(SortKey)
        .ThenBy(i => i.HolderTableName != null ? 1 : 0)
        .ThenBy(j => j.TableName, StringComparer.OrdinalIgnoreCase)
        .ToList();

      for (int g = 0; g < ordered.Count; g++)
      {
        ordered[g].Order = g + 1;
      }

      plan.Tables.Clear();
      plan.Tables.AddRange(ordered);

      long SortKey(RelationTablePlan tablePlan)
      {
        if (tablePlan.HolderTableName != null && byName.TryGetValue(tablePlan.HolderTableName, out RelationTablePlan holder))
        {
          return SortKey(holder);
        }

        if (tablePlan.Rows.HasValue)
        {
          return tablePlan.Calls;
        }

        // long.MaxValue / 2 puts unknown sizes after every known one while leaving room to add the
        // calls without overflow.
        return long.MaxValue / 2 + tablePlan.Calls;
      }
    }

    /// <summary>
    /// For each allowance window, the calls allowed are the share of the limit rounded down, at
    /// least 1, and the windows needed are the total calls divided by that, rounded up, at least 1.
    /// Example: a limit of 5000 at share 0.5 allows 2500; 6000 calls need 3 windows, so the
    /// duration is three window lengths, while one window or fewer gives a duration of zero.
    /// </summary>
    private void EstimateWindows(RelationPartitionPlan plan, string partition)
    {
      long totalCalls = plan.TotalCalls;

      foreach (RelationAllowance allowance in _host.GetAllowances(partition))
      {
        // Allowances without a window are not planned.
        if (allowance.Window == AllowanceWindow.None)
        {
          continue;
        }

        long allowed = (long)Math.Floor(allowance.Limit * Settings.GetShare(allowance.Window));

        if (allowed < 1)
        {
          allowed = 1;
        }

        long windowsNeeded = Math.Max(1L, (totalCalls + allowed - 1) / allowed);

        plan.Windows.Add(new RelationWindowEstimate
                           {
                             Window        = allowance.Window,
                             Limit         = allowance.Limit,
                             AllowedCalls  = allowed,
                             WindowsNeeded = windowsNeeded,
                             Duration      = windowsNeeded <= 1 ? TimeSpan.Zero : TimeSpan.FromTicks(AllowanceGate.GetLengthOfWindow(allowance.Window).Ticks * windowsNeeded)
                           });
      }
    }

    /// <summary>
    /// Reads through the equivalent table only when it is known and holds every column the analysis
    /// needs of this table; otherwise the table is read itself.
    /// </summary>
    private RelationTableInfo EquivalentForReading(RelationTableInfo table)
    {
      if (table.EquivalentForReading == null || !TryGetTable(table.EquivalentForReading, out RelationTableInfo equivalent) || equivalent == null)
      {
        return table;
      }

      var available = new HashSet<string>(equivalent.ColumnNames, StringComparer.OrdinalIgnoreCase);

      foreach (string column in NeededColumns(table))
      {
        if (!available.Contains(column))
        {
          return table;
        }
      }

      return equivalent;
    }

    /// <summary>
    /// The union, ignoring case, of the key columns and every column the selected relations use at
    /// either end, carried attributes included.
    /// </summary>
    private IEnumerable<string> NeededColumns(RelationTableInfo table)
    {
      var result = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

      foreach (string column in table.PrimaryKeyColumnNames)
      {
        result.Add(column);
      }

      foreach (AnalysedRelation relation in _relations.Where(o => o.Selected))
      {
        if (string.Equals(relation.ChildTable, table.FullName, StringComparison.OrdinalIgnoreCase))
        {
          foreach (string column in relation.ChildColumns)
          {
            result.Add(column);
          }

          foreach (RelationCarriedAttribute carried in relation.CarriedAttributes)
          {
            result.Add(carried.ChildColumnName);
          }
        }

        if (string.Equals(relation.ParentTable, table.FullName, StringComparison.OrdinalIgnoreCase))
        {
          foreach (string column in relation.ParentColumns)
          {
            result.Add(column);
          }

          foreach (RelationCarriedAttribute carried in relation.CarriedAttributes)
          {
            result.Add(carried.ParentColumnName);
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Reads the tables needed by the analysis per partition, checks the values and finishes the results.
    /// </summary>
    /// <param name="cancellationToken">Cancellation token; after cancelling, the results can be read as far as the analysis went.</param>
    /// <remarks>
    /// The partitions are read alongside each other.
    /// </remarks>
    public void Read(CancellationToken cancellationToken)
    {
      GatherRelations();

      // The cache settings are applied before any page is read, so pages are counted as cached
      // from the first one on.
      ApplyCacheSettings();

      TraceSettings("the start of the reading");

      IReadOnlyList<string> partitions = GetPartitionsToAnalyse();

      // Offered partitions that are not chosen are marked NotAnalysed, so the statuses cover every
      // offered partition.
      MarkNotOfferedPartitions(partitions);

      // A reading which began without a plan counts the rows first.

      if (_counts.Count == 0)
      {
        // Without counts every page estimate would be unknown and the reading order would follow
        // names only, so the rows are counted first; the check is on counts of any partition, not
        // of these.
        Plan();
      }

      foreach (string partition in partitions)
      {
        // The partition works are built here, on the calling thread and after counting, so each
        // table's NoOfPagesAtStart comes from the counts.
        GetPartitionWork(partition);
      }

      if (partitions.Count == 1)
      {
        // A single partition is read on the calling thread without a task.
        ReadPartition(partitions[0], cancellationToken);

        return;
      }

      Task[] readTasks =
        partitions
          .Select(d =>
          {
            string p = d;

            // CancellationToken.None makes every task start, so each ReadPartition notices the
            // cancellation itself and records its partition as Cancelled.
            return Task.Run(() => ReadPartition(p, cancellationToken), CancellationToken.None);
          })
          .ToArray();

      try
      {
        Task.WaitAll(readTasks);
      }
      catch (AggregateException ex)
      {
        // Failures of several partitions are raised together through ErrorConstants.
        ErrorConstants.ThrowOneOrMoreExceptions(_owner, _executionOptions, ex.InnerExceptions);
      }
    }

    /// <summary>
    /// Marks offered partitions that are not chosen as NotAnalysed, and turns a chosen partition
    /// marked NotAnalysed by an earlier run back into NotStarted; other states of chosen partitions
    /// stay.
    /// </summary>
    private void MarkNotOfferedPartitions(IReadOnlyList<string> chosen)
    {
      foreach (string p in _host.GetOfferedPartitions())
      {
        bool isChosen = chosen.Any(d => string.Equals(d, p, StringComparison.OrdinalIgnoreCase));

        WithRelationStatus(p, d =>
        {
          if (!isChosen)
          {
            d.State = RelationPartitionState.NotAnalysed;
          }
          else if (d.State == RelationPartitionState.NotAnalysed)
          {
            d.State = RelationPartitionState.NotStarted;
          }
        });
      }
    }

    /// <summary>
    /// Reads the tables a partition needs one at a time, choosing the next each round, until none
    /// is needed. The outcome is written into the partition status: Complete, Stopped with the
    /// resume time when the gate stops, Cancelled, or Failed with the message. Exceptions from the
    /// reading are caught here. In any outcome, synonyms are compared and progress reported in
    /// finally.
    /// </summary>
    private void ReadPartition(string partition, CancellationToken cancellationToken)
    {
      PartitionWork work = GetPartitionWork(partition);

      try
      {
        WithRelationStatus(partition, d =>
        {
          d.State            = RelationPartitionState.Reading;
          d.Message          = null;
          d.ContinuesUtc     = null;
        });

        while (true)
        {
          cancellationToken.ThrowIfCancellationRequested();

          // Settled relations can make tables unnecessary, so the next table is chosen again after
          // each table.
          TableWork table = TableNeedingRowsFirst(work);

          if (table == null)
          {
            break;
          }

          Read(work, table, cancellationToken);
        }

        // Runs only when every needed table was read or dropped; after a stop, cancellation or
        // failure, open relations keep no verdict.
        VerdictNotTestablePartitions(work);

        WithRelationStatus(partition, d =>
        {
          d.State            = RelationPartitionState.Complete;
          d.Message          = null;
          d.ContinuesUtc     = null;
        });
      }
      catch (AllowanceReached reached)
      {
        WithRelationStatus(partition, d =>
        {
          d.State            = RelationPartitionState.Stopped;
          d.Message          = reached.Stop.Reason;
          d.ContinuesUtc     = reached.Stop.ResumeUtc;
        });
      }
      catch (OperationCanceledException)
      {
        WithRelationStatus(partition, d => d.State = RelationPartitionState.Cancelled);

        Journal("cancelled", partition, null, null, null, 0, "Reading was cancelled; continuing reads what is left, the pages read are in the HTTP disk cache.");
      }
      catch (Exception ex)
      {
        DraritixTrace.WriteLine(
          _owner,
          _executionOptions,
          $"Relation Analysis of partition '{partition}' ended on an error: {ex}",
          "itgenrla005", LoggingLevel.Error,
          null, null, null, null, null, null, null, partition);

        WithRelationStatus(partition, d =>
        {
          d.State   = RelationPartitionState.Failed;
          d.Message = ex.Message;
        });

        Journal("error", partition, null, null, null, 0, ex.Message);
      }
      finally
      {
        CompareSynonymsSafely(work);

        ReportProgress(work);
      }
    }

    /// <summary>
    /// Builds the work of a partition from the selected relations: a TableWork for each child and
    /// referenced table, one ParentIndex per referenced table and columns shared by every relation
    /// using them, a result per partition on each relation, and groups of textual relations per
    /// child table and columns. It is built outside the lock and stored only when no other thread
    /// stored one first.
    /// </summary>
    private PartitionWork GetPartitionWork(string partition)
    {
      lock (_gate)
      {
        if (_works.TryGetValue(partition, out PartitionWork existing))
        {
          return existing;
        }
      }

      // Each partition gets its own allowance gate, fed with the partition's allowances by every
      // call to Decide and RegisterCalls.
      var work = new PartitionWork(partition, new AllowanceGate(Settings, () => _clock.UtcNow));

      // The values of the textual relations are gathered once per child table and child columns.

      var partitionChildTables = new Dictionary<string, TextualChildTable>(StringComparer.OrdinalIgnoreCase);

      foreach (AnalysedRelation relation in _relations.Where(d => d.Selected))
      {
        RelationTableInfo child = GetTable(relation.ChildTable);

        RelationTableInfo parent = GetTable(relation.ParentTable);

        GetTableWork(work, child);

        GetTableWork(work, parent);

        bool uniqueKey = relation.Guarantee == KeyGuarantee.Enforced;

        // The index key is lower-cased, so relations naming the same referenced columns in other
        // case share one index.
        string indexKey = (parent.FullName + "|" + string.Join(",", relation.ParentColumns)).ToLowerInvariant();

        if (!work.Indices.TryGetValue(indexKey, out ParentIndex index))
        {
          index = new ParentIndex(parent.FullName, relation.ParentColumns, uniqueKey);

          work.Indices[indexKey] = index;
        }

        foreach (RelationCarriedAttribute carriedAttribute in relation.CarriedAttributes)
        {
          // Carried columns are only appended, never reordered, so the positions taken by earlier
          // relations stay valid.
          if (!index.CarriedAttributeColumns.Contains(carriedAttribute.ParentColumnName, StringComparer.OrdinalIgnoreCase))
          {
            index.CarriedAttributeColumns.Add(carriedAttribute.ParentColumnName);
          }
        }

        // A result already on the relation for this partition is reused, so a second work for the
        // same partition writes into the same result.
        if (!relation.Results.TryGetValue(work.Partition, out RelationPartitionResult result))
        {
          result = new RelationPartitionResult(work.Partition);

          relation.Results[work.Partition] = result;
        }

        // CarriedAttributeTargetIndices holds, per carried attribute of the relation, its position
        // in the index's carried columns; the hashes stored in the index follow that order, and an
        // attribute not found gets -1.
        var relationWork = new RelationWork(relation, result, index)
                           {
                             CarriedAttributeTargetIndices = relation.CarriedAttributes.Select(ce => index.CarriedAttributeColumns.FindIndex(n => string.Equals(n, ce.ParentColumnName, StringComparison.OrdinalIgnoreCase))).ToArray()
                           };

        work.Relations.Add(relationWork);

        if (relation.Kind == RelationKind.Textual)
        {
          // Textual relations with the same child table and child columns share one group, so
          // their values are collected once and counted against each referenced table.
          string groupKey = (relation.ChildTable + "|" + string.Join(",", relation.ChildColumns)).ToLowerInvariant();

          if (!partitionChildTables.TryGetValue(groupKey, out TextualChildTable childTable))
          {
            childTable = new TextualChildTable { FullName = relation.ChildTable };

            partitionChildTables[groupKey] = childTable;

            work.TextualChildTables.Add(childTable);
          }

          childTable.Relations.Add(relationWork);
        }
      }

      lock (_gate)
      {
        // Another thread may have prepared the same partition meanwhile.

        if (_works.TryGetValue(partition, out PartitionWork reused))
        {
          return reused;
        }

        _works[partition] = work;
      }

      // TablesTotal becomes the number of tables this partition's work reads.
      WithRelationStatus(partition, d => d.TablesTotal = work.Tables.Count);

      return work;
    }

    /// <summary>
    /// NoOfPagesAtStart is the page estimate from the counts of the table read from: rows divided
    /// by rows per call, rounded up, so 250 rows at 100 per call give 3. An unknown or uncounted
    /// size gives long.MaxValue / 2, which puts the table last.
    /// </summary>
    private void GetTableWork(PartitionWork work, RelationTableInfo table)
    {
      if (!work.Tables.ContainsKey(table.FullName))
      {
        var tableWork = new TableWork(table);

        string countKey = work.Partition + "|" + EquivalentForReading(table).FullName;

        if (_counts.TryGetValue(countKey, out RelationCount count))
        {
          tableWork.NoOfPagesAtStart = count.Rows == null ? long.MaxValue / 2 : (count.Rows.Value + EquivalentForReading(table).RowsPerCall - 1) / EquivalentForReading(table).RowsPerCall;
        }
        else
        {
          tableWork.NoOfPagesAtStart = long.MaxValue / 2;
        }

        work.Tables[table.FullName] = tableWork;
      }
    }

    /// <summary>
    /// Chooses the next table: not complete, not abandoned and needed by an open relation; fewest
    /// estimated pages first, where a nested table takes its holder's estimate and follows the
    /// holder, then by name.
    /// </summary>
    private TableWork TableNeedingRowsFirst(PartitionWork work)
    {
      PartitionWork work1 = work;

      return work1.Tables.Values
               .Where(d => !d.Complete && !d.Abandoned && NotEnoughRelations(work1, d))
               .OrderBy(e => e.Info.HolderTableName != null && work1.Tables.TryGetValue(e.Info.HolderTableName, out TableWork holder) ? holder.NoOfPagesAtStart : e.NoOfPagesAtStart)
               .ThenBy(d => d.Info.HolderTableName != null ? 1 : 0)
               .ThenBy(d => d.Info.FullName, StringComparer.OrdinalIgnoreCase)
               .FirstOrDefault();
    }

    /// <summary>
    /// True when the table is not complete and some open relation uses it as child or referenced
    /// table; once every relation using it is settled, the table is not read any further.
    /// </summary>
    private bool NotEnoughRelations(PartitionWork work, TableWork table)
    {
      foreach (RelationWork openRelation in work.Relations.Where(d => !d.Abandoned))
      {
        if (string.Equals(openRelation.Analysed.ChildTable, table.Info.FullName, StringComparison.OrdinalIgnoreCase) && !table.Complete)
        {
          return true;
        }

        if (string.Equals(openRelation.Analysed.ParentTable, table.Info.FullName, StringComparison.OrdinalIgnoreCase) && !table.Complete)
        {
          return true;
        }
      }

      return false;
    }

    private void Read(PartitionWork work, TableWork nextTable, CancellationToken cancellationToken)
    {
      // A table with pages already read, for instance after a stop or a cancellation, is read
      // again from its start, so its counts, indices and relation buffers are reset first.
      if (nextTable.Page > 0)
      {
        ResetRead(work, nextTable);
      }

      RelationTableInfo readFrom = EquivalentForReading(nextTable.Info);

      // The columns follow the relations still open now, so relations settled earlier no longer
      // add columns.
      IReadOnlyList<string> columns = ColumnsToRead(work, nextTable);

      nextTable.Columns = columns;

      nextTable.ColumnIndex = columns.Select((c, i) => (Column: c, Index: i)).ToDictionary(x => x.Column, x => x.Index, StringComparer.OrdinalIgnoreCase);

      ResolveTableIndices(work, nextTable);

      string startInfo = ReferenceEquals(readFrom, nextTable.Info) ? string.Empty : " through '" + readFrom.FullName + "'";

      Journal("table-start", work.Partition, nextTable.Info.FullName, null, null, 0,
        $"Reading '{nextTable.Info.FullName}' with {columns.Count:N0} column(s){startInfo}.");

      Exception failure = ReadPages(work, nextTable, readFrom, columns, cancellationToken, out bool readToEnd);

      // When the equivalent table fails before its first page, the table is read itself; a failure
      // after a page has no such fallback.
      if (failure != null && nextTable.Page == 0 && !ReferenceEquals(readFrom, nextTable.Info))
      {
        Journal("equivalent-failed", work.Partition, nextTable.Info.FullName, null, null, 0,
          $"'{readFrom.FullName}' was not answered ({ExceptionDescription(failure)}); '{nextTable.Info.FullName}' is read itself.");

        failure = ReadPages(work, nextTable, nextTable.Info, columns, cancellationToken, out readToEnd);
      }

      if (failure != null)
      {
        UnansweredTable(work, nextTable, failure);

        return;
      }

      // Not read to its end means no open relation needed the table any more; it stays abandoned
      // and is not marked complete.
      if (!readToEnd)
      {
        return;
      }

      // A table read to its end resets the run of unanswered tables.
      work.FailedAtStart = 0;

      NotTestableTableComplete(work, nextTable);

      ReportProgress(work);
    }

    /// <summary>
    /// Adds the inner message in parentheses unless the outer message already contains it.
    /// </summary>
    private static string ExceptionDescription(Exception ex)
    {
      string description = ex.Message;

      Exception inner = ex.InnerException;

      return inner == null || description.Contains(inner.Message, StringComparison.Ordinal) ? description : description + " (" + inner.Message + ")";
    }

    private void UnansweredTable(PartitionWork work, TableWork table, Exception failure)
    {
      // Reported as not answered on the relations which need it, rather than the table being taken for completely read.

      table.Unanswered = true;
      // Abandoned keeps the table out of TableNeedingRowsFirst, so a failed table is not tried
      // again in this reading.
      table.Abandoned = true;
      table.UnansweredMessage = ExceptionDescription(failure);

      // Counts unanswered tables in a row; the private Read resets the count when a table is read
      // to its end.
      work.FailedAtStart++;

      Journal("table-failed", work.Partition, table.Info.FullName, null, table.Page, 0,
        $"'{table.Info.FullName}' was not answered after {table.Page:N0} pages: {ExceptionDescription(failure)}");

      // Every open relation using the table as child or parent is settled NotTestable with the
      // driver's message.
      foreach (RelationWork r in work.Relations.Where(d => !d.Abandoned).ToList())
      {
        if (string.Equals(r.Analysed.ChildTable, table.Info.FullName, StringComparison.OrdinalIgnoreCase) || string.Equals(r.Analysed.ParentTable, table.Info.FullName, StringComparison.OrdinalIgnoreCase))
        {
          VerdictNotTestable(work, r, RelationVerdict.NotTestable, "The platform did not answer for '" + table.Info.FullName + "': " + ExceptionDescription(failure));
        }
      }

      ReportProgress(work);

      // Before any table is complete, five failures in a row end the partition; once one is
      // complete, fifty. The exception ends ReadPartition as Failed.
      int tripped = work.Tables.Values.Any(d => d.Complete) ? MaximumFailuresAfterProgress : ConsecutiveFailuresAtStart;

      if (work.FailedAtStart >= tripped)
      {
        throw new DraritixSystemException(_owner, _executionOptions,
          "itgenrla005",
          $"The platform did not answer {work.FailedAtStart:N0} tables in a row; the last: {failure.Message}",
          null, null, null,
          failure);
      }
    }

    /// <summary>
    /// Reads pages until the driver tells the end of the table. A failure of the driver is given back instead of thrown.
    /// </summary>
    private Exception ReadPages(
      PartitionWork                work,
      TableWork                   table,
      RelationTableInfo            readFrom,
      IReadOnlyList<string>        reportColumns,
      CancellationToken            cancellationToken,
      out bool                     readToEnd)
    {
      using IEnumerator<RelationPage> pages = _host.ReadPages(work.Partition, readFrom, reportColumns, cancellationToken).GetEnumerator();

      // One loop round per page: check the table is still needed, pass the gate, fetch a page,
      // then analyse and record it.
      while (true)
      {
        cancellationToken.ThrowIfCancellationRequested();

        // Checked before every page: once no open relation needs the table, for instance because
        // all were refuted, the reading stops and the table is marked abandoned.
        if (!NotEnoughRelations(work, table))
        {
          table.Abandoned = true;

          Journal("table-dropped", work.Partition, table.Info.FullName, null, table.Page, 0,
            "No open relation needs '" + table.Info.FullName + "' any more; it is not read further.");

          readToEnd = false;

          return null;
        }

        // The gate is passed before each page; it may wait, or throw AllowanceReached, which
        // leaves ReadPages.
        WaitForAllowance(work, cancellationToken, false);

        bool hasPage;

        try
        {
          // Only errors of the driver's pages are returned; cancellation and the allowance stop
          // pass through to ReadPartition.
          hasPage = pages.MoveNext();
        }
        catch (Exception ex) when (!(ex is OperationCanceledException) && !(ex is AllowanceReached))
        {
          readToEnd = false;

          return ex;
        }

        if (!hasPage)
        {
          break;
        }

        RelationPage page = pages.Current;

        work.CallsLastPage  = page.CallsMade;
        work.CallsMade     += page.CallsMade;
        table.CallsMade    += page.CallsMade;

        // The calls of the page are registered with the gate right away, so the gate judges the
        // next page on them.
        work.LimitGate.RegisterCalls(_host.GetAllowances(work.Partition), page.CallsMade);

        // Pages go through the public Analyse with the columns asked for, which rebuilds the
        // positions if the columns changed.
        Analyse(work.Partition, table.Info.FullName, reportColumns, page.Rows);

        Journal("page", work.Partition, table.Info.FullName, null, table.Page, page.CallsMade,
          $"Page {table.Page:N0} of '{table.Info.FullName}': {page.Rows.Count:N0} rows.");

        ReportProgress(work);
      }

      readToEnd = true;

      return null;
    }

    /// <summary>
    /// The columns asked of the driver: the primary key first, then the child and carried child
    /// columns of open relations where the table is the child, and the referenced columns with
    /// every carried column of the shared index where it is the parent. Each name appears once,
    /// ignoring case.
    /// </summary>
    private IReadOnlyList<string> ColumnsToRead(PartitionWork partitionWork, TableWork table)
    {
      List<string> useColumnNames = new List<string>();

      foreach (string primaryKeyColumnName in table.Info.PrimaryKeyColumnNames)
      {
        Add(primaryKeyColumnName);
      }

      foreach (RelationWork relationWork in partitionWork.Relations.Where(x => !x.Abandoned))
      {
        if (string.Equals(relationWork.Analysed.ChildTable, table.Info.FullName, StringComparison.OrdinalIgnoreCase))
        {
          foreach (string columnName in relationWork.Analysed.ChildColumns)
          {
            Add(columnName);
          }

          foreach (RelationCarriedAttribute carriedAttribute in relationWork.Analysed.CarriedAttributes)
          {
            Add(carriedAttribute.ChildColumnName);
          }
        }

        if (string.Equals(relationWork.Analysed.ParentTable, table.Info.FullName, StringComparison.OrdinalIgnoreCase))
        {
          foreach (string columnName in relationWork.Analysed.ParentColumns)
          {
            Add(columnName);
          }

          // The carried columns of the whole shared index, also those of relations already settled.
          foreach (string carriedColumnName in relationWork.Index.CarriedAttributeColumns)
          {
            Add(carriedColumnName);
          }
        }
      }

      return useColumnNames;

      void Add(string columnName)
      {
        if (!useColumnNames.Contains(columnName, StringComparer.OrdinalIgnoreCase))
        {
          useColumnNames.Add(columnName);
        }
      }
    }

    /// <summary>
    /// For open relations with this table as child, resolves the positions of the child and carried
    /// columns in the current columns; the row id position is set only when the key has one column
    /// that was read, else -1.
    /// </summary>
    private void ResolveTableIndices(PartitionWork work, TableWork table)
    {
      foreach (RelationWork relationWork in work.Relations.Where(f => !f.Abandoned && string.Equals(f.Analysed.ChildTable, table.Info.FullName, StringComparison.OrdinalIgnoreCase)))
      {
        relationWork.ChildColumnIndices      = relationWork.Analysed.ChildColumns.Select(h => table.ColumnIndex[h]).ToArray();
        relationWork.CarriedAttributeIndices = relationWork.Analysed.CarriedAttributes.Select(j => table.ColumnIndex[j.ChildColumnName]).ToArray();
        relationWork.IdIndex                 = table.Info.PrimaryKeyColumnNames.Count == 1 && table.ColumnIndex.TryGetValue(table.Info.PrimaryKeyColumnNames[0], out int i) ? i : -1;
      }
    }

    /// <summary>
    /// Clears what a partial reading of the table left, so a new reading from page 1 does not count
    /// its own rows as repeats: key counts, the indices whose referenced table this is, the buffers
    /// and counters of open relations with it as child, and the textual values. The table's
    /// CallsMade is kept, so the calls of the earlier attempt stay counted.
    /// </summary>
    private void ResetRead(PartitionWork work, TableWork table)
    {
      table.Page              = 0;
      table.Keys              = null;
      table.KeyRows           = 0;
      table.NullKeyRows       = 0;
      table.DuplicateKeys     = 0;
      table.RepeatedKeys      = 0;
      table.DistinctKeys      = 0;
      table.Example           = null;
      table.PagesInCache      = 0;
      table.Unanswered        = false;
      table.UnansweredMessage = null;
      table.RowsRead          = 0;

      foreach (ParentIndex index in work.Indices.Values.Where(f => string.Equals(f.ParentTable, table.Info.FullName, StringComparison.OrdinalIgnoreCase)))
      {
        index.EntryByKey.Clear();
        index.NotUnique = false;
      }

      foreach (RelationWork relationWork in work.Relations.Where(h => !h.Abandoned && string.Equals(h.Analysed.ChildTable, table.Info.FullName, StringComparison.OrdinalIgnoreCase)))
      {
        relationWork.FilledValues.Clear();
        relationWork.PotentialExceptions.Clear();
        relationWork.NotFound.Clear();
        relationWork.ExceptionsKeys.Clear();
        relationWork.EarlyRefutationSuspended = false;

        relationWork.Result.Rows                         = 0;
        relationWork.Result.Reason                       = null;
        relationWork.Result.FilledValues                 = 0;
        relationWork.Result.DistinctValues               = 0;
        relationWork.Result.ValuesWithoutParent          = 0;
        relationWork.Result.ValuesWithDifferingAttribute = 0;
        relationWork.Result.ValuesMovedWhileReading      = 0;
        relationWork.Result.Exceptions.Clear();
      }

      foreach (TextualChildTable childTable in work.TextualChildTables.Where(j => string.Equals(j.FullName, table.Info.FullName, StringComparison.OrdinalIgnoreCase)))
      {
        childTable.ChildValues.Clear();
      }
    }

    /// <summary>
    /// Blocks until the partition's gate allows the next call. It is skipped when the last page, or
    /// for a live check the last check, made no calls. Proceed sets the state back to Reading; Stop
    /// journals and throws AllowanceReached; otherwise the state becomes Waiting until the resume
    /// time, one minute ahead when the gate gives none, and the clock sleeps at least one second
    /// before asking again.
    /// </summary>
    private void WaitForAllowance(PartitionWork work, CancellationToken cancellationToken, bool liveCheck = false)
    {
      if (liveCheck ? work.CallsLastCheck == 0 : work.CallsLastPage == 0)
      {
        return;
      }

      while (true)
      {
        cancellationToken.ThrowIfCancellationRequested();

        AllowanceGateDecision decision = work.LimitGate.Decide(_host.GetAllowances(work.Partition));

        if (decision.Action == AllowanceGateAction.Proceed)
        {
          WithRelationStatus(work.Partition, d =>
          {
            d.State        = RelationPartitionState.Reading;
            d.ContinuesUtc = null;
            d.Message      = null;
          });

          return;
        }

        if (decision.Action == AllowanceGateAction.Stop)
        {
          Journal("stop", work.Partition, null, null, null, 0, decision.Reason ?? "The share of the day is used.");

          throw new AllowanceReached(decision);
        }

        DateTime resume = decision.ResumeUtc ?? _clock.UtcNow.AddMinutes(1);

        WithRelationStatus(work.Partition, d =>
        {
          d.State        = RelationPartitionState.Waiting;
          d.ContinuesUtc = resume;
          d.Message      = decision.Reason;
        });

        Journal("wait", work.Partition, null, null, null, 0, $"{decision.Reason} Continuing at {resume:yyyy-MM-dd HH:mm:ss} UTC.");

        TimeSpan delay = resume - _clock.UtcNow;

        _clock.Sleep(delay < TimeSpan.FromSeconds(1) ? TimeSpan.FromSeconds(1) : delay, cancellationToken);
      }
    }

    /// <summary>
    /// ShareUsed is the highest share of the allowed calls used, over the windows with a limit and
    /// a remaining count, kept between 0 and 1. Example: a limit of 1000 at share 0.5 allows 500;
    /// 700 remaining means 300 used, a share of 0.6.
    /// </summary>
    private void ReportProgress(PartitionWork work)
    {
      int complete = work.Tables.Values.Count(e => e.Complete);
      int total    = work.Tables.Count;

      double? share = null;

      foreach (RelationAllowance allowance in _host.GetAllowances(work.Partition))
      {
        if (allowance.Window == AllowanceWindow.None || allowance.Limit <= 0)
        {
          continue;
        }

        double allowed = allowance.Limit * Settings.GetShare(allowance.Window);

        if (allowed <= 0 || !allowance.Remaining.HasValue)
        {
          continue;
        }

        double used = (allowance.Limit - allowance.Remaining.Value) / allowed;

        share = share.HasValue ? Math.Max(share.Value, used) : used;
      }

      WithRelationStatus(work.Partition, d =>
      {
        d.TablesComplete = complete;
        d.TablesTotal    = total;
        d.CallsMade      = work.CallsMade;
        d.ShareUsed      = share.HasValue ? Math.Min(1d, Math.Max(0d, share.Value)) : null;
      });
    }

    /// <summary>
    /// Formats a table's key verdict for the Markdown report from its string form; other verdicts
    /// show the stored reason, or not verified when there is none.
    /// </summary>
    private static string KeyVerdict(RelationAnalysisFileTable table)
    {
      string columns = string.Join(", ", table.KeyColumns);

      switch (table.KeyVerdict)
      {
        case "Unique":
          return "unique (" + columns + ")" + (table.NullKeyRows <= 0 ? string.Empty : $", {table.NullKeyRows:N0} rows without a value");

        case "NotUnique":
          return $"not unique ({columns}): {table.DuplicateKeys:N0} values twice on one page, for instance {table.KeyExample}";

        case "Doubtful":
          return $"doubtful ({columns}): {table.RepeatedKeys:N0} values on two pages, which may be a row which moved while reading";

        default:
          return table.KeyReason ?? "not verified";
      }
    }

    /// <summary>
    /// Joins the distinct reasons of the partitions with verdict NotTestable, or gives null when
    /// there are none.
    /// </summary>
    private static string UnansweredReasons(RelationAnalysisFileRelation relation)
    {
      string[] reasons = relation.Results
        .Where(f => f.Verdict == "NotTestable" && f.Reason != null)
        .Select(g => g.Reason)
        .Distinct()
        .ToArray();

      return reasons.Length != 0 ? string.Join(" ", reasons) : null;
    }

    /// <summary>
    /// How far the reading of each table is, per partition.
    /// </summary>
    /// <returns>The statuses of the tables.</returns>
    public IReadOnlyList<RelationTableStatus> GetTableStatuses()
    {
      var result = new List<RelationTableStatus>();

      PartitionWork[] works;

      lock (_gate)
      {
        works = _works.Values.ToArray();
      }

      foreach (PartitionWork work in works.OrderBy(d => d.Partition, StringComparer.OrdinalIgnoreCase))
      {
        foreach (TableWork table in work.Tables.Values.OrderBy(d => d.Info.FullName, StringComparer.OrdinalIgnoreCase))
        {
          // The total rows come from the cached count of the table read from; the total pages come
          // from the calls in LastPlan, null when no plan covers the table.
          _counts.TryGetValue(work.Partition + "|" + EquivalentForReading(table.Info).FullName, out RelationCount count);

          result.Add(new RelationTableStatus
                       {
                         Partition      = work.Partition,
                         Table          = table.Info.FullName,
                         RowsRead       = table.RowsRead,
                         RowsTotal      = count?.Rows,
                         PagesRead      = table.Page,
                         PagesInCache   = table.PagesInCache,
                         PagesTotal     = LastPlan?.Partitions
                                            .FirstOrDefault(d => string.Equals(d.Partition, work.Partition, StringComparison.OrdinalIgnoreCase))?.Tables
                                            .FirstOrDefault(d => string.Equals(d.TableName, table.Info.FullName, StringComparison.OrdinalIgnoreCase))?.Calls,
                         CallsMade      = table.CallsMade,
                         Complete       = table.Complete,
                         Abandoned      = table.Abandoned,
                         Failed         = table.Unanswered,
                         FailureMessage = table.UnansweredMessage,
                         CompletedUtc   = table.CompletedUtc
                       });
        }
      }

      return result;
    }

    /// <summary>
    /// Writes the analysed relations and their results to a relation analysis file. No calls are made to the driver connection.
    /// </summary>
    /// <param name="connectionAlias">Name of the connection.</param>
    /// <param name="driverName">Name of the driver.</param>
    /// <returns>The file.</returns>
    public RelationAnalysisFile ToFile(string connectionAlias, string driverName)
    {
      // Builds a standalone copy of the settings, partition and table statuses, key verdicts,
      // synonyms and relations with their results per partition, reading only state already
      // gathered.
      var file = new RelationAnalysisFile
                   {
                     FormatVersion  = FileFormatVersion,
                     CreatedUtc     = _clock.UtcNow,
                     ConnectionAlias = connectionAlias,
                     DriverName     = driverName,
                     Settings       = new RelationAnalysisFileSettings
                                        {
                                          MinuteShare                = Settings.MinuteShare,
                                          HourShare                  = Settings.HourShare,
                                          DayShare                   = Settings.DayShare,
                                          Partitions                 = Settings.Partitions == null ? null : new List<string>(Settings.Partitions),
                                          TestEnforcedKeys           = Settings.TestEnforcedKeys,
                                          EarlyRefutation            = Settings.EarlyRefutation,
                                          OnlyDeclaredRelations      = Settings.OnlyDeclaredRelations,
                                          FindCandidates             = Settings.FindCandidates,
                                          KeepPagesInCache           = Settings.KeepPagesInCache,
                                          CacheMaxAgeDays            = Settings.CacheMaxAgeDays
                                        }
                   };

      foreach (RelationPartitionStatus status in GetPartitionStatuses())
      {
        file.Partitions.Add(new RelationAnalysisFilePartition
                              {
                                Code           = status.Partition,
                                State          = status.State.ToString(),
                                TablesTotal    = status.TablesTotal,
                                TablesComplete = status.TablesComplete,
                                CallsMade      = status.CallsMade,
                                ContinuesUtc   = status.ContinuesUtc,
                                Message        = status.Message
                              });
      }

      // Key results are matched to table statuses by partition|table; a table without one is
      // written as NotVerifiable.
      Dictionary<string, TableKeyResult> key = GetTableKeyResults().ToDictionary(d => d.Partition + "|" + d.Table, StringComparer.OrdinalIgnoreCase);

      foreach (RelationTableStatus status in GetTableStatuses())
      {
        key.TryGetValue(status.Partition + "|" + status.Table, out TableKeyResult cohort);

        file.Tables.Add(new RelationAnalysisFileTable
                          {
                            Partition            = status.Partition,
                            KeyColumns           = cohort != null ? new List<string>(cohort.KeyColumns) : new List<string>(),
                            KeyVerdict           = (cohort?.Verdict ?? TableKeyVerdict.NotVerifiable).ToString(),
                            DistinctKeys         = cohort?.DistinctKeys           ?? 0,
                            NullKeyRows          = cohort?.NullKeyRows            ?? 0,
                            DuplicateKeys        = cohort?.DuplicateKeys          ?? 0,
                            RepeatedKeys         = cohort?.RepeatedKeys           ?? 0,
                            KeyExample           = cohort?.Example,
                            KeyReason            = cohort?.Reason,
                            Table                = status.Table,
                            Rows                 = status.RowsRead,
                            Pages                = status.PagesRead,
                            Calls                = status.CallsMade,
                            Complete             = status.Complete,
                            Abandoned            = status.Abandoned,
                            Failure              = status.FailureMessage,
                            CompletedUtc         = status.CompletedUtc
                          });
      }

      foreach (TableSynonymResult synonym in GetSynonyms())
      {
        file.Synonyms.Add(new RelationAnalysisFileSynonym
                            {
                              Partition  = synonym.Partition,
                              TableA     = synonym.TableA,
                              TableB     = synonym.TableB,
                              Signals    = new List<string>(synonym.Signals),
                              Verdict    = synonym.Verdict.ToString(),
                              KeysA      = synonym.KeysA,
                              KeysB      = synonym.KeysB,
                              KeysInBoth = synonym.KeysInBoth,
                              Reason     = synonym.Reason
                            });
      }

      // Every relation is written, selected or not, with its results sorted by partition.
      foreach (AnalysedRelation relation in _relations)
      {
        var item = new RelationAnalysisFileRelation
                     {
                       Id                 = relation.Id,
                       Kind               = relation.Kind.ToString(),
                       ChildTable         = relation.ChildTable,
                       ChildColumns       = new List<string>(relation.ChildColumns),
                       ParentTable        = relation.ParentTable,
                       ParentColumns      = new List<string>(relation.ParentColumns),
                       Guarantee          = relation.Guarantee.ToString(),
                       Description        = relation.Description,
                       DeclaredByDriver   = relation.DeclaredByDriver,
                       Selected           = relation.Selected,
                       NotTestableReason  = relation.NotTestableReason,
                       Verdict            = relation.Verdict.ToString()
                     };

        item.Statement = relation.Statement == null
          ? null
          : new RelationAnalysisFileStatement
              {
                Link = relation.Statement.Link,
                Quote = relation.Statement.Quote,
                AddedUtc = relation.Statement.AddedUtc
              };

        foreach (RelationCarriedAttribute carried in relation.CarriedAttributes)
        {
          item.CarriedAttributes.Add(new RelationAnalysisFileCarried
                                       {
                                         ChildColumn  = carried.ChildColumnName,
                                         ParentColumn = carried.ParentColumnName
                                       });
        }

        foreach (RelationPartitionResult result in relation.Results.Values.OrderBy(d => d.Partition, StringComparer.OrdinalIgnoreCase))
        {
          var analysisResult = new RelationAnalysisFileResult
                       {
                         Partition                       = result.Partition,
                         Verdict                         = result.Verdict.ToString(),
                         Rows                            = result.Rows,
                         FilledValues                    = result.FilledValues,
                         DistinctValues                  = result.DistinctValues,
                         ValuesWithoutParent       = result.ValuesWithoutParent,
                         ValuesWithDifferingAttribute    = result.ValuesWithDifferingAttribute,
                         ValuesMovedWhileReading         = result.ValuesMovedWhileReading,
                         ParentRows                      = result.ParentRows,
                         ParentKeyNotUnique              = result.ParentKeyNotUnique,
                         StoppedAtFirstException         = result.StoppedAtFirstException,
                         Reason                          = result.Reason,
                         LiveChecks                      = result.LiveChecks,
                         FoundInNone                     = result.FoundInNone,
                         ChildCompleteUtc                = result.ChildCompleteUtc,
                         ParentCompleteUtc               = result.ParentCompleteUtc
                       };

          foreach (RelationException ex in result.Exceptions)
          {
            analysisResult.Exceptions.Add(new RelationAnalysisFileException
                                 {
                                   RowId          = ex.RowId,
                                   ReferencedValue      = ex.ReferencedValue,
                                   Reason          = ex.Reason
                                 });
          }

          foreach (RelationFoundIn foundIn in result.FoundIn)
          {
            analysisResult.FoundIn.Add(new RelationAnalysisFileFoundIn
                              {
                                Table                          = foundIn.TableName,
                                DistinctValues  = foundIn.DistinctValues
                              });
          }

          item.Results.Add(analysisResult);
        }

        file.Relations.Add(item);
      }

      return file;
    }

    /// <summary>
    /// Applies a relation analysis file: its settings and the relations stated in it.
    /// </summary>
    /// <param name="file">The file.</param>
    public void ApplyFile(RelationAnalysisFile file)
    {
      // The settings are copied when present; the nullable ones keep the current value when the
      // file has none.
      if (file.Settings != null)
      {
        Settings.MinuteShare                = file.Settings.MinuteShare;
        Settings.HourShare                  = file.Settings.HourShare;
        Settings.DayShare                   = file.Settings.DayShare;
        Settings.Partitions                 = file.Settings.Partitions;
        Settings.TestEnforcedKeys           = file.Settings.TestEnforcedKeys;
        Settings.EarlyRefutation            = file.Settings.EarlyRefutation;
        Settings.OnlyDeclaredRelations      = file.Settings.OnlyDeclaredRelations;
        Settings.FindCandidates             = file.Settings.FindCandidates           ?? Settings.FindCandidates;
        Settings.KeepPagesInCache           = file.Settings.KeepPagesInCache         ?? Settings.KeepPagesInCache;
        Settings.CacheMaxAgeDays            = file.Settings.CacheMaxAgeDays ?? Settings.CacheMaxAgeDays;
      }

      GatherRelations();

      // Only relations with a statement and both tables known are taken over; the verdicts and
      // results in the file are not restored.
      foreach (RelationAnalysisFileRelation item in file.Relations)
      {
        if (item.Statement != null && TryGetTable(item.ChildTable, out _) && TryGetTable(item.ParentTable, out _))
        {
          AnalysedRelation relation = AddStatement(item.ChildTable, item.ChildColumns, item.ParentTable, item.ParentColumns,
                                          new RelationStatement(item.Statement.Link, item.Statement.Quote, item.Statement.AddedUtc));

          foreach (RelationAnalysisFileCarried carried in item.CarriedAttributes)
          {
            // A carried attribute is added only when its child column is not carried yet on the
            // relation.
            if (!relation.CarriedAttributes.Any(d => string.Equals(d.ChildColumnName, carried.ChildColumn, StringComparison.OrdinalIgnoreCase)))
            {
              relation.CarriedAttributes.Add(new RelationCarriedAttribute(carried.ChildColumn, carried.ParentColumn));
            }
          }
        }
      }

      // Selects again with the settings just applied.
      ApplySettings();
    }

    /// <summary>
    /// The file serialised in JSON.
    /// </summary>
    /// <param name="file">The file.</param>
    /// <returns>The JSON text.</returns>
    public static string ToJson(RelationAnalysisFile file)
    {
      // Null properties are left out of the JSON.
      var options = new JsonSerializerOptions
                      {
                        Encoder = BasicJsonUtility.DefaultJsonEncoder,
                        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
                      };

      return BasicJsonUtility.FormatJson(JsonSerializer.Serialize(file, options));
    }

    /// <summary>
    /// Reads a relation analysis file.
    /// </summary>
    /// <param name="json">The JSON text.</param>
    /// <returns>The file.</returns>
    /// <exception cref="JsonException">The text is no valid file of this format.</exception>
    public static RelationAnalysisFile FromJson(string json)
    {
      // Read with the default serializer options, so property names must match the file type's
      // names.
      return JsonSerializer.Deserialize<RelationAnalysisFile>(json);
    }

    /// <summary>
    /// The plan serialised in JSON: the calls per partition, table and allowance window, with the clock time.
    /// </summary>
    /// <param name="plan">The plan of <see cref="Plan"/>.</param>
    /// <returns>The JSON.</returns>
    public static string PlanToJson(RelationAnalysisPlan plan)
    {
      var options = new JsonSerializerOptions
                      {
                        Encoder                = BasicJsonUtility.DefaultJsonEncoder,
                        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
                      };

      // The plan is copied into the JSON shapes below, with enums written as names and durations
      // as hours.
      return BasicJsonUtility.FormatJson(JsonSerializer.Serialize(new PlanJson
                                                                   {
                                                                     TotalCalls           = plan.TotalCalls,
                                                                     HasUnknownSizes      = plan.HasUnknownSizes,
                                                                     EstimatedClockTimeHours = plan.EstimatedClockTime?.TotalHours,
                                                                     RelationsByKind      = plan.RelationsByKind.ToDictionary(d => d.Key.ToString(), d => d.Value),
                                                                     Partitions           = plan.Partitions.Select(d => new PlanPartitionJson
                                                                                                                          {
                                                                                                                            Partition            = d.Partition,
                                                                                                                            TotalCalls           = d.TotalCalls,
                                                                                                                            KnownRows            = d.KnownRows,
                                                                                                                            HasUnknownSizes      = d.HasUnknownSizes,
                                                                                                                            Windows              = d.Windows.Select(e => new PlanWindowJson
                                                                                                                                                                     {
                                                                                                                                                                       Window         = e.Window.ToString(),
                                                                                                                                                                       Limit          = e.Limit,
                                                                                                                                                                       AllowedCalls = e.AllowedCalls,
                                                                                                                                                                       WindowsNeeded  = e.WindowsNeeded,
                                                                                                                                                                       DurationHours  = e.Duration.TotalHours
                                                                                                                                                                     }).ToList(),
                                                                                                                            Tables               = d.Tables.Select(h => new PlanTableJson
                                                                                                                                                                     {
                                                                                                                                                                       Order            = h.Order,
                                                                                                                                                                       Table            = h.TableName,
                                                                                                                                                                       Rows             = h.Rows,
                                                                                                                                                                       RowsLowerBound   = h.RowsLowerBound,
                                                                                                                                                                       Calls            = h.Calls,
                                                                                                                                                                       CountCalls       = h.CountCalls,
                                                                                                                                                                       ReadsThrough     = h.ReadsThrough,
                                                                                                                                                                       Relations        = h.RelationCount
                                                                                                                                                                     }).ToList()
                                                                                                                          }).ToList()
                                                                   }, options));
    }

    /// <summary>
    /// The status of the partitions serialised in JSON.
    /// </summary>
    /// <param name="statuses">The statuses of <see cref="GetPartitionStatuses"/>.</param>
    /// <returns>The JSON.</returns>
    public static string PartitionStatusesToJson(IReadOnlyList<RelationPartitionStatus> statuses)
    {
      var options = new JsonSerializerOptions
                      {
                        Encoder = BasicJsonUtility.DefaultJsonEncoder,
                        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
                      };

      // The statuses are written in the order given; null properties are left out.
      return BasicJsonUtility.FormatJson(JsonSerializer.Serialize(statuses.Select(d => new PartitionStatusJson
                                                          {
                                                            Partition      = d.Partition,
                                                            State          = d.State.ToString(),
                                                            TablesComplete = d.TablesComplete,
                                                            TablesTotal    = d.TablesTotal,
                                                            CallsMade      = d.CallsMade,
                                                            ShareUsed      = d.ShareUsed,
                                                            ContinuesUtc   = d.ContinuesUtc,
                                                            Message        = d.Message
                                                          }).ToList(), options));
    }

    /// <summary>
    /// The journal as newline-delimited JSON, one entry per line.
    /// </summary>
    /// <returns>The NDJSON text.</returns>
    public string GetJournalAsNdjson()
    {
      var options = new JsonSerializerOptions
                      {
                        Encoder = BasicJsonUtility.DefaultJsonEncoder,
                        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
                      };

      var result = new StringBuilder();

      foreach (RelationAnalysisEvent entry in GetJournal())
      {
        // One JSON object per journal entry with the time in round-trip format; a newline follows
        // every entry, the last one included.
        result.Append(JsonSerializer.Serialize(new JournalEventJson
                                                 {
                                                   TimestampUtc = entry.TimestampUtc.ToString("o", CultureInfo.InvariantCulture),
                                                   Kind         = entry.Kind,
                                                   Partition    = entry.Partition,
                                                   Table        = entry.Table,
                                                   Relation     = entry.Relation,
                                                   Page         = entry.Page,
                                                   CallsMade    = entry.CallsMade,
                                                   Message      = entry.Message
                                                 }, options));
        result.Append('\n');
      }

      return result.ToString();
    }

    /// <summary>
    /// Renders a relation analysis file as Markdown.
    /// </summary>
    /// <param name="file">The file.</param>
    /// <returns>The report.</returns>
    public static string ToMarkdown(RelationAnalysisFile file)
    {
      // Writes, in order, the partitions, the verdict counts, every relation, the tables and, when
      // there are any, the synonyms, each as a Markdown table.
      var sb = new StringBuilder();

      sb.Append("# Relation Analysis").Append("\n\n");
      sb.Append("Connection `").Append(file.ConnectionAlias ?? "(unknown)").Append("`, driver `")
        .Append(file.DriverName ?? "(unknown)").Append("`, written ")
        .Append(file.CreatedUtc.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture)).Append(" UTC.\n\n");

      sb.Append("## Partitions\n\n");
      sb.Append("| Partition | State | Tables complete | Calls |\n|---|---|---:|---:|\n");
      foreach (RelationAnalysisFilePartition partition in file.Partitions)
      {
        sb.Append("| ").Append(EscapeMarkdown(partition.Code)).Append(" | ").Append(partition.State)
          .Append(" | ").Append(partition.TablesComplete.ToString("N0", CultureInfo.InvariantCulture))
          .Append(" of ").Append(partition.TablesTotal.ToString("N0", CultureInfo.InvariantCulture))
          .Append(" | ").Append(partition.CallsMade.ToString("N0", CultureInfo.InvariantCulture))
          .Append(" |\n");
      }

      sb.Append("\n## Verdicts\n\n");
      // The verdict counts cover the selected relations only, sorted ordinally by verdict name.
      foreach (var selectedGroup in file.Relations.Where(d => d.Selected).GroupBy(d => d.Verdict).OrderBy(d => d.Key, StringComparer.Ordinal))
      {
        sb.Append("- ").Append(selectedGroup.Key).Append(": ")
          .Append(selectedGroup.Count().ToString("N0", CultureInfo.InvariantCulture)).Append("\n");
      }

      sb.Append("\n## Relations\n\n");
      sb.Append("| Kind | Relation | Source | Verdict | Filled values | Without referenced row | Partitions |\n|---|---|---|---|---:|---:|---|\n");
      foreach (RelationAnalysisFileRelation relation in file.Relations)
      {
        long complete = relation.Results.Sum(d => d.FilledValues);
        // The column of values without a referenced row also counts values whose carried attribute
        // differs, summed over the partitions.
        long broken   = relation.Results.Sum(d => d.ValuesWithoutParent + d.ValuesWithDifferingAttribute);

        string source;

        source = relation.Statement == null
          ? relation.Description ?? (relation.DeclaredByDriver ? "Declared by the driver" : "Found by the analysis")
          : relation.Statement.Link + ": " + relation.Statement.Quote;

        string verdict = relation.Verdict;

        // Refutation in any partition is noted on the verdict.
        if (relation.Results.Any(d => d.StoppedAtFirstException))
        {
          verdict += " (stopped at the first confirmed exception)";
        }

        // An unselected relation shows Not tested or its not-testable reason instead of a verdict.
        if (!relation.Selected)
        {
          verdict = relation.NotTestableReason == null
            ? "Not tested"
            : "Not testable: " + relation.NotTestableReason;
        }
        else
        {
          string unanswered = UnansweredReasons(relation);

          if (unanswered != null)
          {
            verdict += ": " + unanswered;
          }
        }

        sb.Append("| ").Append(relation.Kind).Append(" | `").Append(EscapeMarkdown(relation.Id)).Append("` | ")
          .Append(EscapeMarkdown(source)).Append(" | ").Append(EscapeMarkdown(verdict))
          .Append(" | ").Append(complete.ToString("N0", CultureInfo.InvariantCulture))
          .Append(" | ").Append(broken.ToString("N0", CultureInfo.InvariantCulture))
          .Append(" | ").Append(string.Join(", ", relation.Results.Select(d => d.Partition)))
          .Append(" |\n");
      }

      sb.Append("\n## Tables\n\n");
      sb.Append("| Partition | Table | Rows | Pages | Calls | Complete | Read until | Primary key |\n|---|---|---:|---:|---:|---|---|---|\n");
      foreach (RelationAnalysisFileTable cohort in file.Tables)
      {
        sb.Append("| ").Append(EscapeMarkdown(cohort.Partition)).Append(" | ").Append(EscapeMarkdown(cohort.Table))
          .Append(" | ").Append(cohort.Rows.ToString("N0", CultureInfo.InvariantCulture))
          .Append(" | ").Append(cohort.Pages.ToString("N0", CultureInfo.InvariantCulture))
          .Append(" | ").Append(cohort.Calls.ToString("N0", CultureInfo.InvariantCulture))
          .Append(" | ").Append(cohort.Complete ? "yes" : cohort.Failure != null ? "no, not answered: " + EscapeMarkdown(cohort.Failure) : cohort.Abandoned ? "no, not needed" : "no")
          .Append(" | ").Append(cohort.CompletedUtc?.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture) ?? string.Empty)
          .Append(" | ").Append(EscapeMarkdown(KeyVerdict(cohort))).Append(" |\n");
      }

      // The synonym section is written only when the file holds at least one synonym result.
      if (file.Synonyms.Count > 0)
      {
        sb.Append("\n## Tables Which May Be the Same Data\n\n");
        sb.Append("The keys of two tables which look alike, compared where both were read completely. The same keys do not prove the same columns or values.\n\n");
        sb.Append("| Partition | Table | Other table | Why they look alike | Verdict | Keys | Keys of the other | In both |\n|---|---|---|---|---|---:|---:|---:|\n");
        foreach (RelationAnalysisFileSynonym synonym in file.Synonyms)
        {
          string verdict = synonym.Verdict == "NotCompared" ? "Not compared: " + synonym.Reason : synonym.Verdict;

          sb.Append("| ").Append(EscapeMarkdown(synonym.Partition)).Append(" | ").Append(EscapeMarkdown(synonym.TableA))
            .Append(" | ").Append(EscapeMarkdown(synonym.TableB))
            .Append(" | ").Append(EscapeMarkdown(string.Join(" ", synonym.Signals)))
            .Append(" | ").Append(EscapeMarkdown(verdict))
            .Append(" | ").Append(synonym.KeysA.ToString("N0", CultureInfo.InvariantCulture))
            .Append(" | ").Append(synonym.KeysB.ToString("N0", CultureInfo.InvariantCulture))
            .Append(" | ").Append(synonym.KeysInBoth.ToString("N0", CultureInfo.InvariantCulture))
            .Append(" |\n");
        }
      }

      return sb.ToString();
    }

    /// <summary>
    /// Writes a relation analysis file to an Excel workbook.
    /// </summary>
    /// <param name="owner">The connection.</param>
    /// <param name="executionOptions">The options of the execution.</param>
    /// <param name="file">The file.</param>
    /// <returns>The workbook.</returns>
    public static byte[] ToExcel(GlobalState owner, ExecutionOptions executionOptions, RelationAnalysisFile file)
    {
      using ExcelPackage package = ExcelExport.CreateExcelPackage(owner, executionOptions, null, null);

      // Four sheets, Relations, Tables, Synonyms and Partitions, each with its headers in row 1
      // and one row per item from row 2, values in header order.
      ExcelWorksheet sheet = package.Workbook.Worksheets.Add("Relations");

      string[] headers = { "Relation", "Kind", "Child table", "Child columns", "Referenced table", "Referenced columns", "Guarantee", "Source", "Verdict", "Partitions analysed", "Rows", "Filled values", "Distinct values", "Without referenced row", "Different carried attribute", "Moved while reading", "Stopped at first exception", "Example ids", "Found in none", "Reason" };

      for (int i = 0; i < headers.Length; i++)
      {
        sheet.Cells[1, i + 1].Value = headers[i];
      }

      int rowNumber = 2;

      foreach (RelationAnalysisFileRelation relation in file.Relations)
      {
        string source;

        source = relation.Statement == null
          ? relation.Description ?? (relation.DeclaredByDriver ? "Declared by the driver" : "Found by the analysis")
          : relation.Statement.Link + ": " + relation.Statement.Quote;

        // The example ids hold at most 20 exceptions over all partitions, each shown by its row id
        // or else by its referenced value.
        object[] values =
        {
          relation.Id, relation.Kind, relation.ChildTable, string.Join(", ", relation.ChildColumns),
          relation.ParentTable, string.Join(", ", relation.ParentColumns), relation.Guarantee, source,
          relation.Selected ? relation.Verdict : relation.NotTestableReason == null ? "Not tested" : "NotTestable: " + relation.NotTestableReason,
          string.Join(", ", relation.Results.Select(d => d.Partition)),
          relation.Results.Sum(d => d.Rows), relation.Results.Sum(d => d.FilledValues), relation.Results.Sum(d => d.DistinctValues),
          relation.Results.Sum(d => d.ValuesWithoutParent), relation.Results.Sum(d => d.ValuesWithDifferingAttribute),
          relation.Results.Sum(d => d.ValuesMovedWhileReading), relation.Results.Any(d => d.StoppedAtFirstException) ? "yes" : "no",
          string.Join(", ", relation.Results.SelectMany(d => d.Exceptions).Take(20).Select(d => d.RowId ?? d.ReferencedValue)),
          relation.Results.Sum(d => d.FoundInNone), relation.Selected ? UnansweredReasons(relation) : relation.NotTestableReason
        };

        for (int i = 0; i < values.Length; i++)
        {
          sheet.Cells[rowNumber, i + 1].Value = values[i];
        }

        rowNumber++;
      }

      ExcelWorksheet tableSheet = package.Workbook.Worksheets.Add("Tables");

      string[] tableHeaders = { "Partition", "Table", "Rows", "Pages", "Calls", "Complete", "Not needed any more", "Read until (UTC)", "Not answered", "Key columns", "Key verdict", "Distinct keys", "Rows without key", "Keys twice on one page", "Keys on two pages", "Key example", "Key reason" };

      for (int i = 0; i < tableHeaders.Length; i++)
      {
        tableSheet.Cells[1, i + 1].Value = tableHeaders[i];
      }

      rowNumber = 2;

      foreach (RelationAnalysisFileTable cohort in file.Tables)
      {
        object[] values =
        {
          cohort.Partition, cohort.Table, cohort.Rows, cohort.Pages, cohort.Calls, cohort.Complete ? "yes" : "no",
          cohort.Abandoned ? "yes" : "no", cohort.CompletedUtc?.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture),
          cohort.Failure, string.Join(", ", cohort.KeyColumns), cohort.KeyVerdict, cohort.DistinctKeys,
          cohort.NullKeyRows, cohort.DuplicateKeys, cohort.RepeatedKeys, cohort.KeyExample, cohort.KeyReason
        };

        for (int i = 0; i < values.Length; i++)
        {
          tableSheet.Cells[rowNumber, i + 1].Value = values[i];
        }

        rowNumber++;
      }

      ExcelWorksheet synonymSheet = package.Workbook.Worksheets.Add("Synonyms");

      string[] synonymHeaders = { "Partition", "Table", "Other table", "Why they look alike", "Verdict", "Keys", "Keys of the other", "In both", "Why not compared" };

      for (int i = 0; i < synonymHeaders.Length; i++)
      {
        synonymSheet.Cells[1, i + 1].Value = synonymHeaders[i];
      }

      rowNumber = 2;

      foreach (RelationAnalysisFileSynonym synonym in file.Synonyms)
      {
        object[] values =
        {
          synonym.Partition, synonym.TableA, synonym.TableB, string.Join(" ", synonym.Signals), synonym.Verdict,
          synonym.KeysA, synonym.KeysB, synonym.KeysInBoth, synonym.Reason
        };

        for (int i = 0; i < values.Length; i++)
        {
          synonymSheet.Cells[rowNumber, i + 1].Value = values[i];
        }

        rowNumber++;
      }

      ExcelWorksheet partitionSheet = package.Workbook.Worksheets.Add("Partitions");

      string[] partitionHeaders = { "Partition", "State", "Tables complete", "Tables needed", "Calls", "Continues (UTC)", "Message" };

      for (int i = 0; i < partitionHeaders.Length; i++)
      {
        partitionSheet.Cells[1, i + 1].Value = partitionHeaders[i];
      }

      rowNumber = 2;

      foreach (RelationAnalysisFilePartition partition in file.Partitions)
      {
        object[] values =
        {
          partition.Code, partition.State, partition.TablesComplete, partition.TablesTotal, partition.CallsMade,
          partition.ContinuesUtc?.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture), partition.Message
        };

        for (int i = 0; i < values.Length; i++)
        {
          partitionSheet.Cells[rowNumber, i + 1].Value = values[i];
        }

        rowNumber++;
      }

      return package.GetAsByteArray();
    }

    /// <summary>
    /// Escapes the pipe and turns line breaks into spaces, so a value stays within its table cell.
    /// </summary>
    private static string EscapeMarkdown(string value)
    {
      return value.Replace("|", "\\|").Replace("\r", " ").Replace("\n", " ");
    }

    /// <summary>
    /// The partitions the connection offers.
    /// </summary>
    /// <returns>The available partitions of the connection.</returns>
    public IReadOnlyList<string> GetOfferedPartitions() => _host.GetOfferedPartitions();

    /// <summary>
    /// The partitions the analysis reads by default.
    /// </summary>
    /// <returns>The partitions.</returns>
    public IReadOnlyList<string> GetDefaultPartitions() => _host.GetPartitions();

    /// <summary>
    /// The summary over the plan and the selected relations.
    /// </summary>
    /// <param name="plan">The plan, or <c>null</c>.</param>
    /// <returns>The summary.</returns>
    public RelationAnalysisSummary GetSummary(RelationAnalysisPlan plan)
    {
      var summary = new RelationAnalysisSummary();

      if (plan != null)
      {
        // Table counts are taken from the first partition of the plan only, as every partition
        // plans the same tables; the rows and calls are summed over all partitions.
        RelationPartitionPlan first = plan.Partitions.FirstOrDefault();

        summary.Tables              = first?.Tables.Count ?? 0;
        summary.ListTables          = first != null ? first.Tables.Count(d => d.HolderTableName != null) : 0;
        summary.Rows                = plan.Partitions.Sum(d => d.KnownRows);
        summary.Calls               = plan.TotalCalls;
        summary.CallsAreApproximate = plan.HasUnknownSizes || plan.HasEstimatedCalls;
        summary.ClockTime           = plan.EstimatedClockTime;
      }

      foreach (AnalysedRelation relation in _relations.Where(d => d.Selected))
      {
        summary.Relations++;

        RelationVerdict verdict = relation.Verdict;

        // The verdicts are counted over the selected relations, each adding one to its verdict's
        // count.
        summary.Verdicts[verdict] = summary.Count(verdict) + 1;
        summary.FilledValues     += relation.Results.Values.Sum(d => d.FilledValues);
        summary.Exceptions       += relation.Results.Values.Sum(d => d.ValuesWithoutParent + d.ValuesWithDifferingAttribute);
      }

      return summary;
    }

    /// <summary>
    /// Shape written by PlanToJson; the attributes fix the order and names of its properties.
    /// </summary>
    [JsonDocumentation("The plan of a relation analysis: the calls and the clock time per partition and the cost per table.",
      Title = "Relation Analysis Plan", AvailableSince = "27.1")]
    private sealed class PlanJson
    {
      [JsonDocumentation("Total number of calls to the platform the plan needs, over all partitions.", Example = "1200", AvailableSince = "27.1")]
      [JsonPropertyOrder(10)]
      [JsonPropertyName("TotalCalls")]
      public long TotalCalls { get; set; }

      [JsonDocumentation("Whether the number of rows of at least one table is unknown, so the figures are a lower bound.", Example = "false", AvailableSince = "27.1")]
      [JsonPropertyOrder(20)]
      [JsonPropertyName("HasUnknownSizes")]
      public bool HasUnknownSizes { get; set; }

      [JsonDocumentation("Estimated clock time of the reading in hours, as the longest of the partitions; absent when no allowance window applies.", Example = "2.5", AvailableSince = "27.1")]
      [JsonPropertyOrder(30)]
      [JsonPropertyName("EstimatedClockTimeHours")]
      public double? EstimatedClockTimeHours { get; set; }

      [JsonDocumentation("Number of relations to be analysed per kind of relation.", AvailableSince = "27.1")]
      [JsonPropertyOrder(40)]
      [JsonPropertyName("RelationsByKind")]
      public Dictionary<string, int> RelationsByKind { get; set; } = new Dictionary<string, int>();

      [JsonDocumentation("The plan per partition.", AvailableSince = "27.1")]
      [JsonPropertyOrder(50)]
      [JsonPropertyName("Partitions")]
      public List<PlanPartitionJson> Partitions { get; set; } = new List<PlanPartitionJson>();
    }

    /// <summary>
    /// One partition in PlanToJson, with its windows and its tables in reading order.
    /// </summary>
    [JsonDocumentation("The plan of a relation analysis for one partition.",
      Title = "Relation Analysis Partition Plan", AvailableSince = "27.1")]
    private sealed class PlanPartitionJson
    {
      [JsonDocumentation("Code of the partition.", Example = "868056", AvailableSince = "27.1")]
      [JsonPropertyOrder(10)]
      [JsonPropertyName("Partition")]
      public string Partition { get; set; } = string.Empty;

      [JsonDocumentation("Number of calls to the platform the partition needs.", Example = "300", AvailableSince = "27.1")]
      [JsonPropertyOrder(20)]
      [JsonPropertyName("TotalCalls")]
      public long TotalCalls { get; set; }

      [JsonDocumentation("Sum of the numbers of rows known of the tables of the partition.", Example = "150000", AvailableSince = "27.1")]
      [JsonPropertyOrder(30)]
      [JsonPropertyName("KnownRows")]
      public long KnownRows { get; set; }

      [JsonDocumentation("Whether the number of rows of at least one table of the partition is unknown.", Example = "false", AvailableSince = "27.1")]
      [JsonPropertyOrder(40)]
      [JsonPropertyName("HasUnknownSizes")]
      public bool HasUnknownSizes { get; set; }

      [JsonDocumentation("The allowance windows of the platform and how many of each the partition needs.", AvailableSince = "27.1")]
      [JsonPropertyOrder(50)]
      [JsonPropertyName("Windows")]
      public List<PlanWindowJson> Windows { get; set; } = new List<PlanWindowJson>();

      [JsonDocumentation("The tables of the partition in the order of reading, with their cost.", AvailableSince = "27.1")]
      [JsonPropertyOrder(60)]
      [JsonPropertyName("Tables")]
      public List<PlanTableJson> Tables { get; set; } = new List<PlanTableJson>();
    }

    /// <summary>
    /// One allowance window in PlanToJson, copied from a RelationWindowEstimate with its duration
    /// in hours.
    /// </summary>
    [JsonDocumentation("One allowance window of the platform in the plan of a partition.",
      Title = "Relation Analysis Window Estimate", AvailableSince = "27.1")]
    private sealed class PlanWindowJson
    {
      [JsonDocumentation("Length of the allowance window.", Example = "Day", AvailableSince = "27.1")]
      [JsonPropertyOrder(10)]
      [JsonPropertyName("Window")]
      public string Window { get; set; } = string.Empty;

      [JsonDocumentation("Number of calls the platform allows per window.", Example = "5000", AvailableSince = "27.1")]
      [JsonPropertyOrder(20)]
      [JsonPropertyName("Limit")]
      public long Limit { get; set; }

      [JsonDocumentation("Number of calls per window the analysis may use of the limit.", Example = "2500", AvailableSince = "27.1")]
      [JsonPropertyOrder(30)]
      [JsonPropertyName("AllowedCalls")]
      public long AllowedCalls { get; set; }

      [JsonDocumentation("Number of windows the partition needs.", Example = "1", AvailableSince = "27.1")]
      [JsonPropertyOrder(40)]
      [JsonPropertyName("WindowsNeeded")]
      public long WindowsNeeded { get; set; }

      [JsonDocumentation("Clock time in hours the windows needed take.", Example = "24", AvailableSince = "27.1")]
      [JsonPropertyOrder(50)]
      [JsonPropertyName("DurationHours")]
      public double DurationHours { get; set; }
    }

    /// <summary>
    /// One table in PlanToJson, copied from a RelationTablePlan.
    /// </summary>
    [JsonDocumentation("One table in the plan of a partition, with its cost.",
      Title = "Relation Analysis Table Plan", AvailableSince = "27.1")]
    private sealed class PlanTableJson
    {
      [JsonDocumentation("Position of the table in the order of reading, from 1.", Example = "1", AvailableSince = "27.1")]
      [JsonPropertyOrder(10)]
      [JsonPropertyName("Order")]
      public int Order { get; set; }

      [JsonDocumentation("Full name of the table.", Example = "ExactOnlineREST.Incremental.TransactionLinesIncremental", AvailableSince = "27.1")]
      [JsonPropertyOrder(20)]
      [JsonPropertyName("Table")]
      public string Table { get; set; } = string.Empty;

      [JsonDocumentation("Number of rows of the table; absent when unknown.", Example = "150000", AvailableSince = "27.1")]
      [JsonPropertyOrder(30)]
      [JsonPropertyName("Rows")]
      public long? Rows { get; set; }

      [JsonDocumentation("Lower bound of the number of rows when the exact number is unknown.", Example = "1000", AvailableSince = "27.1")]
      [JsonPropertyOrder(40)]
      [JsonPropertyName("RowsLowerBound")]
      public long? RowsLowerBound { get; set; }

      [JsonDocumentation("Number of calls to read the rows of the table.", Example = "250", AvailableSince = "27.1")]
      [JsonPropertyOrder(50)]
      [JsonPropertyName("Calls")]
      public long Calls { get; set; }

      [JsonDocumentation("Number of calls to count the rows of the table.", Example = "1", AvailableSince = "27.1")]
      [JsonPropertyOrder(60)]
      [JsonPropertyName("CountCalls")]
      public long CountCalls { get; set; }

      [JsonDocumentation("Full name of the table through which this table is read, when it is not read on its own.", AvailableSince = "27.1")]
      [JsonPropertyOrder(70)]
      [JsonPropertyName("ReadsThrough")]
      public string ReadsThrough { get; set; }

      [JsonDocumentation("Number of relations the table takes part in.", Example = "4", AvailableSince = "27.1")]
      [JsonPropertyOrder(80)]
      [JsonPropertyName("Relations")]
      public int Relations { get; set; }
    }

    /// <summary>
    /// One partition status in PartitionStatusesToJson.
    /// </summary>
    [JsonDocumentation("How far the reading of one partition of a relation analysis is.",
      Title = "Relation Analysis Partition Status", AvailableSince = "27.1")]
    private sealed class PartitionStatusJson
    {
      [JsonDocumentation("Code of the partition.", Example = "868056", AvailableSince = "27.1")]
      [JsonPropertyOrder(10)]
      [JsonPropertyName("Partition")]
      public string Partition { get; set; } = string.Empty;

      [JsonDocumentation("State of the reading of the partition.", Example = "Reading", AvailableSince = "27.1")]
      [JsonPropertyOrder(20)]
      [JsonPropertyName("State")]
      public string State { get; set; } = string.Empty;

      [JsonDocumentation("Number of tables of the partition read completely.", Example = "3", AvailableSince = "27.1")]
      [JsonPropertyOrder(30)]
      [JsonPropertyName("TablesComplete")]
      public int TablesComplete { get; set; }

      [JsonDocumentation("Number of tables of the partition to be read.", Example = "7", AvailableSince = "27.1")]
      [JsonPropertyOrder(40)]
      [JsonPropertyName("TablesTotal")]
      public int TablesTotal { get; set; }

      [JsonDocumentation("Number of calls to the platform made for the partition.", Example = "120", AvailableSince = "27.1")]
      [JsonPropertyOrder(50)]
      [JsonPropertyName("CallsMade")]
      public long CallsMade { get; set; }

      [JsonDocumentation("Share of the allowance of the platform used, from 0 to 1.", Example = "0.25", AvailableSince = "27.1")]
      [JsonPropertyOrder(60)]
      [JsonPropertyName("ShareUsed")]
      public double? ShareUsed { get; set; }

      [JsonDocumentation("Moment the reading continues after waiting for the next allowance window, in UTC.", Example = "2026-11-08T00:00:00Z", AvailableSince = "27.1")]
      [JsonPropertyOrder(70)]
      [JsonPropertyName("ContinuesUtc")]
      public DateTime? ContinuesUtc { get; set; }

      [JsonDocumentation("Message on the state of the partition.", AvailableSince = "27.1")]
      [JsonPropertyOrder(80)]
      [JsonPropertyName("Message")]
      public string Message { get; set; }
    }

    /// <summary>
    /// One line of GetJournalAsNdjson; unlike the other JSON shapes, its property names are in
    /// snake case.
    /// </summary>
    [JsonDocumentation("One event of the reading journal of a relation analysis.",
      Title = "Relation Analysis Journal Event", AvailableSince = "27.1")]
    private sealed class JournalEventJson
    {
      [JsonDocumentation("Moment of the event in UTC, in the round-trip format.", Example = "2026-11-07T10:15:30.0000000Z", AvailableSince = "27.1")]
      [JsonPropertyOrder(10)]
      [JsonPropertyName("timestamp_utc")]
      public string TimestampUtc { get; set; } = string.Empty;

      [JsonDocumentation("Kind of event.", Example = "page", AvailableSince = "27.1")]
      [JsonPropertyOrder(20)]
      [JsonPropertyName("kind")]
      public string Kind { get; set; } = string.Empty;

      [JsonDocumentation("Code of the partition the event is about.", Example = "868056", AvailableSince = "27.1")]
      [JsonPropertyOrder(30)]
      [JsonPropertyName("partition")]
      public string Partition { get; set; }

      [JsonDocumentation("Full name of the table the event is about.", AvailableSince = "27.1")]
      [JsonPropertyOrder(40)]
      [JsonPropertyName("table")]
      public string Table { get; set; }

      [JsonDocumentation("The relation the event is about.", AvailableSince = "27.1")]
      [JsonPropertyOrder(50)]
      [JsonPropertyName("relation")]
      public string Relation { get; set; }

      [JsonDocumentation("Number of the page read.", Example = "3", AvailableSince = "27.1")]
      [JsonPropertyOrder(60)]
      [JsonPropertyName("page")]
      public long? Page { get; set; }

      /// <summary>
      /// Set from the calls passed to Journal with this one event, such as the calls of one page,
      /// and 0 for events without calls.
      /// </summary>
      [JsonDocumentation("Number of calls to the platform made up to the event.", Example = "120", AvailableSince = "27.1")]
      [JsonPropertyOrder(70)]
      [JsonPropertyName("calls_made")]
      public int CallsMade { get; set; }

      [JsonDocumentation("Message describing the event.", AvailableSince = "27.1")]
      [JsonPropertyOrder(80)]
      [JsonPropertyName("message")]
      public string Message { get; set; } = string.Empty;
    }
  }
}
