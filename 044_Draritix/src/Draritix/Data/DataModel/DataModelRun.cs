/*
 * Applies a data model to a PostgreSQL schema, or reports its status without changing anything.
 * The public Run and Status methods check the platform first; Run also refuses to execute on an
 * inspect-only container. Both then build a private Runner that holds all the state of that one
 * call. Runner.Execute resolves the product, schema and register, claims a lock when it executes,
 * reads the change register, then works through the phases in order: change sets before the
 * synchronisation, the synchronisation, change sets after it, the check, and every_run change
 * sets. Each step goes into the report and, when executing, is run and written to the register;
 * the first error noted in _error skips the later phases.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

using Draritix.Basics;

namespace Draritix.Data.DataModel;

/// <summary>
/// Applies a data model (<c>dbms_data_model</c>); design document §10.
/// </summary>
/// <remarks>
/// <para>
/// <i>Synchronisation</i> is the part of a run that makes the structure,
/// columns and constraints of the platform equal to the model, without
/// change sets; the run itself is the whole procedure.
/// </para>
/// <para>
/// A change set is registered with <c>kind = 'change_set'</c>; a mark
/// (M-12) is registered with <c>kind = 'mark'</c>, a statement of a change
/// set with <c>kind = 'statement'</c>.
/// </para>
/// </remarks>
public static class DataModelRun
{
    /// <summary>Kind value for a change set.</summary>
    public const string KindChangeSet = "change_set";

    /// <summary>Kind value for the synchronisation.</summary>
    public const string KindSync = "sync";

    /// <summary>Kind value for a mark (marked as applied without running).</summary>
    public const string KindMark = "mark";

    /// <summary>Kind value for a statement of a change set.</summary>
    public const string KindStatement = "statement";

    /// <summary>Kind value for a check after the run.</summary>
    public const string KindCheck = "check";

    /// <summary>
    /// From this many rows a warning is reported for a table a change set
    /// changes (R-10).
    /// </summary>
    public const long LargeTableRows = 1000000L;

    /// <summary>Second phase: every run of the run's range (R-6).</summary>
    public const string KindEveryRun = "every_run";

    /// <summary>Second phase: by hand only (R-7).</summary>
    public const string KindOnDemand = "on_demand";

    /// <summary>
    /// The native share, in percent, above which a warning stands (G-7).
    /// </summary>
    public const double NativeShareLimit = 5.0;

    /// <summary>
    /// The number of times a native statement is repeated when it hits a
    /// timeout on acquiring a lock (M-6).
    /// </summary>
    public const int LockTimeoutRetries = 3;

    /// <summary>The suffix of the change register table (R-1).</summary>
    public const string RegisterSuffix = "data_model_changes";

    /// <summary>Returns the register table name.</summary>
    /// <param name="tablePrefix">Table prefix of the product.</param>
    /// <returns>The register table name.</returns>
    public static string GetRegisterName(string tablePrefix) =>
        tablePrefix + RegisterSuffix;

    /// <summary>Returns the DDL creating the register table.</summary>
    /// <param name="qualifiedName">The qualified table name.</param>
    /// <param name="name">The table name.</param>
    /// <returns>The DDL of the register table.</returns>
    public static string GetRegisterDdl(string qualifiedName, string name)
    {
        // Names longer than 60 characters are cut to 60 before "_pk" is added, so the constraint
        // name is at most 63 characters, the PostgreSQL identifier limit; a 70-character name
        // gives 60 + "_pk" = 63.
        string constraint = name.Length > 60 ? name.Substring(0, 60) + "_pk" : name + "_pk";

        // The columns and their widths must stay in step with the insert built in Runner.Register,
        // which cuts created_by to 60, session_created to 240 and message to 4000 characters to
        // fit them.
        return
            "create table " + qualifiedName + " (" +
            " uid uuid not null , kind varchar(30) not null , change_code varchar(240) , checksum varchar(64) , " +
            "checksum_stated varchar(64) , outcome varchar(30) not null , message varchar(4000) , statements integer not null , rows_changed bigint , " +
            "date_started timestamp not null , date_ended timestamp , duration_ms double precision , " +
            "data_container_id varchar(240) not null , data_container_alias varchar(240) , platform varchar(30) not null , environment_type varchar(30) , " +
            "machine_name varchar(240) not null , os_user varchar(240) , executed_by varchar(240) not null , engine_version varchar(30) not null , product_version varchar(60) , " +
            "date_created timestamp not null , created_by varchar(60) not null , created_at varchar(60) not null , session_created varchar(240) not null , " +
            "date_modified timestamp not null , modified_by varchar(60) not null , modified_at varchar(60) not null , session_modified varchar(240) not null , " +
            "orig_system_group varchar(240) , orig_system_reference varchar(240) , " +
            "constraint " + constraint + " primary key (uid) )";
    }

    /// <summary>
    /// Returns the key of the lock a run claims; a pure function of the
    /// product and the schema.
    /// </summary>
    /// <param name="product">The product name.</param>
    /// <param name="schema">The database schema.</param>
    /// <returns>The key, a signed 64-bit integer.</returns>
    public static long GetLockKey(string product, string schema)
    {
        using SHA256 sha = SHA256.Create();
        // The product and schema are joined after a fixed prefix with colons, so the same pair
        // yields the same key in every process, and two runs on one target contend for one lock.
        byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes("draritix_data_model:" + product + ":" + schema));

        // The first eight bytes of the hash are read as a signed 64-bit integer in the machine's
        // byte order; this is the bigint key passed to the advisory lock functions or to the
        // driver's lock API.
        return BitConverter.ToInt64(hash, 0);
    }

    /// <summary>Applies a data model (<c>dbms_data_model</c>).</summary>
    /// <param name="owner">Owner of the connection.</param>
    /// <param name="executionOptions">Execution options of the connection.</param>
    /// <param name="context">Target and facts of the run.</param>
    /// <param name="model">The model in the common JSON format.</param>
    /// <param name="files">Access to the project files.</param>
    /// <param name="options">Parameterisation of the run.</param>
    /// <returns>The run.</returns>
    public static DataModelRunResult Run(
        GlobalState owner,
        ExecutionOptions executionOptions,
        DataModelRunContext context,
        JsonObject model,
        IDataModelFiles files,
        DataModelRunOptions options)
    {
        // The initial target is PostgreSQL.
        if (context.Platform != "postgresql")
        {
            // The exception is thrown before any Runner exists, so no query is sent to a
            // non-PostgreSQL target; FormatSafe puts the platform into {0} of the translated text.
            throw new ValidationException(owner, executionOptions, "itgendmj054",
                StringifyFormat.FormatSafe(
                    TranslationsUtility.GetTranslationOfKeyWithDefault(
                        owner, executionOptions,
                        "fenladex_dmj054e_msg_par1",
                        "A data model runs on PostgreSQL so far, not on '{0}'."),
                    context.Platform));
        }

        // A data container may allow a data model to be inspected only:
        // a run that executes is refused there.
        if (options.Execute && context.InspectOnly)
        {
            // Only a run with Execute set is refused here, so a plan (Execute false) still goes
            // ahead on an inspect-only container.
            throw new ValidationException(owner, executionOptions, "itgendmj075",
                StringifyFormat.FormatSafe(
                    TranslationsUtility.GetTranslationOfKeyWithDefault(
                        owner, executionOptions,
                        "fenladex_dmj075_msg_par1",
                        "The data container '{0}' allows a data model to be inspected only (data-model-inspect-only): status, compare, plan and the exports run, apply, run_change_set and mark_applied do not."),
                    context.DataContainerAlias));
        }

        // A Runner carries mutable counters, the report lists and the first error, so a new one is
        // built for each call rather than reused.
        Runner runner = new Runner(owner, executionOptions, context, model, files, options);

        // Errors noted through Fail, such as a held lock or a failed statement, come back inside
        // the result and its error code; they are not thrown.
        return runner.Execute();
    }

    /// <summary>Returns the status of a data model (<c>dbms_data_model.status</c>).</summary>
    /// <param name="owner">Owner of the connection.</param>
    /// <param name="executionOptions">Execution options of the connection.</param>
    /// <param name="context">Target and facts of the run.</param>
    /// <param name="model">The model in the common JSON format.</param>
    /// <param name="files">Access to the project files.</param>
    /// <param name="options">Parameterisation of the run.</param>
    /// <returns>The status.</returns>
    public static JsonObject Status(
        GlobalState owner,
        ExecutionOptions executionOptions,
        DataModelRunContext context,
        JsonObject model,
        IDataModelFiles files,
        DataModelRunOptions options)
    {
        // Status repeats only the platform check; it has no inspect-only check, since it reads and
        // never writes.
        if (context.Platform != "postgresql")
        {
            throw new ValidationException(owner, executionOptions, "itgendmj054",
                StringifyFormat.FormatSafe(
                    TranslationsUtility.GetTranslationOfKeyWithDefault(
                        owner, executionOptions,
                        "fenladex_dmj054e_msg_par1",
                        "A data model runs on PostgreSQL so far, not on '{0}'."),
                    context.Platform));
        }

        // The Runner is built with the same options as a run, but Status calls neither TakeLock
        // nor EnsureRegister.
        Runner runner = new Runner(owner, executionOptions, context, model, files, options);

        return runner.Status();
    }

    /// <summary>The state of a run.</summary>
    private sealed class Runner
    {
        /// <summary>
        /// The inputs of the call; the fields are readonly, but PrepareReference fills ExecutedBy,
        /// SessionName and ClientAddress on _context when they are null.
        /// </summary>
        private readonly GlobalState _owner;
        private readonly ExecutionOptions _executionOptions;
        private readonly DataModelRunContext _context;
        private readonly JsonObject _model;
        private readonly IDataModelFiles _files;
        private readonly DataModelRunOptions _options;

        /// <summary>
        /// _calls holds the report's steps in the order of _position, _reported holds the
        /// differences and change sets left undone, and _warnings holds the large-table warnings of
        /// NoteTableRisk.
        /// </summary>
        private readonly JsonArray _calls = [];
        private readonly JsonArray _reported = [];
        private readonly JsonArray _warnings = [];

        /// <summary>
        /// Tables already handled by NoteTableRisk, compared case-insensitively, so each table is
        /// warned about at most once per run; tables created by the run are added too, so that they
        /// are skipped.
        /// </summary>
        private readonly HashSet<string> _warnedTables = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase);

        /// <summary>Row counts of the large tables, read from the statistics and the catalogue.</summary>
        private Dictionary<string, long>? _tableRows;

        /// <summary>
        /// _driverCalls counts queries, driver statements and register writes; _nativeClaims counts
        /// native steps outside every_run and on_demand; _nativeEveryRun counts native steps of
        /// those two phases and is left out of the native share.
        /// </summary>
        private int _driverCalls;
        /// <summary>
        /// The handle from the driver's lock API; when set, the finally block of Execute disposes
        /// it instead of calling pg_advisory_unlock.
        /// </summary>
        private IDisposable? _lock;
        private int _nativeClaims;
        private int _nativeEveryRun;
        /// <summary>
        /// Raised by 10 before each reported step and shown by Stamp as four digits, so the steps
        /// read 0010, 0020, 0030 and so on.
        /// </summary>
        private int _position;
        private DataModelProductSpecification? _product;
        private string? _productVersion;
        /// <summary>
        /// _schema, _register, _registerName and _modelChecksum stay empty until PrepareReference
        /// sets them; every later method relies on them.
        /// </summary>
        private string _schema = "";
        private string _register = "";
        private string _registerName = "";
        private string _modelChecksum = "";
        private string? _environmentType;
        private bool _hasRegister;
        /// <summary>
        /// The first error message and its code; once _error is set, Execute skips every later
        /// phase, and Fail ignores any further errors.
        /// </summary>
        private string? _error;
        private string? _errorCode;

        public Runner(
            GlobalState owner,
            ExecutionOptions executionOptions,
            DataModelRunContext context,
            JsonObject model,
            IDataModelFiles files,
            DataModelRunOptions options)
        {
            _owner = owner;
            _executionOptions = executionOptions;
            _context = context;
            _model = model;
            _files = files;
            _options = options;
        }

        /// <summary>
        /// When false the run is a plan: each step is added to the report but not run, and Register
        /// writes nothing.
        /// </summary>
        private bool IsExecuting => _options.Execute;

        /// <summary>
        /// The reference of a run and of a status: the product and its
        /// version, the platform, the target and the session.
        /// </summary>
        private void PrepareReference()
        {
            // Project builds the product specification used for table prefix, parameters and
            // tables, while FindProduct returns the raw JSON, which is read only for
            // productVersion.
            _product = DataModelProjection.Project(_owner, _executionOptions, _model, _options.ProductName, _context.Platform, _options.Parameters, _files);
            JsonObject product = DataModelProjection.FindProduct(_owner, _executionOptions, _model, _options.ProductName);
            _productVersion = DataModelWriter.AsString(product["productVersion"]);
            // An empty environment_type parameter counts as absent, so both null and "" leave
            // _environmentType null.
            _environmentType = _product.Parameters.TryGetValue("environment_type", out string? environmentType) && !string.IsNullOrEmpty(environmentType) ? environmentType : null;
            // The schema comes from the option first, then from the product's "schema" parameter,
            // then from the session's current_schema() read as JSON text; "public" is used only
            // when that query yields no value.
            _schema = string.IsNullOrEmpty(_options.Schema)
                ? _product.Parameters.TryGetValue("schema", out string? stated) && !string.IsNullOrEmpty(stated) ? stated : (RowsOf("select to_json(current_schema())::text").Select(x => JsonNode.Parse(x)?.GetValue<string>()).FirstOrDefault() ?? "public")
                : _options.Schema!;
            // The register name is the table prefix followed by "data_model_changes": a prefix of
            // "abc_" gives "abc_data_model_changes", and _register qualifies it with the schema.
            _registerName = DataModelRun.GetRegisterName(_product.TablePrefix);
            _register = _schema + "." + _registerName;
            // The checksum is taken over FormatModel's output, not the caller's text, and is
            // stored on the register rows of the synchronisation and the check.
            _modelChecksum = Checksum(DataModelWriter.FormatModel(_model));

            // The session is queried only when the caller left ExecutedBy or SessionName unset,
            // and ??= keeps any value the caller gave; the SQL yields "local" as the address when
            // inet_client_addr() is null.
            if (_context.ExecutedBy == null || _context.SessionName == null)
            {
                JsonObject? reference = RowsOf("select json_build_object('user', current_user, 'pid', pg_backend_pid(), 'address', coalesce(host(inet_client_addr()), 'local'))::text")
                    .Select(x => JsonNode.Parse(x) as JsonObject).FirstOrDefault();
                _context.ExecutedBy ??= DataModelWriter.AsString(reference?["user"]) ?? "unknown";
                _context.SessionName ??= $"pid {reference?["pid"]}";
                _context.ClientAddress ??= DataModelWriter.AsString(reference?["address"]);
            }
        }

        /// <summary>The status of the data model; it only reads.</summary>
        public JsonObject Status()
        {
            // Status reads the reference, the register and the change sets; it takes no lock and
            // creates no register.
            PrepareReference();
            RegisterState register = ReadRegister();
            List<DataModelChangeSet> changeSets = DataModelChangeSets.Prepare(_owner, _executionOptions, _product!, _files, _schema);
            // Choose is called with fresh false and no code range, so no change set is marked
            // skipped on install or outside the range here.
            List<DataModelChangeSetChoice> status = DataModelChangeSets.Choose(changeSets, register.Records, false, null, null, out _);
            JsonArray rows = [];
            JsonArray steps = [];
            JsonObject? lastSynchronisation = null;
            // Without a register, rows stays empty, so no step gets a lastRun and
            // lastSynchronisation stays null.
            if (_hasRegister)
            {
                // All register rows are read newest first by date_ended, then date_started, with
                // the timestamps formatted as ISO text ending in Z.
                rows = JsonArray.Parse(RowsOf("select coalesce(json_agg(r order by r.date_ended desc, r.date_started desc), '[]')::text from (select uid, kind, change_code, checksum, checksum_stated, outcome, message, statements, rows_changed, to_char(date_started, 'YYYY-MM-DD\"T\"HH24:MI:SS\"Z\"') as date_started, to_char(date_ended, 'YYYY-MM-DD\"T\"HH24:MI:SS\"Z\"') as date_ended, duration_ms, data_container_id, data_container_alias, platform, environment_type, machine_name, os_user, executed_by, engine_version, product_version from " + _register + ") r").FirstOrDefault() ?? "[]") as JsonArray ?? [];
                // Because the rows are newest first, this picks the most recent synchronisation
                // row.
                lastSynchronisation = rows.OfType<JsonObject>().FirstOrDefault(e => DataModelWriter.AsString(e["kind"]) == DataModelRun.KindSync);
            }
            foreach (DataModelChangeSetChoice choice in status)
            {
                string? changeCode = choice.ChangeSet.Code;
                // The newest row of the change set that is not a single statement: its change set,
                // mark or every_run row gives the last outcome shown.
                JsonObject? registry = rows.OfType<JsonObject>().FirstOrDefault(e =>
                    DataModelWriter.AsString(e["change_code"]) == changeCode &&
                    DataModelWriter.AsString(e["kind"]) != DataModelRun.KindStatement);
                string? outcome = DataModelWriter.AsString(registry?["outcome"]);
                // The decision checksum_changed wins; an applied change set shows
                // skipped_on_install or not_needed when its latest row says so; an every_run or
                // on_demand change set shows its phase; otherwise failed, inserted or pending, so
                // a before_sync change set whose last row failed shows failed.
                string state =
                    choice.Decision == "checksum_changed" ? "checksum_changed" :
                        choice.Decision == "applied"
                            ? outcome == "skipped_on_install" ? "skipped_on_install" : outcome == "not_needed" ? "not_needed" : "applied"
                            : choice.ChangeSet.Phase is DataModelRun.KindEveryRun or DataModelRun.KindOnDemand ? choice.ChangeSet.Phase :
                                outcome == "failed" ? "failed" : choice.Inserted ? "inserted" : "pending";
                JsonObject step = new JsonObject
                {
                    ["code"] = changeCode,
                    ["phase"] = choice.ChangeSet.Phase,
                    ["state"] = state
                };
                // lastRun and lastOutcome are set only when the register holds a row for the
                // change set.
                if (registry != null)
                {
                    step["lastRun"] = DataModelWriter.AsString(registry["date_ended"]);
                    step["lastOutcome"] = outcome;
                }
                steps.Add(step);
            }
            JsonObject result = new JsonObject
            {
                ["comment"] = "Draritix data model status in JSON format.",
                ["product"] = _product!.Name,
                ["dataContainerId"] = _context.DataContainerId
            };
            if (_context.DataContainerAlias != null)
            {
                result["dataContainerAlias"] = _context.DataContainerAlias;
            }
            result["platform"] = _context.Platform;
            result["schema"] = _schema;
            result["register"] = _registerName;
            // The environment type is the one ReadRegister found on the register's last row, not
            // the one from the run's parameters.
            result["environmentType"] = register.EnvironmentType ?? "";
            result["lastSynchronisation"] = lastSynchronisation == null ? null : new JsonObject
            {
                ["dateEnded"] = DataModelWriter.AsString(lastSynchronisation["date_ended"]),
                ["outcome"] = DataModelWriter.AsString(lastSynchronisation["outcome"]),
                ["message"] = DataModelWriter.AsString(lastSynchronisation["message"])
            };
            result["changeSets"] = steps;
            result["rows"] = rows;

            return result;
        }

        /// <summary>Executes the run.</summary>
        public DataModelRunResult Execute()
        {
            // The time is taken once at the start and becomes appliedAt or plannedAt in the
            // result.
            DateTime utcNow = _context.UtcNow();
            PrepareReference();

            // The key depends only on the product name and the schema, so two runs of one product
            // on one schema exclude each other.
            long lockKey = DataModelRun.GetLockKey(_product!.Name, _schema);
            bool hasLock = false;
            JsonArray otherSessions = [];
            bool installed = false;
            string synchronisation = "skipped";
            int differences = 0;
            try
            {
                // A plan takes no lock, so hasLock stays false and the finally block releases
                // nothing.
                if (IsExecuting)
                {
                    hasLock = TakeLock(lockKey);
                }

                // When TakeLock failed, _error is already set and the whole body is skipped; the
                // result is still built, with the error.
                if (_error == null)
                {
                    // Lists the other client sessions on the same database, for the report only;
                    // this session is left out by its backend pid.
                    otherSessions = JsonArray.Parse(RowsOf("select coalesce(json_agg(json_build_object('pid', pid, 'user', usename, 'application', application_name, 'client', client_addr::text, 'state', state) order by pid), '[]')::text from pg_stat_activity where datname = current_database() and pid <> pg_backend_pid() and backend_type = 'client backend'").FirstOrDefault() ?? "[]") as JsonArray ?? [];

                    RegisterState register = ReadRegister();
                    // The environment type is checked only when the register already has rows;
                    // null on either side counts as "", so a register holding "prod" against a run
                    // with none fails unless ForceEnvironmentType is set.
                    if (register.HasRecords)
                    {
                        string registeredEnvironmentType = register.EnvironmentType ?? "";
                        if (!string.Equals(registeredEnvironmentType, _environmentType ?? "", StringComparison.Ordinal) && !_options.ForceEnvironmentType)
                        {
                            string mismatch = "itgendmj060";
                            Fail(mismatch, $"The run has the environment type '{_environmentType ?? ""}', but the register {_register} holds '{registeredEnvironmentType}'. Pass force_environment_type to run all the same.");
                        }
                    }

                    if (_error == null)
                    {
                        // The product's requirements are checked through queries; anything missing
                        // is reported as an error, and the run creates none of it.
                        List<string> missing = DataModelRequirements.GetMissing(DataModelProjection.FindProduct(_owner, _executionOptions, _model, _options.ProductName), _context.Platform, RowsOf);

                        if (missing.Count > 0)
                        {
                            Fail("itgendmj072", $"The database lacks what the product '{_product.Name}' requires: {string.Join(", ", missing)}. Have a database administrator add it; a run never does (F-2).");
                        }
                    }

                    // The export of the platform before any change set runs; it decides whether
                    // the run installs and is the baseline the synchronisation compares with.
                    JsonObject changeSetsBefore = Export();

                    // run_change_set (a code is given) and mark_applied both handle one task and
                    // skip the phases of a full run.
                    bool singleChangeSet = _options.ChangeSetCode != null || _options.MarkOnly;
                    // The run installs only when it is a full run, no register exists and every
                    // exported product has no tables; tables that are null or empty count as none,
                    // and an export without products also counts as empty.
                    bool fresh = !singleChangeSet && !_hasRegister && ((changeSetsBefore["products"] is JsonArray pending ? pending.OfType<JsonObject>().All(product => (product["tables"] as JsonArray)?.Count is not > 0) : true));
                    installed = fresh;
                    List<DataModelChangeSet> changeSets = DataModelChangeSets.Prepare(_owner, _executionOptions, _product, _files, _schema);
                    // Choose gives each change set a decision; fresh lets it decide
                    // skipped_on_install, and outside reports whether a pending change set lies
                    // outside CodeFrom and CodeTo.
                    List<DataModelChangeSetChoice> choices = DataModelChangeSets.Choose(changeSets, register.Records, fresh, _options.CodeFrom, _options.CodeTo, out bool outside);
                    // Every changed checksum calls Fail, but only the first message is kept; the
                    // lookup in Records expects the change set to have a register record.
                    foreach (DataModelChangeSetChoice choice in choices.Where(e => e.Decision == "checksum_changed"))
                    {
                        Fail("itgendmj062", $"The change set '{choice.ChangeSet.Code}' was applied with the checksum {register.Records[choice.ChangeSet.Code].Checksum}, but now has {choice.ChangeSet.Checksum}; add the old one to checksumsAccepted when the change is intended (M-16).");
                    }

                    // The register is created only by an executing run with no error so far; in a
                    // plan it stays absent and Register writes nothing.
                    if (_error == null && IsExecuting && !_hasRegister)
                    {
                        EnsureRegister();
                    }

                    if (_error == null && singleChangeSet)
                    {
                        if (_options.ChangeSetCode != null)
                        {
                            // RunChangeSet checks the code and the phase itself, so the decisions
                            // of Choose are not used on this path.
                            RunChangeSet(changeSets, register);
                        }
                        else
                        {
                            Mark(choices);
                        }
                    }

                    if (_error == null && !singleChangeSet)
                    {
                        // Change sets that a fresh install skips get a register row with zero
                        // statements, so later runs see them as applied.
                        foreach (DataModelChangeSetChoice choice in choices.Where(e => e.Decision == "skipped_on_install"))
                        {
                            Register(KindChangeSet, choice.ChangeSet.Code, choice.ChangeSet.Checksum, choice.ChangeSet.ChecksumStated, "skipped_on_install", "Skipped on installation (D-13).", 0, null, _context.UtcNow(), 0);
                        }

                        // Change sets of phase before_sync run before the export is compared, so
                        // the synchronisation sees what they changed.
                        RunChangeSets(choices, "before_sync", register);
                    }

                    // The synchronisation.
                    if (_error == null && !singleChangeSet)
                    {
                        // The synchronisation is skipped by option, postponed while a pending
                        // change set lies outside the run's range, and run otherwise.
                        if (!_options.Sync)
                        {
                            synchronisation = "skipped";
                        }
                        else if (outside)
                        {
                            synchronisation = "postponed";
                        }
                        else
                        {
                            // When executing and a before_sync change set was due to run, the
                            // platform is exported again, since those change sets may have changed
                            // the structure; a plan keeps the first export.
                            if (IsExecuting && choices.Any(e => e.ChangeSet.Phase == "before_sync" && e.Decision == "run")) changeSetsBefore = Export();
                            synchronisation = Synchronise(changeSetsBefore, fresh);
                        }
                    }

                    if (_error == null && !singleChangeSet)
                    {
                        RunChangeSets(choices, "after_sync", register);
                    }

                    // The check follows only a synchronisation that ran statements, not one that
                    // was not_needed, skipped or postponed.
                    if (_error == null && synchronisation == "run")
                    {
                        differences = Check();
                    }

                    if (_error == null && !singleChangeSet)
                    {
                        // every_run change sets come last, after the check.
                        RunChangeSets(choices, DataModelRun.KindEveryRun, register);
                    }

                    // Change sets outside the range are reported as long as the run got past the
                    // lock, even when a later phase failed.
                    foreach (DataModelChangeSetChoice choice in choices.Where(e => e.Decision == "outside_range"))
                    {
                        _reported.Add(new JsonObject
                        {
                            ["object"] = choice.ChangeSet.Code,
                            ["class"] = DataModelRun.KindChangeSet,
                            ["text"] = "Pending, outside the range of the run; the synchronisation waits for it (D-14)."
                        });
                    }
                }

            }
            finally
            {
                // A lock taken through the driver is released by disposing its handle, counted as
                // a driver call; a lock taken by SQL is released with pg_advisory_unlock.
                if (hasLock && _lock != null)
                {
                    _driverCalls++;
                    _lock.Dispose();
                    _lock = null;
                }
                else if (hasLock)
                {
                    // ToList enumerates the result so that the unlock query runs even if Query
                    // yields its rows lazily.
                    RowsOf("select pg_advisory_unlock(" + lockKey.ToString(CultureInfo.InvariantCulture) + ")::text").ToList();
                }
            }

            // The report of the calls.
            int total = _driverCalls + _nativeClaims;
            // The share counts native claims against driver calls plus native claims, rounded to
            // one decimal: 10 native and 190 driver calls give 5.0 percent, 11 and 189 give 5.5.
            double share = total == 0 ? 0 : Math.Round(100.0 * _nativeClaims / total, 1);
            JsonObject calls = new JsonObject
            {
                ["driver"] = _driverCalls,
                ["native"] = _nativeClaims,
                ["nativeShare"] = share,
                ["nativeEveryRun"] = _nativeEveryRun
            };
            // The note appears only above the limit, so exactly 5.0 percent gives none.
            if (share > DataModelRun.NativeShareLimit)
            {
                calls["note"] = $"The native share of {share.ToString(CultureInfo.InvariantCulture)}% is above {DataModelRun.NativeShareLimit.ToString(CultureInfo.InvariantCulture)}% (G-7); until the drivers have DRV-7 the actions of change sets are native.";
            }

            JsonObject result = new JsonObject
            {
                ["comment"] = IsExecuting ? "Draritix data model run in JSON format." : "Draritix data model plan in JSON format.",
                ["product"] = _product!.Name
            };
            if (_productVersion != null)
            {
                result["productVersion"] = _productVersion;
            }
            result["dataContainerId"] = _context.DataContainerId;
            if (_context.DataContainerAlias != null)
            {
                result["dataContainerAlias"] = _context.DataContainerAlias;
            }
            result["platform"] = _context.Platform;
            result["schema"] = _schema;
            // The key name follows the mode, appliedAt for a run and plannedAt for a plan, so a
            // reader can tell the two apart.
            result[IsExecuting ? "appliedAt" : "plannedAt"] = utcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);
            if (_options.CodeFrom != null)
            {
                result["codeFrom"] = _options.CodeFrom;
            }
            if (_options.CodeTo != null)
            {
                result["codeTo"] = _options.CodeTo;
            }
            result["correct"] = _options.Correct;
            result["environmentType"] = _environmentType ?? "";
            result["install"] = installed;
            result["synchronisation"] = synchronisation;
            // Shown only for an executed run whose synchronisation ran; the value is the count of
            // all differences Check found, not only those of views and code.
            if (synchronisation == "run" && IsExecuting)
            {
                result["remainingDifferences"] = differences;
            }
            result["calls"] = calls;
            result["steps"] = _calls;
            result["reported"] = _reported;
            if (_warnings.Count > 0)
            {
                result["warnings"] = _warnings;
            }
            result["otherSessions"] = otherSessions;
            // The error key is present only when a failure was noted; the same message also goes
            // into DataModelRunResult.
            if (_error != null)
            {
                result["error"] = _error;
            }

            // The run in the trace, summarised.
            DraritixTrace.WriteLine(_owner, _executionOptions,
                $"dbms_data_model: {(IsExecuting ? "apply" : "plan")} of {_product.Name} on {_register}: {_calls.Count} steps, synchronisation {synchronisation}, {_driverCalls} driver and {_nativeClaims} native calls{(_error == null ? "" : $", error: {_error}")}.",
                "itgendmj063");

            // The caller receives the result together with the error and its code and decides what
            // to do with them.
            return new DataModelRunResult(result, _error, _errorCode);
        }

        /// <summary>
        /// Notes an error of the run, the first error counting.
        /// </summary>
        /// <param name="code">The code of the error.</param>
        /// <param name="message">The message of the error.</param>
        private void Fail(string code, string message)
        {
            // Only the first call sets the error, so the message points at the original cause and
            // not at what followed from it.
            if (_error == null)
            {
                _error = message;
                _errorCode = code;
            }
        }

        /// <summary>
        /// Notes a warning when a step changes a large table; a table the
        /// run creates is new, so empty (R-10).
        /// </summary>
        /// <param name="difference">The difference with a risk.</param>
        private void NoteTableRisk(DataModelDifference difference)
        {
            // The table is the difference's TableName, or its Object when the difference concerns
            // a table itself; other differences give no warning.
            string? table = difference.TableName ?? (difference.ObjectKind == "table" ? difference.Object : null);
            if (table == null || _warnedTables.Contains(table))
            {
                return;
            }

            // A missing table is created by this run, so it is empty; it is noted as warned so
            // that later differences on it are skipped too.
            if (difference.ObjectKind == "table" && difference.Difference == "missing")
            {
                _warnedTables.Add(table);

                return; // The table is new in the run, so empty.
            }

            // The row counts are loaded once, at the first step with a risk, and reused for the
            // rest of the run.
            _tableRows ??= TableRows();
            // Only tables above the limit are in the map, so smaller tables get no warning; they
            // are not added to _warnedTables and are looked up again on each step.
            if (_tableRows.TryGetValue(table, out long known))
            {
                _warnedTables.Add(table);
                _warnings.Add(new JsonObject
                {
                    ["table"] = table,
                    ["rows"] = known,
                    ["text"] = $"A step changes '{table}', which holds about {known.ToString("N0", CultureInfo.InvariantCulture)} rows; it may take long and hold locks, so pick a quiet hour."
                });
            }
        }

        /// <summary>
        /// Returns the row counts of the large tables, from the statistics
        /// and estimates of the model and from the catalogue.
        /// </summary>
        /// <returns>The row counts, by table name.</returns>
        private Dictionary<string, long> TableRows()
        {
            // The names are compared case-insensitively, like _warnedTables.
            Dictionary<string, long> tables = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);

            foreach (JsonObject table in (DataModelProjection.FindProduct(_owner, _executionOptions, _model, _options.ProductName)["tables"] as JsonArray)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
            {
                // The larger of the model's statistics and estimates counts; Rows gives 0 for a
                // missing or non-numeric value, and a table needs strictly more than 1,000,000
                // rows to be listed.
                long rows = Math.Max(Rows(table["statistics"]?["rows"]), Rows(table["estimates"]?["rows"]));
                string? name = DataModelWriter.AsString(table["name"]);
                if (name != null && rows > DataModelRun.LargeTableRows)
                {
                    tables[name] = rows;
                }
            }

            // The catalogue adds tables of the schema that the model lacks and raises counts the
            // model underestimates.
            if (_context.Platform == "postgresql") // A table of a product may be absent from the model.
            {
                // Reads ordinary and partitioned tables whose reltuples estimate is over the
                // limit; single quotes in the schema name are doubled inside the literal.
                string sql = "select json_build_object('t', c.relname, 'n', c.reltuples::bigint)::text from pg_class c join pg_namespace n on n.oid = c.relnamespace where n.nspname = '" + _schema.Replace("'", "''") + "' and c.relkind in ('r', 'p') and c.reltuples > " + DataModelRun.LargeTableRows.ToString(CultureInfo.InvariantCulture);
                foreach (string row in RowsOf(sql))
                {
                    if (JsonNode.Parse(row) is JsonObject t && DataModelWriter.AsString(t["t"]) is { } name)
                    {
                        long rows = Rows(t["n"]);
                        // A name from the catalogue is added, or overwrites the model's count only
                        // when the catalogue's count is larger.
                        if (!tables.TryGetValue(name, out long known) || known < rows)
                        {
                            tables[name] = rows;
                        }
                    }
                }
            }

            return tables;
        }

        /// <summary>
        /// Positive numbers below about 2^63 are truncated to long, so 1.5e6 gives 1500000; zero,
        /// negative, non-numeric and missing values give 0.
        /// </summary>
        private static long Rows(JsonNode? node) =>
            node is JsonValue value && value.TryGetValue(out double number) && number > 0 && number < 9.223372036854776e18 ? (long)number : 0;

        /// <summary>
        /// Runs a query through the driver and counts the call.
        /// </summary>
        /// <param name="sql">The statement text.</param>
        /// <returns>The rows of the result.</returns>
        private IEnumerable<string> RowsOf(string sql)
        {
            // The call is counted when the query is requested, whether or not its rows are read.
            _driverCalls++;

            return _context.Query(sql);
        }

        /// <summary>
        /// Claims the lock of the run: the driver API when the driver has
        /// it (D-10, ADO.NET-NATIVE-9), <c>pg_try_advisory_lock</c>
        /// otherwise.
        /// </summary>
        /// <param name="lockKey">The key of the lock.</param>
        /// <returns>True when the lock is held.</returns>
        private bool TakeLock(long lockKey)
        {
            string key = lockKey.ToString(CultureInfo.InvariantCulture);

            // With the driver's lock API, one driver call waits up to LockWait and returns either
            // a handle or the session holding the lock.
            if (_context.AcquireLock != null)
            {
                _driverCalls++;
                (IDisposable? handle, string? holderSession) = _context.AcquireLock(key, _context.LockWait);
                if (handle != null)
                {
                    _lock = handle;

                    return true;
                }

                Fail("itgendmj059", $"Another run of {_product!.Name} on schema {_schema} holds the lock for more than {_context.LockWait.TotalSeconds.ToString(CultureInfo.InvariantCulture)} seconds: session {holderSession ?? "unknown"}.");

                return false;
            }

            // Without that API, pg_try_advisory_lock is tried once a second until LockWait has
            // passed; the first try comes before the time check, so a zero wait still tries once.
            Stopwatch stopwatch = Stopwatch.StartNew();
            while (true)
            {
                if (RowsOf("select pg_try_advisory_lock(" + key + ")::text").FirstOrDefault() == "true")
                {
                    return true;
                }

                if (stopwatch.Elapsed >= _context.LockWait)
                {
                    // Finds the sessions holding a granted advisory lock whose two halves combine
                    // to the key, for the message; "unknown" when none is found.
                    string? holder = RowsOf("select coalesce(string_agg(format('%s (%s, %s, since %s)', a.pid, a.usename, coalesce(a.application_name, ''), a.backend_start), ', '), 'unknown') from pg_locks l join pg_stat_activity a on a.pid = l.pid where l.locktype = 'advisory' and l.granted and ((l.classid::bigint << 32) | l.objid::bigint) = " + key).FirstOrDefault() ?? "unknown";

                    Fail("itgendmj059", $"Another run of {_product!.Name} on schema {_schema} holds the lock for more than {_context.LockWait.TotalSeconds.ToString(CultureInfo.InvariantCulture)} seconds: session {holder}.");

                    return false;
                }

                // The pause goes through the context, so the poll interval is one second on the
                // context's clock.
                _context.Sleep(TimeSpan.FromSeconds(1));
            }
        }

        /// <summary>Reads the change register: the change sets, the succeeded statements and the environment type.</summary>
        private RegisterState ReadRegister()
        {
            RegisterState state = new RegisterState();
            // to_regclass yields null rather than an error for a table that does not exist;
            // _hasRegister also decides what Status reads and whether Register writes.
            _hasRegister = RowsOf("select (to_regclass(" + DataModelPostgreSqlStatements.Literal(_register) + ") is not null)::text").FirstOrDefault() == "true";
            if (!_hasRegister)
            {
                return state;
            }

            // The rows come oldest first, so a later row for the same code overwrites an earlier
            // one in Records, and the last row's environment type is kept.
            JsonArray rows = JsonNode.Parse(RowsOf("select coalesce(json_agg(json_build_object('kind', kind, 'code', change_code, 'checksum', checksum, 'outcome', outcome, 'message', message, 'environmentType', environment_type) order by date_ended, date_started), '[]')::text from " + _register).FirstOrDefault() ?? "[]") as JsonArray ?? [];
            foreach (JsonObject row in rows.OfType<JsonObject>())
            {
                string? kind = DataModelWriter.AsString(row["kind"]);
                string? code = DataModelWriter.AsString(row["code"]);
                string? checksum = DataModelWriter.AsString(row["checksum"]);
                string outcome = DataModelWriter.AsString(row["outcome"]) ?? "";
                // Any row at all, including synchronisation and check rows, makes HasRecords true.
                state.HasRecords = true;
                state.EnvironmentType = DataModelWriter.AsString(row["environmentType"]);
                if (code != null)
                {
                    // Only change_set and mark rows become records; change sets of phase every_run
                    // or on_demand are written with their phase as kind and never become records.
                    if (kind == KindChangeSet || kind == KindMark)
                    {
                        state.Records[code] = new DataModelChangeSetRecord(outcome, checksum);
                    }
                    else if (kind == KindStatement && outcome == "succeeded")
                    {
                        // A succeeded statement row holds "step: text"; the part before the first
                        // colon is the step, such as "a#2", and the key "code|checksum|step" lets
                        // RunChangeSets skip it on a rerun.
                        string? message = DataModelWriter.AsString(row["message"]);
                        int colon = message?.IndexOf(':') ?? -1;
                        if (colon > 0)
                        {
                            state.SucceededStatements.Add($"{code}|{checksum}|{message!.Substring(0, colon)}");
                        }
                    }
                }
            }

            return state;
        }

        /// <summary>Creates the change register when absent and the run executes.</summary>
        private void EnsureRegister()
        {
            bool preexisted;
            // The register DDL is reported and run as a non-native step outside a transaction; the
            // out value is not used.
            ExecuteStep("register", _registerName, "register", null, null, false, DataModelRun.GetRegisterDdl(_register, _registerName), true, out preexisted, false, null);
            // The register counts as present only when the DDL did not fail.
            _hasRegister = _error == null;
        }

        /// <summary>Returns the export of the model (<c>pkg_data_model_export.export</c>).</summary>
        private JsonObject Export()
        {
            string? prefix = _product!.TablePrefix;
            // The underscore is a single-character wildcard in LIKE, so it is escaped: the prefix
            // "abc_" gives the pattern "abc\_%".
            string? pattern = string.IsNullOrEmpty(prefix) ? null : prefix.Replace("_", "\\_") + "%";

            // The export adds a fixed 12 to the driver calls, whatever it does internally.
            _driverCalls += 12;

            JsonObject exported = _context.Export(_schema, pattern);

            // The register table is the model's own bookkeeping (R-1):
            // unless the model holds it, it is left out of the export.
            if (!_product.Tables.Any(table => table.Name == _registerName))
            {
                // Unless the model declares the register table, it is removed from the export, so
                // the comparison does not see it as an extra table and it does not stop an
                // install.
                foreach (JsonObject product in (exported["products"] as JsonArray)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
                {
                    if (product["tables"] is JsonArray tables)
                    {
                        foreach (JsonNode? table in tables.Where(e => DataModelWriter.AsString(e?["name"]) == _registerName).ToList())
                        {
                            tables.Remove(table);
                        }
                    }
                }
            }

            return exported;
        }

        /// <summary>
        /// Makes the platform equal to the model for the differences the
        /// level of correction allows; reports the others.
        /// </summary>
        /// <param name="exported">The export of the platform.</param>
        /// <param name="install">Whether the run installs.</param>
        /// <returns>The outcome: not_needed, failed or run.</returns>
        private string Synchronise(JsonObject exported, bool install)
        {
            // The comparison queries through RowsOf, so its queries are counted as driver calls.
            List<DataModelDifference> differences = DataModelCompare.CompareModels(_owner, _executionOptions, _model, _files, exported, _options.ProductName, _context.Platform, _schema, RowsOf, _options.Parameters, false);
            bool correctAll = _options.Correct == "all";
            List<DataModelDifference> corrected = new List<DataModelDifference>();

            foreach (DataModelDifference difference in differences)
            {
                // A difference with level safe is always corrected, one with level all only when
                // Correct is "all"; any other difference is reported and left.
                if (!(difference.CorrectedAt == "safe" || (correctAll && difference.CorrectedAt == "all")))
                {
                    _reported.Add(new JsonObject
                    {
                        ["object"] = difference.Object,
                        ["class"] = difference.Class,
                        ["text"] = difference.Class == "destructive"
                            ? difference.ObjectKind + " " + difference.Difference + "; corrected only at level all."
                            : difference.ObjectKind + " " + difference.Difference + "; a change set corrects it, the synchronisation does not."
                    });
                }
                else
                {
                    // A correctable difference with violating rows is reported with its count and
                    // either up to 100 sample rows or the count query; it is still kept among the
                    // corrected differences.
                    if (difference.RowsViolating > 0)
                    {
                        JsonObject report = new JsonObject
                        {
                            ["object"] = difference.Object,
                            ["class"] = difference.Class,
                            ["text"] = "Not made: " + difference.RowsViolating.Value.ToString(CultureInfo.InvariantCulture) + " rows violate it.",
                            ["rowsTotal"] = difference.RowsViolating.Value
                        };
                        // SampleQuery returns null when the query is not a plain count query, and
                        // then the query itself is reported.
                        string? sample = SampleQuery(difference.RowsViolatingQuery);
                        if (sample != null)
                        {
                            report["rows"] = RowsOf(sample).Select(x => JsonNode.Parse(x)).FirstOrDefault() as JsonArray ?? [];
                        }
                        else
                        {
                            report["query"] = difference.RowsViolatingQuery;
                        }
                        _reported.Add(report);
                    }

                    corrected.Add(difference);
                }
            }

            // Statements flagged UnlessRowsViolate are dropped when their difference has violating
            // rows; a null count compares as not greater than 0 and keeps the statement.
            List<(DataModelDifference, DataModelStatement)> statements = DataModelCompare.GetOrderedStatements(corrected)
                .Where(x => !x.Item2.UnlessRowsViolate || !(x.Item1.RowsViolating > 0))
                .ToList();
            // With nothing to run, no register row is written and the outcome is not_needed.
            if (statements.Count == 0)
            {
                return "not_needed";
            }

            DateTime started = _context.UtcNow();
            Stopwatch stopwatch = Stopwatch.StartNew();
            int count = 0;
            long? rowsChanged = null;
            foreach ((DataModelDifference difference, DataModelStatement statement) in statements)
            {
                // The large-table warning is checked before each statement, so it is reported even
                // if the statement then fails.
                NoteTableRisk(difference);
                // Synchronisation statements are non-native driver steps; a seed is passed on so
                // its rows are written through the context.
                long? rows = ExecuteStep(KindSync, difference.Object, "difference", null, difference.Class, false, statement.Text, statement.OutsideTransaction, out bool succeeded, statement.IsPsql, statement.Seed);
                if (!succeeded)
                {
                    // The first failing statement ends the synchronisation; the failed row records
                    // how many statements succeeded before it.
                    Register(KindSync, null, _modelChecksum, null, "failed", Text(_error ?? ""), count, rowsChanged, started, stopwatch.Elapsed.TotalMilliseconds);

                    return "failed";
                }

                count++;
                if (rows.HasValue)
                {
                    // rowsChanged stays null when no statement reports a row count, and adds up
                    // the counts that are reported.
                    rowsChanged = rowsChanged.GetValueOrDefault() + rows.Value;
                }
            }

            // The message gives the count of corrected differences and of all reports so far; the
            // row carries the model checksum.
            Register(KindSync, null, _modelChecksum, null, "succeeded", Text($"{(install ? "Installed" : "Synchronised")}: {corrected.Count} differences corrected, {_reported.Count} reported."), count, rowsChanged, started, stopwatch.Elapsed.TotalMilliseconds);

            return "run";
        }

        /// <summary>
        /// Checks after the run that every view and code object of the
        /// model exists as the model has it (M-7).
        /// </summary>
        /// <returns>The number of differences remaining.</returns>
        private int Check()
        {
            // The position advances in a plan too, so the check keeps its place in the order of
            // the steps.
            _position += 10;
            if (!IsExecuting)
            {
                _calls.Add(new JsonObject
                {
                    ["position"] = Stamp(_position),
                    ["phase"] = KindCheck,
                    ["source"] = "views and code",
                    ["sourceKind"] = KindCheck,
                    ["native"] = false,
                    [KindStatement] = "every view and code object of the model exists and is valid"
                });

                return 0;
            }

            DateTime started = _context.UtcNow();
            Stopwatch stopwatch = Stopwatch.StartNew();
            // A fresh export, taken after the synchronisation and the after_sync change sets, is
            // compared with the model.
            JsonObject exported = Export();
            List<DataModelDifference> differences = DataModelCompare.CompareModels(_owner, _executionOptions, _model, _files, exported, _options.ProductName, _context.Platform, _schema, RowsOf, _options.Parameters, false);
            // Only views and code objects count, and objects present in the database but absent
            // from the model (not_in_source) are ignored.
            List<DataModelDifference> remaining = differences
                .Where(e => (e.ObjectKind == "view" || e.ObjectKind == "code") && e.Difference != "not_in_source")
                .ToList();
            string outcome = remaining.Count == 0 ? "succeeded" : "failed";
            string message = remaining.Count == 0
                ? "Every view and code object of the model exists as the model has it."
                : "Differs after the run: " + string.Join(", ", remaining.Select(e => e.Object + " (" + e.Difference + ")"));
            _calls.Add(new JsonObject
            {
                ["position"] = Stamp(_position),
                ["phase"] = KindCheck,
                ["source"] = "views and code",
                ["sourceKind"] = KindCheck,
                ["native"] = false,
                [KindStatement] = "every view and code object of the model exists and is valid",
                ["outcome"] = outcome
            });
            Register(KindCheck, null, _modelChecksum, null, outcome, Text(message), 0, null, started, stopwatch.Elapsed.TotalMilliseconds);
            if (remaining.Count > 0)
            {
                Fail("itgendmj061", "The check of the views and code after the run failed (M-7): " + message);
            }

            // The count returned covers every difference found, not only the remaining views and
            // code objects.
            return differences.Count;
        }

        /// <summary>Runs the one change set asked for, of phase on_demand or every_run.</summary>
        private void RunChangeSet(List<DataModelChangeSet> changeSets, RegisterState register)
        {
            // The code must match exactly; no match and a wrong phase both fail with itgendmj064.
            DataModelChangeSet? changeSet = changeSets.FirstOrDefault(e => e.Code == _options.ChangeSetCode);
            if (changeSet == null)
            {
                Fail("itgendmj064", $"The product {_product!.Name} has no change set '{_options.ChangeSetCode}'.");

                return;
            }

            if (changeSet.Phase != KindOnDemand && changeSet.Phase != KindEveryRun)
            {
                Fail("itgendmj064", $"The change set '{changeSet.Code}' has phase {changeSet.Phase}; run_change_set runs one of phase on_demand or every_run (M-12), apply runs the others.");

                return;
            }

            // The change set is wrapped in a choice with decision run, so it runs even when the
            // register shows it applied.
            RunChangeSets(new List<DataModelChangeSetChoice> { new DataModelChangeSetChoice(changeSet, "run") }, changeSet.Phase, register);
        }

        /// <summary>Records the pending change sets as applied without running them (U-8).</summary>
        private void Mark(List<DataModelChangeSetChoice> choices)
        {
            // Only pending change sets of phase before_sync or after_sync are marked; every_run
            // and on_demand change sets are never marked.
            foreach (DataModelChangeSetChoice choice in choices.Where(e => e.Decision == "run" && (e.ChangeSet.Phase == "before_sync" || e.ChangeSet.Phase == "after_sync")))
            {
                _position += 10;
                _calls.Add(new JsonObject
                {
                    ["position"] = Stamp(_position),
                    ["phase"] = KindMark,
                    ["source"] = choice.ChangeSet.Code,
                    ["sourceKind"] = KindChangeSet,
                    ["native"] = false,
                    [KindStatement] = "recorded as applied without running (U-8)",
                    ["outcome"] = IsExecuting ? "succeeded" : null
                });
                // The call is counted in a plan too, though Register writes only when executing.
                _driverCalls++;
                Register(KindMark, choice.ChangeSet.Code, choice.ChangeSet.Checksum, choice.ChangeSet.ChecksumStated, "succeeded", "Recorded as applied without running (U-8).", 0, null, _context.UtcNow(), 0);
            }
        }

        /// <summary>Runs the change sets of a phase that are to run.</summary>
        private void RunChangeSets(List<DataModelChangeSetChoice> choices, string phase, RegisterState register)
        {
            foreach (DataModelChangeSetChoice choice in choices.Where(e => e.ChangeSet.Phase == phase && e.Decision == "run"))
            {
                DataModelChangeSet changeSet = choice.ChangeSet;
                // every_run and on_demand change sets are registered under their phase name; all
                // others are registered as change_set, the only kind ReadRegister turns into a
                // record apart from mark.
                string kind = phase == KindEveryRun ? KindEveryRun : phase == KindOnDemand ? KindOnDemand : KindChangeSet;
                DateTime started = _context.UtcNow();
                Stopwatch stopwatch = Stopwatch.StartNew();

                // The condition holds only when its first row is exactly the text "true"; anything
                // else, or no row, registers the change set as not_needed and runs none of its
                // statements.
                if (changeSet.WhenQuery != null && RowsOf(changeSet.WhenQuery).FirstOrDefault() != "true")
                {
                    _position += 10;
                    _calls.Add(new JsonObject
                    {
                        ["position"] = Stamp(_position),
                        ["phase"] = phase,
                        ["source"] = changeSet.Code,
                        ["sourceKind"] = KindChangeSet,
                        ["native"] = false,
                        [KindStatement] = changeSet.WhenQuery,
                        ["outcome"] = "not_needed"
                    });
                    Register(kind, changeSet.Code, changeSet.Checksum, changeSet.ChecksumStated, "not_needed", "The condition does not hold (M-13).", 0, null, started, stopwatch.Elapsed.TotalMilliseconds);

                    continue;
                }

                int count = 0;
                long? rowsChanged = null;
                // Each statement is named after its position and its occurrence: positions "a",
                // "a", "b" give a#1, a#2 and b#1, and a missing position gives #1.
                Dictionary<string, int> occurrences = new Dictionary<string, int>(StringComparer.Ordinal);
                foreach (DataModelStatement statement in changeSet.Statements)
                {
                    string position = statement.Position ?? "";
                    int occurrence = occurrences.TryGetValue(position, out int previous) ? previous + 1 : 1;
                    occurrences[position] = occurrence;
                    string step = position + "#" + occurrence.ToString(CultureInfo.InvariantCulture);
                    // On a rerun, statements that succeeded before under the same code and
                    // checksum are skipped; after a changed checksum every statement runs again.
                    if (kind == KindChangeSet && register.SucceededStatements.Contains($"{changeSet.Code}|{changeSet.Checksum}|{step}"))
                    {
                        continue;
                    }

                    DateTime statementStarted = _context.UtcNow();
                    Stopwatch statementStopwatch = Stopwatch.StartNew();
                    // Change set statements are reported as native steps, which count toward the
                    // native share.
                    long? rows = ExecuteStep(phase, changeSet.Code, KindChangeSet, position, null, true, statement.Text, statement.OutsideTransaction, out bool succeeded, statement.IsPsql, null);
                    if (!succeeded)
                    {
                        // A failure writes a failed row for the statement and one for the change
                        // set, then leaves the method, so later change sets of the same phase do
                        // not run either.
                        Register(KindStatement, changeSet.Code, changeSet.Checksum, changeSet.ChecksumStated, "failed", Text(step + ": " + _error), 0, null, statementStarted, statementStopwatch.Elapsed.TotalMilliseconds);
                        Register(kind, changeSet.Code, changeSet.Checksum, changeSet.ChecksumStated, "failed", Text(_error ?? ""), count, rowsChanged, started, stopwatch.Elapsed.TotalMilliseconds);

                        return;
                    }

                    count++;
                    if (rows.HasValue)
                    {
                        rowsChanged = rowsChanged.GetValueOrDefault() + rows.Value;
                    }

                    if (kind == KindChangeSet)
                    {
                        // The message "step: text" is the form ReadRegister splits at the first
                        // colon to rebuild the step key.
                        Register(KindStatement, changeSet.Code, changeSet.Checksum, changeSet.ChecksumStated, "succeeded", Text(step + ": " + statement.Text), 1, rows, statementStarted, statementStopwatch.Elapsed.TotalMilliseconds);
                    }
                }

                // A change set without a description gets a null message.
                Register(kind, changeSet.Code, changeSet.Checksum, changeSet.ChecksumStated, "succeeded", changeSet.Description == null ? null : Text(changeSet.Description), count, rowsChanged, started, stopwatch.Elapsed.TotalMilliseconds);
            }
        }

        /// <summary>
        /// Adds a step to the report and, when the run executes, runs it;
        /// a lock timeout is retried (M-6).
        /// </summary>
        /// <returns>The number of rows changed, when known.</returns>
        private long? ExecuteStep(string phase, string? source, string sourceKind, string? changeSetStep, string? differenceClass, bool native, string text, bool outsideTransaction, out bool succeeded, bool isPsql = false, DataModelSeed? seed = null)
        {
            // The step is added to the report before it runs, so a failed step still appears, with
            // its outcome and error added below.
            _position += 10;
            JsonObject step = new JsonObject
            {
                ["position"] = Stamp(_position),
                ["phase"] = phase,
                ["source"] = source,
                ["sourceKind"] = sourceKind
            };
            if (changeSetStep != null)
            {
                step["changeSetStep"] = changeSetStep;
            }
            if (differenceClass != null)
            {
                step["class"] = differenceClass;
            }
            step["native"] = native;
            step[KindStatement] = text;
            _calls.Add(step);

            // Native steps of every_run and on_demand count apart from the other native steps; all
            // non-native steps count as driver calls.
            if (native && (phase == KindEveryRun || phase == KindOnDemand))
            {
                _nativeEveryRun++;
            }
            else if (native)
            {
                _nativeClaims++;
            }
            else
            {
                _driverCalls++;
            }

            succeeded = true;
            // A plan stops here: succeeded stays true and no row count is known.
            if (!IsExecuting)
            {
                return null;
            }

            Stopwatch stopwatch = Stopwatch.StartNew();
            long? rows = null;
            // The start time uses the system clock, not the context's UtcNow.
            step["startedAt"] = DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture);
            int retries = 0;
            while (true)
            {
                try
                {
                    // A seed goes to ExecuteSeed and a PSQL block to ExecutePsql; when the context
                    // lacks one, the ValidationException is caught below like any other failure
                    // and marks the step as failed.
                    if (seed != null)
                    {
                        Func<DataModelSeed, long?>? executeSeed = _context.ExecuteSeed;
                        if (executeSeed == null)
                        {
                            throw new ValidationException(_owner, _executionOptions, "itgendmj077",
                                TranslationsUtility.GetTranslationOfKeyWithDefault(_owner, _executionOptions, "fenladex_dmj077_msg", "This client cannot write the rows of a seed through a driver."));
                        }

                        rows = executeSeed(seed);
                    }
                    else if (isPsql)
                    {
                        Func<string, long?>? executePsql = _context.ExecutePsql;
                        if (executePsql == null)
                        {
                            throw new ValidationException(_owner, _executionOptions, "itgendmj061",
                                TranslationsUtility.GetTranslationOfKeyWithDefault(_owner, _executionOptions, "fenladex_dmj061_msg", "This client cannot run a PSQL block of a change set."));
                        }

                        rows = executePsql(text);
                    }
                    else
                    {
                        // Statements inside a transaction get a five-second lock timeout and the
                        // schema first on the search path, both reset afterwards; a statement
                        // outside a transaction runs as written.
                        string sql = outsideTransaction ? text : $"set lock_timeout to '5s'; set search_path to {_schema}, public; {text}; reset search_path; reset lock_timeout";
                        rows = _context.Execute(sql);
                    }
                }
                catch (OperationCanceledException) when (_executionOptions.CancellationToken.IsCancellationRequested)
                {
                    // Cancellation is passed on only when the token asked for it; any other
                    // exception becomes a failed step.
                    throw;
                }
                catch (Exception ex)
                {
                    string message = ex.GetMessageWithData(_owner, _executionOptions);
                    // A message containing "lock timeout" is retried at once, up to three more
                    // times: failing three times and then succeeding gives attempts 4, and a
                    // fourth failure ends the step as failed.
                    if (retries < DataModelRun.LockTimeoutRetries && message.IndexOf("lock timeout", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        retries++;

                        continue;
                    }

                    succeeded = false;
                    step["outcome"] = "failed";
                    step["durationMs"] = Math.Round(stopwatch.Elapsed.TotalMilliseconds, 1);
                    step["error"] = message;
                    if (retries > 0)
                    {
                        step["attempts"] = retries + 1;
                    }

                    // Fail keeps only the first error, so a later failing step does not replace
                    // the message of an earlier one.
                    Fail("itgendmj061", $"The step {step["position"]} ({phase}, {source}{(changeSetStep == null ? "" : " step " + changeSetStep)}) failed: {message} Statement: {text}");

                    return null;
                }

                break;
            }

            step["outcome"] = "succeeded";
            step["durationMs"] = Math.Round(stopwatch.Elapsed.TotalMilliseconds, 1);
            if (retries > 0)
            {
                step["attempts"] = retries + 1;
            }
            // A negative or missing count is left out of the report and returned as null, so
            // callers add only real counts.
            if (rows >= 0)
            {
                step["rowsChanged"] = rows.Value;
            }

            return rows is null or < 0 ? null : rows;
        }

        /// <summary>Writes a row to the change register when the run executes and the register exists.</summary>
        private void Register(string kind, string? changeCode, string? checksum, string? checksumStated, string outcome, string? message, int statements, long? rowsChanged, DateTime dateStarted, double durationMs)
        {
            // Nothing is written in a plan or while no register exists, as before EnsureRegister
            // or after it failed.
            if (!IsExecuting || !_hasRegister)
            {
                return;
            }

            DateTime now = _context.UtcNow();
            // The values are cut to the widths of created_by, modified_by, created_at and
            // modified_at (60) and of the session columns (240).
            string user = Text(_context.ExecutedBy ?? "unknown", 60);
            string at = Text(_context.ClientAddress ?? _context.MachineName, 60);
            string session = Text(_context.SessionName ?? "unknown", 240);
            // Each row gets a new GUID; date_ended, date_created and date_modified use one moment;
            // the duration is rounded to three decimals, so 12.34567 is written as 12.346.
            string sql =
                $"insert into {_register} (uid, kind, change_code, checksum, checksum_stated, outcome, message, statements, rows_changed, date_started, date_ended, duration_ms, data_container_id, data_container_alias, platform, environment_type, machine_name, os_user, executed_by, engine_version, product_version, date_created, created_by, created_at, session_created, date_modified, modified_by, modified_at, session_modified) values (" +
                $"'{Guid.NewGuid().ToString("D", CultureInfo.InvariantCulture)}', {SqlLiteral(kind)}, {SqlLiteral(changeCode)}, {SqlLiteral(checksum)}, {SqlLiteral(checksumStated)}, {SqlLiteral(outcome)}, {SqlLiteral(message)}, " +
                $"{statements.ToString(CultureInfo.InvariantCulture)}, {SqlLiteral(rowsChanged)}, {TimestampLiteral(dateStarted)}, {TimestampLiteral(now)}, {Math.Round(durationMs, 3).ToString("0.###", CultureInfo.InvariantCulture)}, " +
                $"{SqlLiteral(Text(_context.DataContainerId, 240))}, {SqlLiteral(_context.DataContainerAlias)}, {SqlLiteral(_context.Platform)}, {SqlLiteral(_environmentType)}, " +
                $"{SqlLiteral(Text(_context.MachineName, 240))}, {SqlLiteral(_context.OsUser == null ? null : Text(_context.OsUser, 240))}, {SqlLiteral(Text(_context.ExecutedBy ?? "unknown", 240))}, {SqlLiteral(Text(_context.EngineVersion, 30))}, {SqlLiteral(_productVersion)}, " +
                $"{TimestampLiteral(now)}, {SqlLiteral(user)}, {SqlLiteral(at)}, {SqlLiteral(session)}, {TimestampLiteral(now)}, {SqlLiteral(user)}, {SqlLiteral(at)}, {SqlLiteral(session)})";
            // Register does not catch errors of the insert, so a failing insert leaves the method
            // as an exception.
            _driverCalls++;
            _context.Execute(sql);
        }

        /// <summary>Returns a query for the first violating rows of a count query; null when it is no count query.</summary>
        private static string? SampleQuery(string? countQuery)
        {
            // Only text that begins exactly with "select count(*) from " qualifies; anything else
            // returns null.
            if (countQuery == null || !countQuery.StartsWith("select count(*) from ", StringComparison.Ordinal))
            {
                return null;
            }

            // The count is replaced by a sample of at most 100 rows: "select count(*) from t where
            // x is null" becomes a json_agg over "select * from t where x is null limit 100".
            return "select coalesce(json_agg(x), '[]')::text from (select * from " + countQuery.Substring("select count(*) from ".Length) + " limit 100) x";
        }

        /// <summary>
        /// At least four digits: 10 gives "0010", 12340 gives "12340".
        /// </summary>
        private static string Stamp(int position) => position.ToString("0000", CultureInfo.InvariantCulture);

        private static string Text(string text) => Text(text, 4000);

        /// <summary>
        /// The length is counted in UTF-16 characters, not bytes.
        /// </summary>
        private static string Text(string text, int length) => text.Length > length ? text.Substring(0, length) : text;

        /// <summary>Returns the SHA-256 checksum of a text.</summary>
        private static string Checksum(string text)
        {
            using SHA256 sha = SHA256.Create();
            // The hash is written as 64 lower-case hexadecimal characters.
            byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(text));
            StringBuilder sb = new StringBuilder(64);
            foreach (byte value in hash)
            {
                sb.Append(value.ToString("x2", CultureInfo.InvariantCulture));
            }

            return sb.ToString();
        }

        /// <summary>Returns the literal of a value.</summary>
        internal static string SqlLiteral(object? value) => DataModelPostgreSqlStatements.Literal(value);

        /// <summary>Returns the timestamp literal of a moment.</summary>
        internal static string TimestampLiteral(DateTime value) =>
            "timestamp '" + value.ToString("yyyy-MM-dd HH:mm:ss.ffffff", CultureInfo.InvariantCulture) + "'";

        /// <summary>The contents of the change register as read at the start.</summary>
        private sealed class RegisterState
        {
            /// <summary>
            /// The latest change_set or mark record per change code, compared ordinally.
            /// </summary>
            public Dictionary<string, DataModelChangeSetRecord> Records { get; } = new Dictionary<string, DataModelChangeSetRecord>(StringComparer.Ordinal);

            /// <summary>
            /// The keys "code|checksum|position#n" of the statements that succeeded, used to resume
            /// a change set.
            /// </summary>
            public HashSet<string> SucceededStatements { get; } = new HashSet<string>(StringComparer.Ordinal);

            /// <summary>
            /// True when the register holds any row; only then does Execute compare the environment
            /// type.
            /// </summary>
            public bool HasRecords { get; set; }

            public string? EnvironmentType { get; set; }
        }
    }
}
