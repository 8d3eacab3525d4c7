/*
 * Writes metadata changes for table partitions and their versions through the backing provider.
 * Each update builds a field collection for a metadata table, a QueryObject filtering on the row
 * id, and a ParameterList of new values. Helper methods then append audit columns and parameters
 * before `Update` runs. Both update methods throw unless the status is a success and exactly one
 * row changed, and only then bump a statistic counter. ComputeVersionDates executes nothing; it
 * fills a version's three lifecycle dates on the object and in a caller-supplied parameter list.
 */
using Microsoft.OData.Edm;
using System.Data;
using System.Linq.Expressions;
using static Draritix.Basics.StringifyFormat;

using static Draritix.Basics.Helpers;
using static Draritix.Basics.DraritixTrace;
using DataColumn=System.Data.DataColumn;

// ReSharper disable All

namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider: GenericServiceDataProvider
{
    #region DmlTask

    /// <summary>
    /// Sets the logical view name and its md5 on the single partition row whose id equals tp.Id,
    /// then counts the change.
    /// </summary>
    private void UpdateTablePartitionView(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string state, DcTablePartition tp)
    {
        // Checked before the provider is resolved or any collection is built, so a null partition
        // fails with its own code.
        if (tp == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendch463", "Table partition missing.");
        }

        // The provider returned here performs the `Update` at the end of the method.
        var ps = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

        // The columns added to this collection are the ones the update touches, plus the audit
        // columns the helpers append below.
        var pt = CreateEntityFieldCollection(owner, executionOptions, sqlExecutionStep, GetTablePartitionsTableName());

        // The id column goes into the collection so the filter can reference one of its columns;
        // no parameter is set for it.
        var idColumn = pt.Add(owner, executionOptions, CreateIdColumn(owner, executionOptions));
        var viewNameColumn = pt.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "lv_ptn_view_name", "string"));
        var viewMd5Column = pt.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "lv_ptn_view_md5", "string"));

        var pu = new QueryObject();

        // Filtering on the id aims the update at one row; the row-count check after `Update`
        // enforces that exactly one matched.
        pu.AddFilter(
            owner,
            executionOptions,
            idColumn,
            CompareOperator.Equals,
            tp.Id);

        var pw = new ParameterList();

        // Parameter names come from the column objects, so each value binds to the column of the
        // same name.
        pw.Add(
            owner,
            executionOptions,
            viewNameColumn.Name,
            "string",
            tp.LogicalPartitionViewName);

        pw.Add(
            owner,
            executionOptions,
            viewMd5Column.Name,
            "string",
            tp.LogicalPartitionViewMd5);

        // Adds the transaction-modified column to pt if it is absent, then a string parameter for
        // it carrying the code passed here.
        EnsureColumnsAndAddStringParameter(
            owner,
            executionOptions,
            sqlExecutionStep,
            ps,
            pt,
            pw,
            "itgendch740");

        // Runs after the string helper, so the transaction-modified column already exists and
        // EnsureMetadataColumns skips it.
        EnsureColumnsAndAddBoolParameter(
            owner,
            executionOptions,
            sqlExecutionStep,
            ps,
            pt,
            pw,
            true);

        ResultSet un = null;

        // px is the result status and py the number of rows affected.
        var (px, py) = ps
            .Update(
                owner,
                executionOptions,
                sqlExecutionStep,
                pt,
                pu,
                pw,
                un);

        // Status is checked first; the row count is only trusted after a success status.
        if (!px.IsSuccessState())
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgendch464",
                $"Invalid result status '{px}'."
            );
        }

        // Rejects both zero rows (no partition with that id) and more than one.
        if (py != 1)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgendch721",
                $"Exactly one row should have updated been instead instead of {py:N0}."
            );
        }

        // Reached only when both checks pass, so the counter reflects confirmed single-row
        // updates.
        IncreaseStatistic(
            owner,
            executionOptions,
            sqlExecutionStep,
            "count-metadata-table-partitions-update-state",
            1);
    }

    /// <summary>
    /// Sets active_flag to 'N' on the version row with tpv.Id, counts it, and registers an event
    /// log entry that ties the version to its partition and table.
    /// </summary>
    private void InactivateTablePartitionVersion(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DcTablePartitionVersion tpv)
    {
        if (tpv == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendch270", "Table partition version missing.");
        }

        var ps = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

        // The version, its partition and that partition's table are each validated before any
        // write; here pt is the table, not a field collection.
        tpv.Validate(owner, executionOptions);

        var qg = tpv
            .TablePartition;

        qg.Validate(owner, executionOptions);
        
        var pt = qg
            .Table;

        pt.Validate(owner, executionOptions);

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Inactivate version {tpv.Version} in state '{tpv.State}'.",
            "itgendci092",
            LoggingLevel.Debug
        );

        var pu = new QueryObject();

        var pv_ = CreateEntityFieldCollection(owner, executionOptions, sqlExecutionStep, GetTablePartitionVersionsTableName());

        var idColumn = pv_.Add(owner, executionOptions, CreateIdColumn(owner, executionOptions));
        var activeFlagColumn = pv_.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "active_flag", "char"));

        // Starts with room for one parameter; the helpers below append more.
        var jf = new ParameterList(1);

        jf.Add(
            owner,
            executionOptions,
            activeFlagColumn.Name,
            "char",
            'N'
        );

        // The in-memory version is marked 'N' before the database write, so if `Update` throws,
        // tpv already shows 'N'.
        tpv.ActiveFlag = 'N';
        
        EnsureColumnsAndAddStringParameter(
            owner,
            executionOptions,
            sqlExecutionStep,
            ps,
            pv_,
            jf,
            "itgendch741");

        EnsureColumnsAndAddBoolParameter(
            owner,
            executionOptions,
            sqlExecutionStep,
            ps,
            pv_,
            jf,
            true);

        // The filter lives in pu and the values in jf, so adding the filter after the parameters
        // does not change either list.
        pu.AddFilter(
            owner,
            executionOptions,
            idColumn,
            CompareOperator.Equals,
            tpv.Id);

        ResultSet jg = null;

        var (pw, px) = ps
            .Update(
                owner,
                executionOptions,
                sqlExecutionStep,
                pv_,
                pu,
                jf,
                jg
            );

        if (!pw.IsSuccessState())
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgendch225",
                $"Invalid result status '{pw}'."
            );
        }

        // Same single-row rule as the partition view update: zero or several rows both throw.
        if (px != 1)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgendch722",
                $"Exactly one row should have updated been instead instead of {px:N0}."
            );
        }

        IncreaseStatistic(
            owner,
            executionOptions,
            sqlExecutionStep,
            "count-metadata-table-partition-versions-inactivate",
            1);

        // The message is the translated text formatted with the version label and state; the id
        // arguments link the entry to the table's DcrId, the table, the version, the partition and
        // its PtnId.
        var qh = new DcEventLog(
            owner,
            executionOptions,
            "itgendch273",
            StringifyFormat.FormatSafe(
                ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql_dch273_user_message_par2"
                ),
                tpv.Label,
                tpv.State
            ),
            dcrId: pt.DcrId,
            tbeId: pt.Id,
            tpnId: tpv.Id,
            tptId: qg.Id,
            ptnId: qg.PtnId,
            dateStarted: DateTime.UtcNow,
            value1: $"{tpv.State}",
            tptLabel: qg.Label
        );

        // Registered only after the update and counter succeeded, so a failed inactivation leaves
        // no log entry.
        RegisterEventLog(
            owner,
            executionOptions,
            sqlExecutionStep,
            qh,
            false);
    }

    /// <summary>
    /// Derives three chained UTC dates for a version, stores them on tpv, and adds them to jt under
    /// the names of the obs, drp and a columns.
    /// </summary>
    private void ComputeVersionDates(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DcTablePartitionVersion tpv, long? addMs, DatabaseColumn obs, DatabaseColumn drp, DatabaseColumn a, ParameterList jt, DateTime now)
    {
        tpv.Validate(owner, executionOptions);
        
        var qg = tpv
            .TablePartition;

        qg.Validate(owner, executionOptions);

        var pt = qg
            .Table;

        // Each of the three dates is assigned on every path below before use.
        DateTime at;
        DateTime df;
        DateTime km;

        // A non-null addMs overrides the configured delay and is measured in milliseconds rather
        // than seconds.
        if (addMs != null)
        {
            at = now.AddMilliseconds((double) addMs.Value);
        }
        else
        {
            // The first non-null of partition, table and settings default wins. Example: now
            // 12:00:00, partition value null, table 3600 gives 13:00:00.
            at = now.AddSeconds(
                (double) (
                    qg.SecondsBeforeObsolete
                    ?? pt.SecondsBeforeObsolete
                    ?? SettingsSecondsBeforeObsoleteDefaulted)
            );
        }

        // Measured from the obsolete date, not from now. Continuing the example, a partition value
        // of 600 gives 13:10:00.
        df = at.AddSeconds(
            (double) (
                qg.SecondsBeforeDroppable
                ?? pt.SecondsBeforeDroppable
                ?? SecondsBeforeDroppableDefaulted)
            );

        // Measured from the droppable date. With a resolved 86400 seconds, the example gives
        // 13:10:00 on the next day.
        km = df.AddSeconds(
            (double) (
                qg.SecondsMetadataIsDroppable
                ?? pt.SecondsMetadataIsDroppable
                ?? SecondsMetadataIsDroppableDefaulted)
        );

        // The same values go to the object and to jt, so the in-memory version matches what the
        // caller's statement writes.
        tpv.DateAtWhichBecomesObsoleteUtc = at;
        tpv.DateAtWhichBecomesDroppableUtc = df;
        tpv.DateAtWhichMetadataIsDroppableUtc = km;

        jt.Add(owner, executionOptions, obs.Name, "datetime", at);
        jt.Add(owner, executionOptions, drp.Name, "datetime", df);
        jt.Add(owner, executionOptions, a.Name, "datetime", km);
    }

    /// <summary>
    /// Both steps must run together: the column makes the field collection aware of the value the
    /// parameter supplies.
    /// </summary>
    private void EnsureColumnsAndAddStringParameter(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase ps, EntityFieldCollection pt, ParameterList pu, string value)
    {
        EnsureStringColumn(owner, executionOptions, sqlExecutionStep, pt);

        AddStringParameter(owner, executionOptions, sqlExecutionStep, ps, pu, value);
    }

    /// <summary>
    /// Adds the transaction-modified column only when pt lacks it, with fetchByDefault true, unlike
    /// the same column in EnsureMetadataColumns.
    /// </summary>
    private void EnsureStringColumn(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection pt)
    {
        // New columns take the next position after the existing ones.
        int pw = pt.Count;

        if (!pt.ContainsField(owner, executionOptions, GetTransactionModifiedColumnName(owner, executionOptions)))
        {
            pt.Add(owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    pw++,
                    GetTransactionModifiedColumnName(owner, executionOptions),
                    "string",
                    null,
                    fetchByDefault: true));
        }
    }
    
    /// <summary>
    /// The parameter name matches the column EnsureStringColumn adds; this method does not check
    /// that the column exists.
    /// </summary>
    private void AddStringParameter(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase ps, ParameterList pu, string value)
    {
        pu.Add(owner, executionOptions, GetTransactionModifiedColumnName(owner, executionOptions), "string", value);
    }
    
    /// <summary>
    /// Adds the audit columns, then hands the flag to AddInsertionParameterss to add their
    /// parameters.
    /// </summary>
    private void EnsureColumnsAndAddBoolParameter(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase ps, EntityFieldCollection pt, ParameterList pu, bool ignoreInsertErrors)
    {
        EnsureMetadataColumns(owner, executionOptions, sqlExecutionStep, pt);

        AddInsertionParameterss(owner, executionOptions, sqlExecutionStep, ps, pu, ignoreInsertErrors);
    }

    /// <summary>
    /// Same as the bool variant, but also forwards pm to AddInsertionParameterss.
    /// </summary>
    private void EnsureColumnsAndAddDecimalParameter(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase ps, EntityFieldCollection pt, ParameterList pu, bool ignoreInsertErrors, decimal? pm)
    {
        EnsureMetadataColumns(owner, executionOptions, sqlExecutionStep, pt);

        AddInsertionParameterss(owner, executionOptions, sqlExecutionStep, ps, pu, ignoreInsertErrors, pm);
    }

    /// <summary>
    /// Appends any of ten audit columns that pt lacks: two datetime columns, the rest strings, all
    /// with fetchByDefault false. Example: after the partition view update has added id, name, md5
    /// and transaction-modified, pw starts at 4 and the nine missing columns take indices 4 to 12.
    /// </summary>
    private void EnsureMetadataColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection pt)
    {
        // pw advances only when a column is added, so positions stay contiguous whichever columns
        // already exist.
        int pw = pt.Count;

        // Each check calls the name getter again for the Add, so both use the same name only if
        // the getter returns the same value each time.
        if (!pt.ContainsField(owner, executionOptions, GetDateCreatedColumnName(owner, executionOptions)))
        {
            pt.Add(owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    pw++,
                    GetDateCreatedColumnName(owner, executionOptions),
                    "datetime",
                    null,
                    fetchByDefault: false));
        }

        if (!pt.ContainsField(owner, executionOptions, GetCreatedByColumnName(owner, executionOptions)))
        {
            pt.Add(owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    pw++,
                    GetCreatedByColumnName(owner, executionOptions),
                    "string",
                    null,
                    fetchByDefault: false));
        }

        if (!pt.ContainsField(owner, executionOptions, GetCreatedAtColumnName(owner, executionOptions)))
        {
            pt.Add(owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    pw++,
                    GetCreatedAtColumnName(owner, executionOptions),
                    "string",
                    null,
                    fetchByDefault: false));
        }

        if (!pt.ContainsField(owner, executionOptions, GetSessionCreatedColumnName(owner, executionOptions)))
        {
            pt.Add(owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    pw++,
                    GetSessionCreatedColumnName(owner, executionOptions),
                    "string",
                    null,
                    fetchByDefault: false));
        }

        if (!pt.ContainsField(owner, executionOptions, GetTransactionCreatedColumnName(owner, executionOptions)))
        {
            pt.Add(owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    pw++,
                    GetTransactionCreatedColumnName(owner, executionOptions),
                    "string",
                    null,
                    fetchByDefault: false));
        }

        if (!pt.ContainsField(owner, executionOptions, GetDateModifiedColumnName(owner, executionOptions)))
        {
            pt.Add(owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    pw++,
                    GetDateModifiedColumnName(owner, executionOptions),
                    "datetime",
                    null,
                    fetchByDefault: false));
        }

        if (!pt.ContainsField(owner, executionOptions, GetModifiedByColumnName(owner, executionOptions)))
        {
            pt.Add(owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    pw++,
                    GetModifiedByColumnName(owner, executionOptions),
                    "string",
                    null,
                    fetchByDefault: false));
        }

        if (!pt.ContainsField(owner, executionOptions, GetModifiedAtColumnName(owner, executionOptions)))
        {
            pt.Add(owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    pw++,
                    GetModifiedAtColumnName(owner, executionOptions),
                    "string",
                    null,
                    fetchByDefault: false));
        }

        if (!pt.ContainsField(owner, executionOptions, GetSessionModifiedColumnName(owner, executionOptions)))
        {
            pt.Add(owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    pw++,
                    GetSessionModifiedColumnName(owner, executionOptions),
                    "string",
                    null,
                    fetchByDefault: false));
        }

        // In the callers shown, EnsureStringColumn has already added this column, so this branch
        // is skipped there and the fetchByDefault true setting stays.
        if (!pt.ContainsField(owner, executionOptions, GetTransactionModifiedColumnName(owner, executionOptions)))
        {
            pt.Add(owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    pw++,
                    GetTransactionModifiedColumnName(owner, executionOptions),
                    "string",
                    null,
                    fetchByDefault: false));
        }
    }

    #endregion
}
