/*
 * Opens the database behind the data dictionary lazily and only once, then routes stored function,
 * procedure and view definitions through it. EnsureBackingDatabaseOpened uses a volatile flag and
 * a lock so that one thread creates, initializes and opens the backing provider. It falls back to
 * the in-memory provider when no provider name was chosen. On any failure it clears the provider
 * so the next call tries again. The Persist, Remove and Refresh methods each ensure the backing
 * database is open, delegate to it, and reset this provider's database metadata when the backing
 * reports a change; the Get methods only delegate. The remaining helpers work out a view's columns
 * by planning its select statement, ask a calling provider for cost and rows per call, decide and
 * mask discretion columns of system tables, and attach foreign keys to system tables.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql;
using Draritix.Sql.V1;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System;
using System.Collections.Frozen;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Numerics;
using System.Threading;

namespace Draritix.Data
{
    /// <summary>
    /// Provider for the data dictionary.
    /// </summary>
    public partial class DataDictionaryProvider
        : GenericServiceDataProvider
        
    {
        #region Constructor and lifecycle management



        /// <summary>
        /// Name of the provider.
        /// </summary>
        public String ProviderName => "Draritix Data Dictionary";

        #endregion Constructor and lifecycle management


        #region Opening the backing data cache

        /// <summary>
        /// Ensures the backing database is opened.
        ///
        /// Thread-safe.
        /// </summary>
        /// <param name="owner">State of owner.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">SQL execution step.</param>
        /// <param name="includeEnsureDataModel">Whether the backing data model should be checked for updates.</param>
        [MemberNotNull(nameof(BackingDatabaseProvider))]
        public void EnsureBackingDatabaseOpened(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            bool includeEnsureDataModel = true
        )
        {
            // Fast path outside the lock: once backingDatabaseOpened is true the backing provider has been opened,
            // so most calls skip locking. backingDatabaseOpened is set only after both Initialize and Open succeed.
            if (!backingDatabaseOpened)
            {
                // backingDatabaseOpenLock guards only the slow path. The flag is written inside it
                // after the provider is fully opened. Because the flag is volatile, a thread that
                // reads true also sees the provider that was assigned before the flag was set.
                lock (backingDatabaseOpenLock)
                {
                    // Checked again inside the lock because another thread may have finished
                    // opening between the first check and taking backingDatabaseOpenLock; without it the provider
                    // would be created and opened twice.
                    if (!backingDatabaseOpened)
                    {
                        // No provider name has been chosen yet, so the in-memory platform provider
                        // is used; LoadPlatformProvider sets both the provider name and the data
                        // container identification to "DataDictionaryInMemory".
                        if (String.IsNullOrEmpty(BackingDatabaseDataProviderName))
                        {
                            LoadPlatformProvider(owner, executionOptions, "DataDictionaryInMemory");
                        }

                        // After the fallback above the name is normally set, so the else branch
                        // throwing itgenddr008 is taken only when the name is still null or empty.
                        if (!String.IsNullOrEmpty(BackingDatabaseDataProviderName))
                        {
                            // Cleared before each attempt so a provider left from an earlier
                            // failed attempt is never used; the outer catch clears it again on
                            // failure.
                            BackingDatabaseProvider = null;

                            // The outer try only resets the provider and rethrows with throw;,
                            // which passes on the ValidationException raised by either inner catch
                            // unchanged.
                            try
                            {
                                try
                                {
                                    // Creation and Initialize share one catch. An unknown provider
                                    // name, which makes CreateBackingDatabaseProvider throw
                                    // itgenddr004, is therefore reported as itgenddr006, with the
                                    // original exception passed to the new one.
                                    BackingDatabaseProvider = CreateBackingDatabaseProvider(owner, executionOptions, sqlExecutionStep, BackingDatabaseDataProviderName);

                                    // The connection attributes are built from this data
                                    // dictionary provider's own Name and DataContainerId, not from
                                    // the backing container's identification.
                                    var attributes = new ConnectionStringAttributes(owner, executionOptions, Name, DataContainerId);

                                    DraritixTrace.WriteLine(owner, executionOptions, "Open backing database.", "itgenddr021", LoggingLevel.Debug);

                                    // Initialize receives this provider's Manager and the
                                    // attributes above; Open below runs only after Initialize
                                    // returns without an exception.
                                    BackingDatabaseProvider.Initialize(owner, executionOptions, sqlExecutionStep, Manager, attributes);
                                }
                                catch (Exception e)
                                {
                                    // The user message is the translated ddr006 text filled with
                                    // the backing provider name and this provider's name; the
                                    // caught exception is the last constructor argument.
                                    ValidationException ve = new ValidationException(owner, executionOptions, "itgenddr006", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ddr006_user_message_par2"), BackingDatabaseDataProviderName, this.ProviderName), null, null, null, e);

                                    // The backing provider name is recorded in the caught
                                    // exception's Data under a fixed key before the wrapping
                                    // exception is thrown, so the name stays with the exception
                                    // that caused the failure.
                                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-open-provider-name", BackingDatabaseDataProviderName, false);

                                    throw ve;
                                }

                                // Opening gets its own try so its failures are reported as
                                // itgenddr007, apart from creation and initialization failures,
                                // which are itgenddr006.
                                try
                                {
                                    // A description of a single container is built for the backing
                                    // database from the chosen provider name and
                                    // BackingDatabaseDataContainerId; with the in-memory fallback
                                    // both hold the same string.
                                    SerializableDataContainer dataContainer = new SerializableDataContainer(owner, executionOptions, 1, BackingDatabaseDataProviderName, BackingDatabaseDataContainerId,false, true, null, null, Editability.Auto, Editability.Auto, null, null, null, null);
                                    List<DataContainer> dataContainers = new List<DataContainer> { dataContainer };

                                    // The database description gets a new Guid on every open
                                    // attempt and lists only the one container built above.
                                    SerializableDatabase databaseDescription = new SerializableDatabase(owner, executionOptions, Guid.NewGuid(), "Backing Database", null, null, 1, default(AuthenticationMode), default(AuthenticationMode), false, true, dataContainers);

                                    // The isModified output is not looked at; returning without an
                                    // exception is what marks the backing database as opened.
                                    BackingDatabaseProvider.Open(owner, executionOptions, sqlExecutionStep, databaseDescription, dataContainer, null, "as backing provider", false, out bool isModified);
                                }
                                catch (Exception e)
                                {
                                    ValidationException ve = new ValidationException(owner, executionOptions, "itgenddr007", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ddr007_user_message_par1"), this.ProviderName), null, null, null, e);

                                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-open-provider-name", BackingDatabaseDataProviderName, false);

                                    throw ve;
                                }

                                // Set only after Open returns without error; any exception above
                                // leaves backingDatabaseOpened false so a later call retries the whole open.
                                backingDatabaseOpened = true;

                                // Returning here skips the "already open" trace at the end of the
                                // lock block, which is meant only for threads that found the
                                // database already opened.
                                return;
                            }
                            catch (Exception)
                            {
                                //
                                // Ensure next invocation.
                                //
                                BackingDatabaseProvider = null;

                                // throw; rethrows the same exception object, so callers receive
                                // the itgenddr006 or itgenddr007 ValidationException itself.
                                throw;
                            }
                        }
                        else
                        {
#pragma warning disable CA1508 // Avoid dead conditional code
                            // Raised when no backing provider name is available; the message and
                            // the hint both come from the ddr008 translation keys.
                            throw new ValidationException(owner, executionOptions, "itgenddr008", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ddr008_user_message_par1"), this.ProviderName), Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ddr008_hint"));
#pragma warning restore CA1508 // Avoid dead conditional code
                        }
                    }

                    // Reached only when another thread opened the database while this one waited
                    // for the lock. A set flag with a null provider is reported as itgenddr044
                    // rather than turning up later as a null dereference.
                    if (BackingDatabaseProvider == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenddr044", "Backing database provider not set.");
                    }

                    // Separate trace ids, itgenddr045 here and itgenddr022 on the lock-free path,
                    // show which path found the database already open.
                    DraritixTrace.WriteLine(owner, executionOptions, "Backing database for Data Dictionary already open. Skip open.", "itgenddr045", LoggingLevel.Debug);
                }
            }
            else
            {
                // backingDatabaseOpened is true but the provider is null; this should not happen and is reported as
                // a system error instead of a null dereference later.
                if (BackingDatabaseProvider == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenddr043", "Backing database provider not set.");
                }

                DraritixTrace.WriteLine(owner, executionOptions, "Backing database for Data Dictionary already open. Skip open.", "itgenddr022", LoggingLevel.Debug);
            }
        }

        /// <summary>
        /// The database behind the data dictionary; null until it is opened.
        /// </summary>
        private IBackingDatabase BackingDatabaseProvider { get; set; }

        /// <summary>
        /// Whether the database behind the data dictionary is opened.
        /// </summary>
        private volatile bool backingDatabaseOpened;

        /// <summary>
        /// Guards the opening of the database behind the data dictionary.
        /// </summary>
        private readonly object backingDatabaseOpenLock = new object();

        /// <summary>
        /// Name of the provider of the database behind the data dictionary; null until chosen.
        /// </summary>
        private string BackingDatabaseDataProviderName { get; set; }

        /// <summary>
        /// Identification of the data container of the database behind the data dictionary, given to it as its connection string.
        /// </summary>
        private string BackingDatabaseDataContainerId { get; set; }

        /// <summary>
        /// Chooses the provider of the platform that keeps the database behind the data dictionary.
        /// </summary>
        private void LoadPlatformProvider(GlobalState owner, ExecutionOptions executionOptions, string providerName)
        {
            // Both values come from the same argument. The provider name selects the
            // implementation in CreateBackingDatabaseProvider, and the container id becomes the
            // identification of the backing data container in EnsureBackingDatabaseOpened.
            BackingDatabaseDataProviderName = providerName;
            BackingDatabaseDataContainerId = providerName;
        }

        /// <summary>
        /// Load the Dictionary provider implementation class.
        /// </summary>
        /// <param name="owner">State of owner.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">SQL execution step.</param>
        /// <param name="providerName">Name of the provider.</param>
        private IBackingDatabase
#pragma warning disable CA1859 // Use concrete types when possible for improved performance
 CreateBackingDatabaseProvider(
#pragma warning restore CA1859 // Use concrete types when possible for improved performance
            GlobalState              owner,
            ExecutionOptions         executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string                   providerName
        )
        {
            // A switch on a string compares exactly and case-sensitively, so
            // "datadictionaryinmemory" would not match and would throw itgenddr004.
            switch (providerName)
            {
                case "DataDictionaryInMemory":
                    // Each call creates a new instance; EnsureBackingDatabaseOpened keeps the
                    // single opened one in BackingDatabaseProvider.
                    return new InMemoryDataDictionaryProvider(owner, executionOptions, sqlExecutionStep);
                default:
                    throw new ValidationException(owner, executionOptions, "itgenddr004", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ddr004_user_message_par1"), providerName));
            }
        }
        #endregion Opening the backing data cache


        #region Override Draritix methods.

        #region Stored procedures and functions

        /// <summary>
        /// Removes a stored function definition through the backing database and returns the
        /// backing provider's answer, resetting this provider's database metadata only when that
        /// answer is true.
        /// </summary>
        internal bool RemoveFunction(
            GlobalState       owner,
            ExecutionOptions  executionOptions,
            SqlExecutionStep sqlExecutionStep,
            PSqlFunctionSpec  functionSpec
            )
        {
            EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);

            // After the open check the provider is non-null, because EnsureBackingDatabaseOpened
            // either sets it or throws.
            bool result = BackingDatabaseProvider.RemoveFunction(owner, executionOptions, functionSpec);

            if (result)
            {
                // The metadata is reset so later lookups reflect the change; a false result leaves
                // the metadata as it was.
                this.ResetDatabaseMetadata(owner, executionOptions, sqlExecutionStep, null);
            }

            return result;
        }

        /// <summary>
        /// Same pattern as RemoveFunction, for a stored procedure definition.
        /// </summary>
        internal bool RemoveProcedure(
            GlobalState       owner,
            ExecutionOptions  executionOptions,
            SqlExecutionStep sqlExecutionStep,
            PSqlProcedureSpec procedureSpec
            )
        {
            EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);

            bool result = BackingDatabaseProvider.RemoveProcedure(owner, executionOptions, procedureSpec);

            if (result)
            {
                this.ResetDatabaseMetadata(owner, executionOptions, sqlExecutionStep, null);
            }

            return result;
        }

        /// <summary>
        /// Same pattern for a view definition; DropView calls it after looking the view up by name.
        /// </summary>
        internal bool RemoveSqlView(
            GlobalState       owner,
            ExecutionOptions  executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SqlViewSpec       sqlViewSpec
            )
        {
            EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);

            bool result = BackingDatabaseProvider.RemoveSqlView(owner, executionOptions, sqlViewSpec);

            if (result)
            {
                this.ResetDatabaseMetadata(owner, executionOptions, sqlExecutionStep, null);
            }

            return result;
        }

        /// <summary>
        /// Drops the view of that name (DROP VIEW [IF EXISTS]): true when a view was dropped, false when there is none
        /// and only an existing one was to be dropped; a missing view is an error otherwise.
        /// </summary>
        internal bool DropView(
            GlobalState       owner,
            ExecutionOptions  executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string            name,
            bool              dropOnlyIfExists
            )
        {
            // GetSqlView opens the backing database if needed, so the later RemoveSqlView finds it
            // open and takes the lock-free path.
            SqlViewSpec sqlViewSpec = GetSqlView(owner, executionOptions, sqlExecutionStep, name);

            if (sqlViewSpec == null)
            {
                // DROP VIEW IF EXISTS on a missing view returns false without raising an error and
                // without resetting metadata.
                if (dropOnlyIfExists)
                {
                    return false;
                }

                throw new ValidationException(owner, executionOptions, "itgenddr062", $"View '{name}' does not exist.");
            }

            // The result is the backing provider's answer, so a view found here can still yield
            // false if the backing reports nothing removed.
            return RemoveSqlView(owner, executionOptions, sqlExecutionStep, sqlViewSpec);
        }

        /// <summary>
        /// Stores a function definition through the backing database, resetting metadata when the
        /// backing reports that it stored something.
        /// </summary>
        internal bool PersistFunction(
            GlobalState       owner,
            ExecutionOptions  executionOptions,
            SqlExecutionStep sqlExecutionStep,
            PSqlFunctionSpec  functionSpec
            )
        {
            EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);

            bool result = BackingDatabaseProvider.PersistFunction(owner, executionOptions, functionSpec);

            if (result)
            {
                this.ResetDatabaseMetadata(owner, executionOptions, sqlExecutionStep, null);
            }

            return result;
        }

        /// <summary>
        /// Same pattern as PersistFunction, for a stored procedure definition.
        /// </summary>
        internal bool PersistProcedure(
            GlobalState       owner,
            ExecutionOptions  executionOptions,
            SqlExecutionStep sqlExecutionStep,
            PSqlProcedureSpec procedureSpec
            )
        {
            EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);

            bool result = BackingDatabaseProvider.PersistProcedure(owner, executionOptions, procedureSpec);

            if (result)
            {
                this.ResetDatabaseMetadata(owner, executionOptions, sqlExecutionStep, null);
            }

            return result;
        }

        /// <summary>
        /// Same pattern for a view; the backing method called is PersistSqlView.
        /// </summary>
        internal bool PersistView(
            GlobalState       owner,
            ExecutionOptions  executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SqlViewSpec       sqlViewSpec
            )
        {
            EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);

            bool result = BackingDatabaseProvider.PersistSqlView(owner, executionOptions, sqlViewSpec);

            if (result)
            {
                this.ResetDatabaseMetadata(owner, executionOptions, sqlExecutionStep, null);
            }

            return result;
        }

        /// <summary>
        /// Passes the select statement text and the includeView flag unchanged to the backing
        /// provider, and resets metadata when the backing reports a removal.
        /// </summary>
        internal bool RemoveFromApplication(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string           selectStatement,
            bool             includeView
            )
        {
            EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);

            bool result = BackingDatabaseProvider.RemoveFromApplication(owner, executionOptions, selectStatement, includeView);

            if (result)
            {
                this.ResetDatabaseMetadata(owner, executionOptions, sqlExecutionStep, null);
            }

            return result;
        }

        /// <summary>
        /// Same pattern as RemoveFromApplication, storing instead of removing through the backing
        /// provider.
        /// </summary>
        internal bool PersistInApplication(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string           selectStatement,
            bool             includeView
            )
        {
            EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);

            bool result = BackingDatabaseProvider.PersistInApplication(owner, executionOptions, selectStatement, includeView);

            if (result)
            {
                this.ResetDatabaseMetadata(owner, executionOptions, sqlExecutionStep, null);
            }

            return result;
        }

        /// <summary>
        /// A refresh that reports true resets metadata exactly as a persist or a removal does.
        /// </summary>
        internal bool RefreshInApplication(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string           selectStatement,
            bool             includeView
            )
        {
            EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);

            bool result = BackingDatabaseProvider.RefreshInApplication(owner, executionOptions, selectStatement, includeView);

            if (result)
            {
                this.ResetDatabaseMetadata(owner, executionOptions, sqlExecutionStep, null);
            }

            return result;
        }

        /// <summary>
        /// Lookups only read: they open the backing database if needed, return what the backing
        /// provider gives and never reset metadata.
        /// </summary>
        internal PSqlFunctionSpec GetFunction(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string           functionName
            )
        {
            EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);

            return BackingDatabaseProvider.GetFunction(owner, executionOptions, functionName);
        }

        /// <summary>
        /// The backing provider's enumerable is returned as is, with no filtering or copying in
        /// this method.
        /// </summary>
        public IEnumerable<IDmlObjectSpec> GetFunctions(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep)
        {
            EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);
            return BackingDatabaseProvider.GetFunctions(owner, executionOptions);
        }


        /// <summary>
        /// Same lookup pattern as GetFunction, for stored procedures.
        /// </summary>
        internal PSqlProcedureSpec GetProcedure(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string           procedureName
            )
        {
            EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);

            return BackingDatabaseProvider.GetProcedure(owner, executionOptions, procedureName);
        }

        public IEnumerable<IDmlObjectSpec> GetProcedures(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep)
        {
            EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);
            return BackingDatabaseProvider.GetProcedures(owner, executionOptions);
        }

        /// <summary>
        /// Same lookup pattern, for views. DropView relies on it to learn whether a view exists by
        /// checking for a null result.
        /// </summary>
        internal SqlViewSpec GetSqlView(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string           sqlViewName
            )
        {
            EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);

            return BackingDatabaseProvider.GetSqlView(owner, executionOptions, sqlViewName);
        }

        public IEnumerable<IDmlObjectSpec> GetSqlViews(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep)
        {
            EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);
            return BackingDatabaseProvider.GetSqlViews(owner, executionOptions);
        }

        #endregion Stored procedures and functions

        /// <summary>
        /// Returns a view's columns in this order: cached columns first, then a forced evaluation
        /// when Force is set, then a stored earlier evaluation error, and otherwise itgensql485.
        /// </summary>
        private DatabaseColumnDefinitionCollection GetFieldsAsDatabaseColumnDefinitionCollection(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, SqlViewSpec viewSpec)
        {
            if (viewSpec.FieldsAsDatabaseColumnDefinitionCollection != null)
            {
                return viewSpec.FieldsAsDatabaseColumnDefinitionCollection;
            }
            else
            if (viewSpec.Force)
            {
               // A missing execution step is replaced by a new root step, so tree and plan
               // creation always receive one.
               if (sqlExecutionStep == null)
                {
                    sqlExecutionStep = new SqlExecutionStep(owner, executionOptions, "Root", null);
                }

                try
                {
                    // One QueryPlanState is shared by the tree and plan steps below. The view's
                    // select statement context becomes a query tree in SQL query mode, the tree is
                    // planned, and the plan's fields become the view's fields.
                    QueryPlanState msconvertorContext =
                        new QueryPlanState();

                    QueryTree tree =
                        QueryTree.CreateFrom(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            Manager,
                            viewSpec.SelectStatementContext,
                            new ExecutionEnvironment(owner, executionOptions, sqlExecutionStep, QueryMode.SQL),
                            msconvertorContext,
                            null);

                    QueryPlan plan =
                        QueryPlan.CreateFrom(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            tree,
                            Manager,
                            null,
                            null,
                            msconvertorContext,
                            null
                        );

                    // SetFields is expected to fill FieldsAsDatabaseColumnDefinitionCollection; if
                    // that stays null, the method falls through to the itgensql485 error.
                    viewSpec.SetFields(
                        owner,
                        executionOptions,
                        plan.GetFields(owner, executionOptions, sqlExecutionStep)
                    );

                    if (viewSpec.FieldsAsDatabaseColumnDefinitionCollection != null)
                    {
                        return viewSpec.FieldsAsDatabaseColumnDefinitionCollection;
                    }
                }
                catch (Exception e)
                {
                    // The failure is stored on the view before rethrowing, so a later call for
                    // this view without Force rethrows the stored exception instead of raising
                    // itgensql485.
                    viewSpec.ExceptionOnFieldsEvaluation = e;

                    throw;
                }
            }
            else if (viewSpec.ExceptionOnFieldsEvaluation != null)
            {
                // The stored exception object is thrown again, reporting the earlier evaluation
                // failure for this view.
                throw viewSpec.ExceptionOnFieldsEvaluation;
            }

            // Reached when there are no cached columns, Force is off and no error was stored, or
            // when a forced evaluation left the columns null.
            throw new DraritixSqlException(owner, executionOptions, "itgensql485", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql485_msg"));
        }


        /// <summary>
        /// Returns the row count cost of objectDefinition as text, taken from the calling provider
        /// that ReadEstimator finds for the given data provider, or null when none is found.
        /// </summary>
        internal static string GetCallingProvider(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IDataProvider    asyncEnumeratorAccess,
            ObjectDefinition objectDefinition
            )
        {
            try
            {
                // The null-conditional operator yields null without calling GetRowCountCost when
                // no calling provider is found; the trailing false is passed through as given.
                var result = ReadEstimator.GetCallingProvider(owner, executionOptions, asyncEnumeratorAccess, objectDefinition)?.GetRowCountCost(owner, executionOptions, sqlExecutionStep, objectDefinition, false).ToString();

                return result;
            }
            catch (Exception e)
            when (!executionOptions.CancellationToken.IsCancellationRequested)
            {
                // The exception filter lets exceptions pass untouched once cancellation is
                // requested; any other failure is traced at debug level and turned into null, so a
                // missing estimate does not stop the caller.
                DraritixTrace.WriteLine(owner, executionOptions, "The count cost of '" + objectDefinition.TableName + "' could not be established: " + e.Message, "itgenrde012", LoggingLevel.Debug, tableName: objectDefinition.TableName);

                return null;
            }
        }

        /// <summary>
        /// Asks the calling provider for rows per call on the definition it reads for select, after
        /// mapping objectDefinition; returns null when no calling provider is found or the lookup
        /// fails without cancellation.
        /// </summary>
        internal static int? GetRowsPerCall(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IDataProvider    iDataProvider,
            ObjectDefinition objectDefinition
            )
        {
            try
            {
                var callingProvider = ReadEstimator.GetCallingProvider(owner, executionOptions, iDataProvider, objectDefinition);

                var result = callingProvider?.GetRowsPerCall(owner, executionOptions, sqlExecutionStep, callingProvider.GetObjectDefinitionReadForSelect(owner, executionOptions, sqlExecutionStep, objectDefinition, null));

                // The cast to int? keeps a null result as null.
                return (int?)result;
            }
            catch (Exception e)
            when (!executionOptions.CancellationToken.IsCancellationRequested)
            {
                // Uses the same trace id itgenrde012 as the cost lookup above; only the message
                // text tells the two apart.
                DraritixTrace.WriteLine(owner, executionOptions, "The rows per call of '" + objectDefinition.TableName + "' could not be established: " + e.Message, "itgenrde012", LoggingLevel.Debug, tableName: objectDefinition.TableName);

                return null;
            }
        }

        /// <summary>
        /// Decides whether a column of one of four system tables is a discretion column. tableName
        /// is upper-cased with the invariant culture before matching, and a null tableName reaches
        /// the default case and yields false.
        /// </summary>
        internal static bool IsDiscretionColumn(string tableName, string columnName)
        {
            // The comparison ignores case, so "short_name" matches "SHORT_NAME".
            Func<String, Boolean> columnNameIs = value => String.Equals(columnName, value, StringComparison.OrdinalIgnoreCase);

            switch (tableName?.ToUpperInvariant())
            {
                // For the partitions table, NAME and SHORT_NAME count on their own, and every
                // other column gets the prefix check of the data containers case. For example,
                // "Name" is true, a column starting with a listed prefix is true, and anything
                // else is false.
                case DD_SYSTEM_PARTITIONS_UC:
                    if (columnNameIs("NAME") || columnNameIs("SHORT_NAME"))
                    {
                        return true;
                    }

                    // Fall-through.
                    goto case DD_SYSTEM_DATA_CONTAINERS_UC;
                case DD_SYSTEM_DATA_CONTAINERS_UC:
                case DD_SYSTEM_PARTITION_STATISTICS_UC:
                case DD_SYSTEM_PARTITION_TAGS_UC:

                    // True when the column name starts with any prefix in CompanyColumnPrefixes, ignoring case. A
                    // null column name here would throw.
                    return Array.Exists(CompanyColumnPrefixes, p => columnName.StartsWith(p, StringComparison.OrdinalIgnoreCase));

                // Any other table name has no discretion columns.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Collects masked values for the given discretion columns of the active data container
        /// whose ObjectId equals searchObjectId. The first match in preference order decides, and
        /// no match yields an empty list.
        /// </summary>
        private List<(int Position, Object Value)> GetCompanyColumns(GlobalState owner, ExecutionOptions executionOptions, Guid searchObjectId, List<(DatabaseColumn DatabaseColumn, DiscretionType DiscretionType)> companyColumns)
        {
            var results = new List<(int Position, Object Value)>();

            foreach (var sstuple in Manager.GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, null))
            {
                var dataContainerWithAlias = sstuple.Value;

                if (dataContainerWithAlias.ObjectId == searchObjectId)
                {
                    // The alias comparison ignores case. An empty list means nothing is masked,
                    // and reading stops before calling back into the same container.
                    if (!String.IsNullOrEmpty(executionOptions.CallingProviderAlias) && String.Equals(executionOptions.CallingProviderAlias, dataContainerWithAlias.DataContainerAlias, StringComparison.OrdinalIgnoreCase))
                    {
                        // Prevent read loop.
                        //
                        return results;
                    }

                    // The effective limit is the lower of the container's and this provider's
                    // maximum discretion level; for example, a container at 3 and a provider at 2
                    // give a limit of 2.
                    var levelOfDataContainer = dataContainerWithAlias.GetMaximumDiscretionLevel(executionOptions);
                    var levelOfProvider      = GetMaximumDiscretionLevel(executionOptions);

                    if (levelOfProvider < levelOfDataContainer)
                    {
                        levelOfDataContainer = levelOfProvider;
                    }

                    foreach (var dbColDefAndType in companyColumns)
                    {
                        var dbColDef      = dbColDefAndType.DatabaseColumn;
                        var discretionType = dbColDefAndType.DiscretionType;

                        // A column is masked only when its discretion type ranks above the limit.
                        // With a limit of 2, a type at level 3 gets
                        // DiscretionUtility.GetMaskedValue at its position, and a type at level 2
                        // is left out of the list.
                        if (DiscretionUtility.GetLevel(owner, executionOptions, dataContainerWithAlias, discretionType) > levelOfDataContainer)
                        {
                            results.Add((dbColDef.Position, DiscretionUtility.GetMaskedValue(dbColDef)));
                        }
                    }

                    // Returns after the first matching container, even if a later container has
                    // the same ObjectId.
                    return results;
                }
            }

            return results;
        }

        /// <summary>
        /// Assigns the foreign keys from SystemTableForeignKeys and SystemTableTextualReferences to the system tables found in the container.
        /// Tables that are not found are skipped.
        /// </summary>
        private void AddForeignKeyDefinitions(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainer)
        {
            // Both lists become (table name, definition) pairs. Each name joins the table name,
            // the first element of Item2 and Item3 with underscores and ends in _fk for foreign
            // keys or _txt for textual references, so "T", "A…" and "U" give "T_A_U_fk". Textual
            // ones also carry ForeignKeyKind.Textual and Item5.
            var candidateReferences = SystemTableForeignKeys.Select(f => (f.Item1, new ForeignKeyDefinition($"{f.Item1}_{f.Item2[0]}_{f.Item3}_fk", f.Item2, "Draritix", f.Item3, f.Item4, default(KeyGuarantee))))
                .Concat(SystemTableTextualReferences.Select(f => (f.Item1, new ForeignKeyDefinition($"{f.Item1}_{f.Item2[0]}_{f.Item3}_txt", f.Item2, "Draritix", f.Item3, f.Item4, default(KeyGuarantee), ForeignKeyKind.Textual, f.Item5))));

            // Grouping by table name gathers every key of one table, from both lists, into a
            // single array.
            foreach (var byName in candidateReferences.GroupBy(f => f.Item1))
            {
                var dataObject = dataContainer.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, "DataDictionary", "Draritix", byName.Key);

                if (dataObject != null)
                {
                    // The array replaces any ForeignKeys the table had, so calling this method
                    // again does not duplicate keys.
                    dataObject.ForeignKeys = byName.Select(f => f.Item2).ToArray();
                }
            }
        }
#endregion Override Draritix methods.
    }
}
