/*
 * Streams the rows of a SQL result set that has named columns and an alias. Rows come from one of
 * three sources: a fixed sequence of sparse arrays, a function called with the current variable
 * row, or an upstream result set. Each constructor sets Fields first, optionally qualifying them
 * with the alias and renaming duplicates. It then sets Alias and calls SetFirehoseMetadata, which
 * builds the column lookup delegates from both. Filters given to ExtendMinimumFilterQueryObject
 * are passed up the chain of sources. On enumeration, Iterator resolves the filter values, picks a
 * source and stores it, applies row-level security and compression, and yields rows while
 * recording counts on an execution step.
 */
using Draritix.Basics;
using Draritix.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;

namespace Draritix.Sql.V2
{
    /// <summary>
    /// An enumerable with fields and a name.
    /// </summary>
    public class FirehoseResultSet
    {
        /// <summary>
        /// Object counter.
        /// </summary>
        private static int currentObjectId = 0;

        /// <summary>
        /// Created once when the type is initialized and shared by every instance;
        /// GlobalState.ForDestructor is given the type name.
        /// </summary>
        private static readonly GlobalState globalStateForDestructor = GlobalState.ForDestructor("FirehoseResultSet");
        private static readonly ExecutionOptions executionOptionsForDestructor = ExecutionOptions.GetDefaultExecutionOptions( globalStateForDestructor, null, null, false, "ExecutionOptionsDestructor" );

        /// <summary>
        /// Read only by the constructor that builds a result set without data; while false, that
        /// constructor writes no trace line.
        /// </summary>
        private static bool trace = false;
        private static bool traceGroup;

        private readonly IProviderManager manager;
        /// <summary>
        /// Set directly by two of the constructors. Otherwise Iterator fills it on first
        /// enumeration from sourceFuncOnManager or sourceFirehoseResultSet. Once set, it stays on
        /// the instance and later passes reuse it instead of choosing a source again.
        /// </summary>
        private IEnumerable<ISparseArray> sourceData;
        /// <summary>
        /// Upstream result set used by the chaining constructor; it is the fallback data source in
        /// Iterator and the target of filter propagation in ExtendMinimumFilterQueryObject.
        /// </summary>
        private FirehoseResultSet sourceFirehoseResultSet;
        /// <summary>
        /// Called with the current variable row to produce the rows; in Iterator it takes
        /// precedence over sourceFirehoseResultSet.
        /// </summary>
        private Func<ISparseArray, IEnumerable<ISparseArray>> sourceFuncOnManager;

        /// <summary>
        /// Objectid, used for troubleshooting.
        /// </summary>
        public int ObjectId { get; private set; }

        /// <summary>
        /// Starts as a fresh instance, and constructors replace it only with a non-null argument,
        /// so it is never null.
        /// </summary>
        public ResultSetAuditInformation AuditInformation { get; private set; } = new ResultSetAuditInformation();

        /// <summary>
        /// Constructs a firehose result set.
        /// </summary>
        /// <param name="owner">Owner of the session state.</param>
        /// <param name="executionOptions">Options to be used during execution.</param>
        /// <param name="manager">Provider manager.</param>
        /// <param name="alias">Alias</param>
        /// <param name="sourceFields">Source fields.</param>
        /// <param name="sourceData">Source data.</param>
        /// <param name="qualifyAllFields">Whether to add the alias to all fields.</param>
        /// <param name="auditInformation">Alias, Fields(match with position in enumerator), Enumerator, etc.</param>
        public FirehoseResultSet(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string alias, SqlColumnDefinitionCollection sourceFields, IEnumerable<ISparseArray> sourceData, bool qualifyAllFields, ResultSetAuditInformation auditInformation)
        {
            // Runs first so ObjectId is already assigned if SetFirehoseMetadata throws and
            // attaches the id to the exception data.
            Construct();

            this.manager = manager;

            // Qualifying prefixes each field with the alias and renames same-named fields; without
            // it the caller's collection object itself becomes Fields, so later changes to it show
            // here.
            if (qualifyAllFields)
            {
                Fields = QualifyFields(owner, executionOptions, alias, sourceFields);
            }
            else
            {
                Fields = sourceFields;
            }

            // Stored as given; Iterator later wraps it with row-level security and, if needed,
            // compression.
            this.sourceData = sourceData;

            // Fields and Alias must both be set before SetFirehoseMetadata, because the symbol
            // table and its error messages read them.
            Alias_Construct(owner, executionOptions, alias);

            // Throws if Fields is null or holds two names the column-name comparer treats as
            // equal, so an unqualified input with duplicates fails construction here.
            SetFirehoseMetadata(owner, executionOptions, manager);

            // A null argument keeps the default instance.
            if (auditInformation != null)
            {
                AuditInformation = auditInformation;
            }
        }

        /// <summary>
        /// Constructs a firehose result set.
        /// </summary>
        /// <param name="owner">Owner of the session state.</param>
        /// <param name="executionOptions">Options to be used during execution.</param>
        /// <param name="manager">Provider manager.</param>
        /// <param name="alias">Alias</param>
        /// <param name="sourceFields">Source fields.</param>
        /// <param name="sourceData">Source data.</param>
        /// <param name="qualifyAllFields">Whether to add the alias to all fields.</param>
        /// <param name="auditInformation">Alias, Fields(match with position in enumerator), Enumerator, etc.</param>
        public FirehoseResultSet(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string alias, DatabaseColumnDefinitionCollection sourceFields, IEnumerable<ISparseArray> sourceData, bool qualifyAllFields, ResultSetAuditInformation auditInformation)
        {
            Construct();

            this.manager = manager;

            if (qualifyAllFields)
            {
                Fields = QualifyFields(owner, executionOptions, alias, sourceFields);
            }
            else
            {
                // Without qualification the database column collection is turned into a new
                // SqlColumnDefinitionCollection, since Fields needs that type.
                Fields = new SqlColumnDefinitionCollection(owner, executionOptions, sourceFields);
            }

            this.sourceData = sourceData;

            Alias_Construct(owner, executionOptions, alias);

            SetFirehoseMetadata(owner, executionOptions, manager);

            if (auditInformation != null)
            {
                AuditInformation = auditInformation;
            }
        }

        /// <summary>
        /// Constructs a firehose result set.
        /// </summary>
        /// <param name="owner">Owner of the session state.</param>
        /// <param name="executionOptions">Options to be used during execution.</param>
        /// <param name="manager">Provider manager.</param>
        /// <param name="alias">Alias</param>
        /// <param name="sourceFields">Source fields.</param>
        /// <param name="sourceFunc">Source function supply enumerable per manager.SessionStateContext.ExecutionVariables.Current.</param>
        /// <param name="qualifyAllFields">Whether to add the alias to all fields.</param>
        /// <param name="auditInformation">Alias, Fields(match with position in enumerator), Enumerator, etc.</param>
        public FirehoseResultSet(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string alias, SqlColumnDefinitionCollection sourceFields, Func<ISparseArray, IEnumerable<ISparseArray>> sourceFunc, bool qualifyAllFields, ResultSetAuditInformation auditInformation)
        {
            Construct();

            this.manager = manager;

            if (qualifyAllFields)
            {
                Fields = QualifyFields(owner, executionOptions, alias, sourceFields);
            }
            else
            {
                Fields = sourceFields;
            }

            // sourceData stays null here, so the function runs only when Iterator first
            // enumerates, and it receives that call's variable row.
            sourceFuncOnManager = sourceFunc;

            Alias_Construct(owner, executionOptions, alias);

            SetFirehoseMetadata(owner, executionOptions, manager);

            if (auditInformation != null)
            {
                AuditInformation = auditInformation;
            }
        }

        private void Construct()
        {
            // Interlocked.Increment gives each instance a distinct id even when constructors run
            // on several threads; the first instance gets 1.
            ObjectId = Interlocked.Increment(ref currentObjectId);
        }

        internal void CheckLicense(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string licenseCode, string displayName)
        {
            // Throws a license exception, with a translated message formatted with displayName and
            // licenseCode, when the current application is not licensed for licenseCode.
            if (!FunctionLicenseRequirementsBase.GetCurrent(owner, executionOptions).IsLicensed(owner, executionOptions, Application.GetMyApp(owner, executionOptions), licenseCode))
            {
                throw new DraritixLicenseException(
                  owner, executionOptions, "itgenlic768",
                  Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic768_user_message_par2").FormatSafe(displayName, licenseCode),
                  Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic768_hint")
                  );
            }
        }

        /// <summary>
        /// Constructs a firehose result set.
        /// </summary>
        /// <param name="owner">Owner of the session state.</param>
        /// <param name="executionOptions">Options to be used during execution.</param>
        /// <param name="manager">Provider manager.</param>
        /// <param name="alias">Alias.</param>
        /// <param name="fields">Fields of the result set.</param>
        /// <param name="qualifyAllFields">Whether to add the alias to all fields.</param>
        /// <param name="auditInformation">Alias, Fields(match with position in enumerator), Enumerator, etc.</param>
        public FirehoseResultSet(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string alias, SqlColumnDefinitionCollection fields, bool qualifyAllFields, ResultSetAuditInformation auditInformation)
        {
            // No data source is set here. Unless sourceFirehoseResultSet is assigned afterwards,
            // as the chaining constructor does, or a derived class overrides Iterator, enumeration
            // ends in the itgensql066 exception.
            Construct();

            if (trace)
            {
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $"Construct empty firehose result set ID #FRT{ObjectId:N0} '{alias}'.",
                  "itgencrt001"
                  );
            }

            this.manager = manager;

            // Here Alias is set before Fields; either order works as long as both come before
            // SetFirehoseMetadata.
            Alias_Construct(owner, executionOptions, alias);

            if (qualifyAllFields)
            {
                Fields = QualifyFields(owner, executionOptions, alias, fields);
            }
            else
            {
                // A new collection object is built from fields rather than keeping the caller's
                // instance.
                Fields = new SqlColumnDefinitionCollection(owner, executionOptions, fields);
            }

            SetFirehoseMetadata(owner, executionOptions, manager);

            if (auditInformation != null)
            {
                AuditInformation = auditInformation;
            }
        }

        /// <summary>
        /// Constructs a firehose result set.
        /// </summary>
        /// <param name="owner">Owner of the session state.</param>
        /// <param name="executionOptions">Options to be used during execution.</param>
        /// <param name="manager">Provider manager.</param>
        /// <param name="alias">Alias.</param>
        /// <param name="sourceFirehoseResultSet">Source result set.</param>
        /// <param name="qualifyAllFields">Whether to add the alias to all fields.</param>
        public FirehoseResultSet(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string alias, FirehoseResultSet sourceFirehoseResultSet, bool qualifyAllFields) : this(owner, executionOptions, manager, alias, sourceFirehoseResultSet, qualifyAllFields, FilterSource.Where)
        {
        }

        /// <summary>
        /// Constructs a firehose result set.
        /// </summary>
        /// <param name="owner">Owner of the session state.</param>
        /// <param name="executionOptions">Options to be used during execution.</param>
        /// <param name="manager">Provider manager.</param>
        /// <param name="alias">Alias.</param>
        /// <param name="sourceFirehoseResultSet">Source result set.</param>
        /// <param name="qualifyAllFields">Whether to add the alias to all fields.</param>
        /// <param name="filterSource">Whether the origin was a WHERE clause or ON allowing for more specific optimization.</param>
        public FirehoseResultSet(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string alias, FirehoseResultSet sourceFirehoseResultSet, bool qualifyAllFields, FilterSource filterSource) : this(owner, executionOptions, manager, alias, sourceFirehoseResultSet?.Fields, qualifyAllFields, sourceFirehoseResultSet?.AuditInformation)
        {
            // Assigned only after the delegated constructor has run. That constructor took the
            // source's Fields and AuditInformation by reference. A null source reaches
            // SetFirehoseMetadata with null fields and throws there.
            this.sourceFirehoseResultSet = sourceFirehoseResultSet;

            // This set has no filter yet, so a non-null source filter is adopted as the same
            // QueryObject instance. Filter groups added later through either set are then seen by
            // both.
            ExtendMinimumFilterQueryObject(owner, executionOptions, sourceFirehoseResultSet?.MinimumFilterQueryObject, filterSource);
        }

        protected IProviderManager Manager { get { return manager; } }

        /// <summary>
        /// The name for this object.
        /// </summary>
        public string DisplayName { get { return Alias; } }

        /// <summary>
        /// The fields (columns) of the result set.
        /// </summary>
        public SqlColumnDefinitionCollection Fields { set; get; }

        /// <summary>
        /// The alias to be used to refer to this result set.
        /// </summary>
        public string Alias { get; private set; }

        /// <summary>
        /// Only assigns Alias; every constructor calls it before SetFirehoseMetadata.
        /// </summary>
        private void Alias_Construct(GlobalState owner, ExecutionOptions executionOptions, string value)
        {
            Alias = value;
        }

        /// <summary>
        /// Allows mapping a column name to a firehose metadata instance.
        /// </summary>
        public Func<string, DatabaseColumn> ColumnMetadata { get; private set; }

        /// <summary>
        /// Allows mapping a column name to a firehose metadata instance or <c>null</c>.
        /// </summary>
        public Func<string, DatabaseColumn> TryGetColumnMetadata { get; private set; }

        /// <summary>
        /// Maps a column name to the index.
        /// Throws an exception if the column does not exist.
        /// Might return -1 if not <paramref name="true"/>.
        /// </summary>
        public Func<string, bool, int> IndexOf { get; private set; }

        /// <summary>
        /// Returns names from the symbol table that resemble the given column name; IndexOf uses it
        /// to build its error hint.
        /// </summary>
        public Func<string, string> GetHintsForColumn { get; private set; }

        /// <summary>
        /// Filter collected for this set and shared with its sources; Iterator replaces
        /// ProjectionMeta values in its filters with computed values before fetching rows.
        /// </summary>
        public QueryObject MinimumFilterQueryObject { get; private set; }

        /// <summary>
        /// A null queryObject is ignored. The first non-null one is adopted as is. Later ones only
        /// have their filter groups appended to the existing object. filterSource is only passed on
        /// upstream.
        /// </summary>
        public virtual void ExtendMinimumFilterQueryObject(GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject, FilterSource filterSource)
        {
            if (queryObject != null)
            {
                if (MinimumFilterQueryObject == null)
                {
                    DraritixTrace.WriteLine(
                      owner,
                      executionOptions,
                      $"Set minimum filter query object for firehose result set with alias '{Alias}' to '{queryObject.ToString()}'.",
                      "itgencrt006"
                      );

                    MinimumFilterQueryObject = queryObject;

                    // Pushes the first filter upstream, stopping at the first source that already
                    // has one. Example: A has source B; A.Extend(q1) sets A and B to q1. A later
                    // A.Extend(q2) adds q2's groups to that shared q1, so B sees them without a
                    // recursive call.
                    if (sourceFirehoseResultSet != null && sourceFirehoseResultSet.MinimumFilterQueryObject == null)
                    {
                        sourceFirehoseResultSet.ExtendMinimumFilterQueryObject(owner, executionOptions, queryObject, filterSource);
                    }
                }
                else
                {
                    // A query object without filter groups leaves the existing filter unchanged
                    // and is only traced.
                    if (queryObject.FilterGroups != null)
                    {
                        DraritixTrace.WriteLine(
                          owner,
                          executionOptions,
                          $"Extend minimum filter query object for firehose result set with alias '{Alias}' with '{queryObject.ToString()}'.",
                          "itgencrt007"
                          );

                        foreach (var filterGroup in queryObject.FilterGroups)
                        {
                            MinimumFilterQueryObject.AddFilterGroup(filterGroup);
                        }

                        DraritixTrace.WriteLine(
                          owner,
                          executionOptions,
                          $"The new minimum filter query object for firehose result set with alias '{Alias}' is '{MinimumFilterQueryObject.ToString()}'.",
                          "itgencrt008"
                          );
                    }
                    else
                    {
                        DraritixTrace.WriteLine(
                          owner,
                          executionOptions,
                          $"The minimum filter query object for firehose result set with alias '{Alias}' was not extended.",
                          "itgencrt009"
                          );
                    }
                }
            }
        }

        /// <summary>
        /// Returns an enumerator of data rows per the result set's columns.
        /// </summary>
        /// <param name="owner">Owner of the session state.</param>
        /// <param name="executionOptions">Options to be used during execution.</param>
        /// <param name="queryStatePerExecution">Query state for this execution.</param>
        /// <param name="sparseArrayPool">Pool of sparse arrays.</param>
        /// <param name="parentStep">Step being parent.</param>
        /// <param name="pSqlVariableRow">Current variable row.</param>
        /// <param name="oldNewTriggerFields">Fields for old and new in triggers if available.</param>
        /// <param name="oldTriggerRow">Row with OLD trigger data if available.</param>
        /// <param name="newTriggerRow">Row with NEW trigger data if available.</param>
        /// <param name="sourceTriggerFields">Fields for source in ETL triggers if available.</param>
        /// <param name="sourceTriggerRow">Row with SOURCE ETL trigger data if available.</param>
        /// <returns></returns>
        public IEnumerable<ISparseArray> GetDataEnumerator(GlobalState owner, ExecutionOptions executionOptions, IQueryStatePerExecution queryStatePerExecution, SparseArrayPool sparseArrayPool, SqlExecutionStep parentStep, ISparseArray pSqlVariableRow, SqlColumnDefinitionCollection oldNewTriggerFields, ISparseArray oldTriggerRow, ISparseArray newTriggerRow, SqlColumnDefinitionCollection sourceTriggerFields, ISparseArray sourceTriggerRow)
        {
            // Goes straight to Iterator with no outer row, so rows from this overload are not
            // checked for null or length, unlike the internal overload.
            return Iterator(owner, executionOptions, queryStatePerExecution, sparseArrayPool, parentStep, null, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow);
        }

        /// <summary>
        /// Wraps Iterator and checks that each row is non-null and has exactly one slot per field
        /// before passing it on. Upstream sets are read through this overload.
        /// </summary>
        internal IEnumerable<ISparseArray> GetDataEnumerator(GlobalState owner, ExecutionOptions executionOptions, IQueryStatePerExecution queryStatePerExecution, SparseArrayPool sparseArrayPool, SqlExecutionStep parentStep, ISparseArray outerRow, ISparseArray pSqlVariableRow, SqlColumnDefinitionCollection oldNewTriggerFields, ISparseArray oldTriggerRow, ISparseArray newTriggerRow, SqlColumnDefinitionCollection sourceTriggerFields, ISparseArray sourceTriggerRow)
        {
            // Because this is an iterator, the count is read when the first row is requested, not
            // when the method is called.
            var fieldCount = Fields.Count;

            // Zero-based index of the current row, used only in the length error message.
            long rowNumber = 0;

            foreach (ISparseArray row in Iterator(owner, executionOptions, queryStatePerExecution, sparseArrayPool, parentStep, outerRow, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow))
            {
                // Only the checks sit inside the try: C# forbids yield return inside a try that
                // has a catch. Exceptions raised by Iterator itself are not enriched here.
                try
                {
                    if (row == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgensql434", "Row is null.");
                    }

                    // Example: with three fields, a four-slot third row throws itgensql433
                    // reporting row #2.
                    if (row.Length != fieldCount)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgensql433", $"Row length {row.Length:N0} doesn't equal the field count {fieldCount:N0} on row #{rowNumber:N0}. Type '{GetType().Name}'.");
                    }
                }
                catch (Exception e)
                {
                    // Adds the parent step, field list, object id and the row's text to the
                    // exception data before rethrowing; a null row is recorded as null.
                    if (parentStep != null)
                    {
                        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-firehose-result-set-data-parent-step", parentStep.ToString());
                    }

                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-firehose-result-set-data-fields", Fields.ToString());
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-firehose-result-set-data-object-id", ObjectId);
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-firehose-result-set-data-row", row?.MapToString(owner, executionOptions, Fields, true, true));

                    throw;
                }

                yield return row;

                // Incremented only after the consumer asks for the next row, so stopping early
                // leaves it at the last yielded index.
                rowNumber++;
            }
        }

        /// <summary>
        /// Qualifies a collection of fields.
        /// </summary>
        /// <param name="owner">Owner of the session state.</param>
        /// <param name="executionOptions">Options to be used during execution.</param>
        /// <param name="scope"></param>
        /// <param name="fields"></param>
        /// <returns></returns>
        protected static SqlColumnDefinitionCollection QualifyFields(
          GlobalState owner, ExecutionOptions executionOptions,
          string scope,
          IEnumerable<DatabaseColumn> fields)
        {
            // Materialized once so Count and the grouping below do not enumerate the caller's
            // sequence again.
            fields = fields.ToArray();

            // One slot per input field; each field, renamed or not, fills exactly one slot, so
            // every slot is set.
            var newFields = new DatabaseColumn[fields.Count()];

            // A null or empty scope leaves names unqualified, but duplicates are still renamed
            // below.
            if (!scope.IsNullOrEmpty())
            {
                fields = fields.Select(c => c.MakeQualified(owner, executionOptions, scope));
            }

            int o = 0;
            // Groups come in the order their names first appear. Each group is reversed, so the
            // last field with a name keeps it and earlier ones get trailing underscores. Example:
            // names N, M, N give the second N as N and the first as N_; a third earlier N would
            // become N__.
            foreach (var fieldGroup in fields.GroupBy(c => c.Name, SqlUtility.ColumnNameComparer))
            {
                int i = 0;
                foreach (var field in fieldGroup.Reverse())
                {
                    DatabaseColumn newField;
                    if (i > 0)
                    {
                        var oldName = field.Name;
                        // PadRight to Length + i appends i underscores; a null name stays null
                        // through the null-conditional call.
                        newField = field.Clone(owner, executionOptions, field.Name?.PadRight(field.Name.Length + i, '_'));

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"End result prefixing field '{oldName}' is '{newField.Name}' (occurrence {i:N0}).",
                            "itgencrt002"
                        );
                    }
                    else
                    {
                        newField = field;
                    }

                    newFields[o] = newField;

                    i++;
                    o++;
                }
            }

            // Sorting by Position puts the output back in column order instead of grouping order.
            return new SqlColumnDefinitionCollection(owner, executionOptions,
                newFields.OrderBy(c => c.Position));
        }

        /// <summary>
        /// These attributes tell nullable analysis that the four delegates are set when the method
        /// returns normally; on failure it throws instead.
        /// </summary>
        [MemberNotNull(nameof(ColumnMetadata))]
        [MemberNotNull(nameof(TryGetColumnMetadata))]
        [MemberNotNull(nameof(IndexOf))]
        [MemberNotNull(nameof(GetHintsForColumn))]
        protected void SetFirehoseMetadata(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
        {
            try
            {
                // A result set cannot be built without fields; this is where a null source in the
                // chaining constructor ends up.
                if (Fields == null)
                {
                    throw new DraritixSystemException(
                      owner, executionOptions,
                      "itgensql077",
                      "No metadata in result set.");
                }

                // Groups names with the column-name comparer; any group with more than one field
                // makes the result set ambiguous, and the error lists the first name of each such
                // group.
                var wrongFields = Fields.GroupBy(c => c.Name, SqlUtility.ColumnNameComparer)
                  .Where(c => c.Count() > 1);

                if (wrongFields.Any())
                {
                    throw new DraritixSystemException(
                      owner, executionOptions,
                      "itgensql043",
                      "Ambiguous column names in result set.",
                      "Please contact your implementation partner or Draritix Support. Fields: "
                      + StringifyFormat.JoinNull(", ", wrongFields.Select(c => c.First().Name)) + ".");
                }

                // Built once from Fields and Alias and captured by all four delegates. Assigning
                // Fields later through its public setter does not change what they look up.
                var symbolTable = Fields.CreateSymbolTable(owner, executionOptions, Alias);

                // Returns the column's definition on a hit. On a miss it throws a validation
                // error, itgenfrt001 without an alias and itgenfrt004 naming the alias. The catch
                // below adds the requested name to the exception data and rethrows, including for
                // its own errors.
                ColumnMetadata = (c) =>
                  {

                      try
                      {
                          if (symbolTable.TryGetValue(c, out ColumnInfo column))
                          {
                              return column.Field;
                          }
                          else if (Alias.IsNullOrEmpty())
                          {
                              throw new ValidationException(
                                  owner, executionOptions,
                                  "itgenfrt001",
                                  Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_frt001_user_message_par1")
                                  .FormatSafe(c),
                                  Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_frt001_hint"),
                                  parameterName: c);
                          }
                          else
                          {
                              throw new ValidationException(
                                  owner, executionOptions,
                                  "itgenfrt004",
                                  Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_frt004_user_message_par2")
                                  .FormatSafe(Alias, c),
                                  Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_frt004_hint"),
                                  parameterName: c);
                          }
                      }
                      catch (Exception e)
                      {
                          e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-firehose-result-set-map-to-meta-column", c);

                          throw;
                      }
                  };

                // Returns null both when the name is missing and when the stored entry is null, so
                // callers cannot tell these apart.
                TryGetColumnMetadata = (c) =>
                  {
                      try
                      {
                          return symbolTable.TryGetValue(c, out var column)
                            ? column?.Field
                            : null;
                      }
                      catch (Exception e)
                      {
                          e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-firehose-result-set-map-to-meta-column", c);

                          throw;
                      }
                  };

                // Returns the column's Position on a hit, or -1 on a miss when required is false.
                // On a required miss it throws itgenfrt003 or itgenfrt005, depending on whether an
                // alias exists, with a hint built from similar names.
                IndexOf = (c, required) =>
                  {
                      try
                      {
                          if (symbolTable.TryGetValue(c, out var column))
                          {
                              return column.Position;
                          }
                          else if (!required)
                          {
                              return -1;
                          }
                          else
                          {
                              // GetHintsForColumn is assigned after this lambda is created, but it
                              // is read at call time, by which point SetFirehoseMetadata has
                              // assigned it.
                              string hints = GetHintsForColumn(c);
                              string completeHint;

                              // No similar names found gives a generic hint; otherwise the
                              // alternatives are listed.
                              if (hints.IsNullOrEmpty())
                              {
                                  completeHint = $"Please choose an existing column.";
                              }
                              else
                              {
                                  completeHint = $"Possible alternatives: {hints}.";
                              }

                              if (Alias.IsNullOrEmpty())
                              {
                                  throw new ValidationException(
                                      owner, executionOptions,
                                      "itgenfrt003",
                                      Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_frt003_user_message_par1")
                                      .FormatSafe(c),
                                      completeHint,
                                      parameterName: c);
                              }
                              else
                              {
                                  throw new ValidationException(
                                      owner, executionOptions,
                                      "itgenfrt005",
                                      Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_frt005_user_message_par2")
                                      .FormatSafe(Alias, c),
                                      completeHint,
                                      parameterName: c);
                              }
                          }
                      }
                      catch (KeyNotFoundException e)
                      {
                          throw new ValidationException(
                              owner, executionOptions,
                              "itgenfrt002",
                              Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_frt002_user_message_par1").FormatSafe(c),
                              Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_frt002_hint"),
                              innerException: e,
                              parameterName: c);
                      }
                      catch (Exception e)
                      {
                          e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-firehose-result-set-map-to-id-column", c);

                          throw;
                      }
                  };

                GetHintsForColumn = (c) =>
                {
                    // Copies all names known to the symbol table so the requested name can be
                    // compared against each.
                    var keys = symbolTable.Keys.ToArray();

                    return c.GetSimilarAlternatives(owner, executionOptions, keys);
                };
            }
            catch (Exception e)
            {
                // Attaches the field list and object id to any failure while building the
                // metadata.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-firehose-result-set-metadata-fields", Fields.ToString());
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-firehose-result-set-metadata-object-id", ObjectId);

                throw;
            }
        }

        /// <summary>
        /// Deferred like any iterator: no step is created and no source is touched until the first
        /// row is requested. The finally block ends the step when enumeration completes, when the
        /// consumer disposes the enumerator early, or when an exception escapes.
        /// </summary>
        protected virtual IEnumerable<ISparseArray> Iterator(GlobalState owner, ExecutionOptions executionOptions, IQueryStatePerExecution queryStatePerExecution, SparseArrayPool sparseArrayPool, SqlExecutionStep parentStep, ISparseArray outerRow, ISparseArray pSqlVariableRow, SqlColumnDefinitionCollection oldNewTriggerFields, ISparseArray oldTriggerRow, ISparseArray newTriggerRow, SqlColumnDefinitionCollection sourceTriggerFields, ISparseArray sourceTriggerRow)
        {
            string database = "WIP";
            // The description names the step and is attached to exception data if fetching fails.
            string description = $"Data container {database} on '{Alias}'";

            SqlExecutionStep step = new SqlExecutionStep(
                owner, executionOptions,
                parentStep,
                description,
                null,
                Alias,
                null, null,
                DateTime.UtcNow,
                null, null, null,
                null);

            // rowsIn counts rows received from the source and rowsOut counts rows the consumer
            // moved past, so they differ by one when the consumer stops early.
            long rowsIn = 0, rowsOut = 0;
            long bytesIn = 0, bytesOut = 0;
            int columnsIn = 0, columnsOut = 0;

            try
            {
                try
                {
                    // Each projection's result is written back into the filter in place of its
                    // ProjectionMeta. It is therefore computed here, with this call's rows and
                    // variables, and not again on a later pass over the same filter object.
                    var filterQueryObject = MinimumFilterQueryObject;
                    if (filterQueryObject != null)
                    {
                        foreach (var f in filterQueryObject.GetAllFilters())
                        {
                            if (f.Value is ProjectionMeta pm)
                            {
                                f.Value = pm.Projection(owner, executionOptions, step, sparseArrayPool, queryStatePerExecution, outerRow, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow);
                            }
                            if (f.Value2 is ProjectionMeta pm2)
                            {
                                f.Value2 = pm2.Projection(owner, executionOptions, step, sparseArrayPool, queryStatePerExecution, outerRow, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow);
                            }
                        }
                    }

                    // Runs only while no source is stored. The function is tried before the
                    // upstream set, which is read through the checking overload with this step as
                    // parent, so its step nests under this one.
                    if (sourceData == null)
                    {
                        if (sourceFuncOnManager != null)
                        {
                            sourceData = sourceFuncOnManager(pSqlVariableRow);
                        }
                        else if (sourceFirehoseResultSet != null)
                        {
                            sourceData = sourceFirehoseResultSet.GetDataEnumerator(
                                owner, executionOptions, queryStatePerExecution, sparseArrayPool, step, outerRow, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow);
                        }
                        else
                        {
                            throw new DraritixSystemException(
                                owner, executionOptions,
                                "itgensql066",
                                "No data source tree.");
                        }
                    }

                    // A source function that returns null is caught here.
                    if (sourceData == null)
                    {
                        throw new DraritixSystemException(
                          owner, executionOptions,
                          "itgensql067",
                          "No data after fetching.");
                    }
                }
                catch (Exception e)
                {
                    // Attaches the step description, the filter, the field list and the object id
                    // before rethrowing.
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-firehose-iterator-step-description", step.Description);
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-firehose-iterator-minimum-filter-query-object", MinimumFilterQueryObject?.ToString());
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-firehose-iterator-fields", Fields.ToString());
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-firehose-iterator-object-id", ObjectId);

                    throw;
                }

                string tableName = null;

                try
                {
                    // Row-level security is applied to the rows described by Fields before
                    // compression. The result replaces the stored sequence, so later passes start
                    // from it.
                    sourceData = RowLevelSecurityUtility.EnforceRowLevelSecurity(owner, executionOptions, Manager, tableName, Fields, sourceData);
                }
                catch (Exception e)
                {
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-firehose-iterator-table-name", tableName);

                    throw;
                }

                // Sequences that are already compressed are not wrapped again. The others are
                // compressed with the per-execution shared objects, so queryStatePerExecution must
                // not be null here.
                if (sourceData is not ICompressedEnumerable)
                {
                    var sharedResultSetObjects = queryStatePerExecution.SharedObjects;

                    sourceData = sourceData.Compress(
                        owner,
                        executionOptions,
                        step,
                        Manager,
                        sharedResultSetObjects
                    );
                }

                foreach (var row in sourceData)
                {
                    rowsIn++;

                    // Column counts come from the first row with a non-zero Capacity; a
                    // zero-capacity row leaves the count at zero so the next row is tried.
                    if (columnsIn == 0)
                    {
                        columnsIn = row.Capacity;
                    }

                    // Control returns here only when the consumer asks for another row, which is
                    // why rowsOut is counted afterwards.
                    yield return row;

                    rowsOut++;
                    if (columnsOut == 0)
                    {
                        columnsOut = row.Capacity;
                    }
                }
            }
            finally
            {
                // Records the row and column counts on the step however enumeration ends.
                step.End(owner, executionOptions, rowsIn, rowsOut, columnsIn, columnsOut, bytesIn, bytesOut);
            }
        }
    }
}
