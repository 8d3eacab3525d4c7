/*
 * Exposes the dbms_atomic PSQL package. RegisterPackage describes each function, procedure and
 * pipelined table function with its parameters, and hands a handler delegate to the package
 * registry. The handlers below serve the calls, and each follows the same path: obtain the
 * provider manager, check the argument count, resolve the name through GetName, convert the
 * remaining arguments and forward them to PSqlSessionAtomicRegistry, which holds the values. The
 * handlers that write a value also pass the instance from GetInstance, while get_number, get_text,
 * elements_text and remove pass only the name. The parameter-name constants are shared by
 * registration and by the argument lookups, so the declared names and the looked-up keys cannot
 * drift apart.
 */
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Named values for parallel PSQL constructs.
///
/// <para>
/// A parallel loop body may touch only variables declared inside the construct, and the parallel
/// locks only serialise the calls which acquire them: one value raised by several branches would be
/// a race. A named atomic value is the shared counterpart. Three kinds are offered: numbers are
/// raised as one indivisible operation, texts are appended to within one, and lists of text have one
/// element appended to them, in both cases with the append invisible to every other branch until it
/// is complete.
/// </para>
/// </summary>
public static class DbmsAtomic
{
    /// <summary>
    /// Name given to packages.Add; every routine registered below is attached to the package
    /// created under this name.
    /// </summary>
    private const string PackageName = "dbms_atomic";

    /// <summary>
    /// Serves both as the declared name of the first parameter of every routine and as the key
    /// GetName looks up in the arguments dictionary, so renaming it changes both sides at once.
    /// </summary>
    private const string ParameterNameName = "name";

    /// <summary>
    /// Declared for increment_number and read back by IncrementNumber under the same key.
    /// </summary>
    private const string ParameterNameDelta = "delta";

    /// <summary>
    /// Shared by set_number, compare_and_set_number, set_text, compare_and_set_text and
    /// collect_text, both in their declarations and in their handlers' lookups.
    /// </summary>
    private const string ParameterNameValue = "value";

    /// <summary>
    /// Used only by append_text, in its declaration and in AppendText.
    /// </summary>
    private const string ParameterNameText = "text";

    /// <summary>
    /// Used only by append_text; AppendText reads it under this key and forwards it unconverted
    /// beyond the string conversion.
    /// </summary>
    private const string ParameterNameSeparator = "separator";

    /// <summary>
    /// Shared by both compare-and-set routines, the numeric and the text form.
    /// </summary>
    private const string ParameterNameExpected = "expected";

    /// <summary>
    /// Registers the functions and procedures of this package.
    /// </summary>
    public static void RegisterPackage(
        GlobalState owner,
        ExecutionOptions executionOptions,
        PredefinedPackages packages)
    {
        // The returned package object is what every later AddFunction, AddProcedure and
        // AddPipelinedTableFunction call attaches to, so it must exist before any of them runs.
        var package =
            packages.Add(
                owner,
                executionOptions,
                PackageName,
                "Atomic named values",
                "The dbms_atomic package provides named values which several branches of a parallel PSQL "
                + "construct may safely change at the same time, in the spirit of the Interlocked class of .NET. A "
                + "parallel loop body may not write a variable declared outside the loop, since several branches "
                + "raising one counter would be a race; a named atomic value is the shared counterpart. Values live as "
                + "long as the session, are created by their first use and carry a kind - NUMBER, TEXT or LIST OF TEXT - "
                + "which is fixed on creation. The counters of a session are listed in the SystemPSqlAtomics data "
                + "dictionary view.");

        // Each routine gets its own parameter list whose constructor argument matches the number
        // of parameters added to it: two here, name and delta.
        var tableFunctionParameterListIncrementNumber =
            new TableFunctionParameterList(2);

        // The Boolean argument is true for name here and false for delta below, in line with the
        // count check in IncrementNumber, which accepts one or two arguments.
        tableFunctionParameterListIncrementNumber.Add(
            new TableFunctionParameter(
                owner,
                executionOptions,
                ParameterNameName,
                "string",
                "varchar2",
                true,
                null,
                "Name of the value."));

        // Declared as decimal/numeric; IncrementNumber converts it with ConvertToDecimal and
        // replaces a null result with one.
        tableFunctionParameterListIncrementNumber.Add(
            new TableFunctionParameter(
                owner,
                executionOptions,
                ParameterNameDelta,
                "decimal",
                "numeric",
                false,
                null,
                "Amount to add; one when not given. Negative subtracts: that is how a decrement is spelled."));

        package.Functions.AddFunction(
            owner,
            executionOptions,
            @"increment_number",
            "Raise a named number and return the new value.",
            "Adds the delta to the named numeric value and returns the value after adding, as one indivisible "
            + "operation. Creates the value at zero on first use. The delta defaults to one and may be negative or "
            + "fractional. "
            + "The returned value is a position in time and not in loop order: a branch receiving three was the "
            + "third to reach the call, so the value is safe to compare against a known total and unsafe to treat as "
            + "an ordering. Calling this as a bare statement discards the result, which is the normal way to count "
            + "when the position is of no interest.",
            IncrementNumber,
            tableFunctionParameterListIncrementNumber,
            "numeric");

        // get_number takes only the name, matching the exactly-one count check in GetNumber.
        var tableFunctionParameterListGetNumber =
            new TableFunctionParameterList(1);

        tableFunctionParameterListGetNumber.Add(
            new TableFunctionParameter(
                owner,
                executionOptions,
                ParameterNameName,
                "string",
                "varchar2",
                true,
                null,
                "Name of the value."));

        package.Functions.AddFunction(
            owner,
            executionOptions,
            @"get_number",
            "Read a named number.",
            "Returns the current value of the named number, or null when the name was never used. "
            + "Null rather than zero on purpose: null means there is no such value where zero means a counter which "
            + "has counted nothing, and the difference is what shows a mistyped name. Write nvl(dbms_atomic.get_number("
            + "'x'), 0) for the other behaviour. "
            + "Reading is diagnostic by nature: acting on a value read while other branches are still running is a "
            + "race by definition.",
            GetNumber,
            tableFunctionParameterListGetNumber,
            "numeric");

        // set_number takes two parameters, both flagged true, matching the exactly-two count check
        // in SetNumber.
        var tableFunctionParameterListSetNumber =
            new TableFunctionParameterList(2);

        tableFunctionParameterListSetNumber.Add(
            new TableFunctionParameter(
                owner,
                executionOptions,
                ParameterNameName,
                "string",
                "varchar2",
                true,
                null,
                "Name of the value."));

        // Although declared with the true flag, a null value still reaches SetNumber, which then
        // forwards zero.
        tableFunctionParameterListSetNumber.Add(
            new TableFunctionParameter(
                owner,
                executionOptions,
                ParameterNameValue,
                "decimal",
                "numeric",
                true,
                null,
                "The new value."));

        package.Functions.AddProcedure(
            owner,
            executionOptions,
            "set_number",
            "Set a named number unconditionally.",
            "Sets the named numeric value, creating it when it does not exist. Meant for initialising a counter "
            + "where a script starts: values live as long as the session, so a second run within one session "
            + "accumulates on top of the first unless the script resets. "
            + "An unconditional set from inside a parallel construct is a lost update by design; use "
            + "compare_and_set_number for the guarded form.",
            SetNumber,
            tableFunctionParameterListSetNumber);

        // Three parameters in the order name, expected, value; CompareAndSetNumber accepts two or
        // three arguments.
        var tableFunctionParameterListCompareAndSetNumber =
            new TableFunctionParameterList(3);

        tableFunctionParameterListCompareAndSetNumber.Add(
            new TableFunctionParameter(
                owner,
                executionOptions,
                ParameterNameName,
                "string",
                "varchar2",
                true,
                null,
                "Name of the value."));

        // The false flag marks expected as the one parameter that may be left out;
        // CompareAndSetNumber keeps it nullable so that a null is forwarded as null.
        tableFunctionParameterListCompareAndSetNumber.Add(
            new TableFunctionParameter(
                owner,
                executionOptions,
                ParameterNameExpected,
                "decimal",
                "numeric",
                false,
                null,
                "The value the caller expects; omitted or null matches a name which does not exist yet."));

        // The new value; CompareAndSetNumber replaces a null here with zero, the same rule
        // SetNumber applies.
        tableFunctionParameterListCompareAndSetNumber.Add(
            new TableFunctionParameter(
                owner,
                executionOptions,
                ParameterNameValue,
                "decimal",
                "numeric",
                true,
                null,
                "The new value."));

        package.Functions.AddFunction(
            owner,
            executionOptions,
            @"compare_and_set_number",
            "Set a named number when it holds the expected value.",
            "Replaces the named numeric value by the new value when it currently equals the expected value, "
            + "and returns whether it did, as one indivisible operation. "
            + "An omitted or null expected value matches a name which does not exist yet, so exactly one of several "
            + "branches calling compare_and_set_number('finalised', null, 1) receives true: that is how a wave "
            + "elects one branch to do the finalisation, without a lock and without waiting.",
            CompareAndSetNumber,
            tableFunctionParameterListCompareAndSetNumber,
            "boolean");

        // Three parameters: name, text and an optional separator; AppendText accepts two or three
        // arguments.
        var tableFunctionParameterListAppendText =
            new TableFunctionParameterList(3);

        tableFunctionParameterListAppendText.Add(
            new TableFunctionParameter(
                owner,
                executionOptions,
                ParameterNameName,
                "string",
                "varchar2",
                true,
                null,
                "Name of the value."));

        tableFunctionParameterListAppendText.Add(
            new TableFunctionParameter(
                owner,
                executionOptions,
                ParameterNameText,
                "string",
                "varchar2",
                true,
                null,
                "Text to append."));

        // The false flag pairs with the upper bound of three in AppendText's count check;
        // AppendText applies no default of its own to the separator.
        tableFunctionParameterListAppendText.Add(
            new TableFunctionParameter(
                owner,
                executionOptions,
                ParameterNameSeparator,
                "string",
                "varchar2",
                false,
                null,
                "Optional separator, inserted between appends and never before the first one."));

        package.Functions.AddFunction(
            owner,
            executionOptions,
            @"append_text",
            "Append to a named text and return the number of appends.",
            "Appends the text to the named text value and returns how many appends the value has had, as one "
            + "indivisible operation. Creates the value empty on first use. "
            + "A separator is inserted between appends and never in front of the first, so a value appended to once "
            + "holds exactly what was appended. The order in which branches append is scheduling-dependent and must "
            + "not be relied upon.",
            AppendText,
            tableFunctionParameterListAppendText,
            "numeric");

        // get_text takes only the name, like get_number.
        var tableFunctionParameterListGetText =
            new TableFunctionParameterList(1);

        tableFunctionParameterListGetText.Add(
            new TableFunctionParameter(
                owner,
                executionOptions,
                ParameterNameName,
                "string",
                "varchar2",
                true,
                null,
                "Name of the value."));

        package.Functions.AddFunction(
            owner,
            executionOptions,
            @"get_text",
            "Read a named text.",
            "Returns the accumulated text of the named value, or null when the name was never used. "
            + "The data dictionary view deliberately reports the length of a text and not its content, since a "
            + "value built by a script can hold anything the script could compute; this function is where the "
            + "content is read, in the script which already had it.",
            GetText,
            tableFunctionParameterListGetText,
            "varchar2");

        // set_text mirrors set_number's two parameters but with string types, and SetText likewise
        // requires exactly two arguments.
        var tableFunctionParameterListSetText =
            new TableFunctionParameterList(2);

        tableFunctionParameterListSetText.Add(
            new TableFunctionParameter(
                owner,
                executionOptions,
                ParameterNameName,
                "string",
                "varchar2",
                true,
                null,
                "Name of the value."));

        tableFunctionParameterListSetText.Add(
            new TableFunctionParameter(
                owner,
                executionOptions,
                ParameterNameValue,
                "string",
                "varchar2",
                true,
                null,
                "The new text."));

        package.Functions.AddProcedure(
            owner,
            executionOptions,
            "set_text",
            "Set a named text unconditionally.",
            "Replaces the named text value wholesale, discarding whatever was accumulated, and creates it when "
            + "it does not exist. The counterpart of set_number for the text kind; use compare_and_set_text for the "
            + "guarded form.",
            SetText,
            tableFunctionParameterListSetText);

        // Same three-parameter shape as compare_and_set_number, with string types throughout.
        var tableFunctionParameterListCompareAndSetText =
            new TableFunctionParameterList(3);

        tableFunctionParameterListCompareAndSetText.Add(
            new TableFunctionParameter(
                owner,
                executionOptions,
                ParameterNameName,
                "string",
                "varchar2",
                true,
                null,
                "Name of the value."));

        // As in the numeric form, the false flag lets the expected text be left out, and
        // CompareAndSetText forwards a null expected unchanged.
        tableFunctionParameterListCompareAndSetText.Add(
            new TableFunctionParameter(
                owner,
                executionOptions,
                ParameterNameExpected,
                "string",
                "varchar2",
                false,
                null,
                "The text the caller expects; omitted or null matches a name which does not exist yet."));

        tableFunctionParameterListCompareAndSetText.Add(
            new TableFunctionParameter(
                owner,
                executionOptions,
                ParameterNameValue,
                "string",
                "varchar2",
                true,
                null,
                "The new text."));

        package.Functions.AddFunction(
            owner,
            executionOptions,
            @"compare_and_set_text",
            "Set a named text when it holds the expected text.",
            "Replaces the named text value by the new text when it currently equals the expected text, and "
            + "returns whether it did, as one indivisible operation. "
            + "The better one-shot flag of the two: where the numeric form records that a branch won, this one "
            + "records which branch won, because the winner writes its own identity as the value it claims the name "
            + "with.",
            CompareAndSetText,
            tableFunctionParameterListCompareAndSetText,
            "boolean");

        // collect_text takes exactly two arguments, name and the element, with no optional
        // parameter.
        var tableFunctionParameterListCollectText =
            new TableFunctionParameterList(2);

        tableFunctionParameterListCollectText.Add(
            new TableFunctionParameter(
                owner,
                executionOptions,
                ParameterNameName,
                "string",
                "varchar2",
                true,
                null,
                "Name of the value."));

        tableFunctionParameterListCollectText.Add(
            new TableFunctionParameter(
                owner,
                executionOptions,
                ParameterNameValue,
                "string",
                "varchar2",
                true,
                null,
                "The element to append."));

        package.Functions.AddFunction(
            owner,
            executionOptions,
            @"collect_text",
            "Append an element to a named list and return the number of elements.",
            "Appends the element to the named list of text and returns how many elements the list holds, as "
            + "one indivisible operation. Creates the list empty on first use. "
            + "Which branch contributed which element is recorded with the element and is visible through "
            + "elements_text. The order across branches is scheduling-dependent and must not be relied upon.",
            CollectText,
            tableFunctionParameterListCollectText,
            "numeric");

        // elements_text takes only the name; its result shape is declared separately in structure
        // below.
        var tableFunctionParameterListElementsText =
            new TableFunctionParameterList(1);

        tableFunctionParameterListElementsText.Add(
            new TableFunctionParameter(
                owner,
                executionOptions,
                ParameterNameName,
                "string",
                "varchar2",
                true,
                null,
                "Name of the value."));

        // Post-incremented at each column, so the four columns receive positions 0, 1, 2 and 3 in
        // the order they are added.
        var ordinalPosition = 0;

        // Describes the rows elements_text yields. The column order here must match the order of
        // the values ElementsText passes to SparseArray.CreateWithPooling, since a row carries its
        // values by position: moving a column here without moving its value there would mislabel
        // the data.
        var structure =
            new SqlColumnDefinitionCollection(4);

        // Position 0, filled from element.Ordinal in ElementsText.
        structure.Add(
            new DatabaseColumn(
                owner,
                executionOptions,
                ordinalPosition++,
                "ORDINAL",
                "int64",
                "int64",
                null,
                false,
                "One-based position of the element in the list."));

        // Position 1, filled from element.Value.
        structure.Add(
            new DatabaseColumn(
                owner,
                executionOptions,
                ordinalPosition++,
                "VALUE",
                "string",
                "varchar2",
                null,
                false,
                "The element."));

        // Position 2, filled from element.AppendedUtc.
        structure.Add(
            new DatabaseColumn(
                owner,
                executionOptions,
                ordinalPosition++,
                "APPENDED_UTC",
                "datetime",
                "datetime",
                null,
                false,
                "Moment the element was appended."));

        // Position 3, filled from element.Instance, which comes from the instance GetInstance
        // supplied when CollectText added the element and can therefore be null for calls made
        // outside a parallel construct.
        structure.Add(
            new DatabaseColumn(
                owner,
                executionOptions,
                ordinalPosition++,
                "INSTANCE",
                "string",
                "varchar2",
                null,
                false,
                "Branch label or loop instance which contributed the element."));

        package.Functions.AddPipelinedTableFunction(
            owner,
            executionOptions,
            @"elements_text",
            "The elements of a named list.",
            "Enumerates the elements of the named list of text in append order: one row per element with "
            + "ORDINAL, VALUE, APPENDED_UTC and INSTANCE. Yields no rows when the name was never used. A snapshot "
            + "rather than a live enumeration, so a branch appending while the list is read can not disturb the "
            + "reader.",
            ElementsText,
            tableFunctionParameterListElementsText,
            structure);

        // remove takes only the name and is registered as a procedure, so its handler returns
        // nothing.
        var tableFunctionParameterListRemove =
            new TableFunctionParameterList(1);

        tableFunctionParameterListRemove.Add(
            new TableFunctionParameter(
                owner,
                executionOptions,
                ParameterNameName,
                "string",
                "varchar2",
                true,
                null,
                "Name of the value."));

        package.Functions.AddProcedure(
            owner,
            executionOptions,
            @"remove",
            "Forget a named value.",
            "Removes the named value whatever its kind, and does nothing when the name does not exist. Unlike "
            + "dbms_lock.release, which raises on a lock the caller does not hold, this is deliberately idempotent: "
            + "a release is one half of a balance obligation whereas remove is cleanup, and a script resetting its "
            + "own names at the start should not have to know whether it ran before. It is the only reset available "
            + "for the text and list kinds, and the only way to reuse a name for a different kind.",
            Remove,
            tableFunctionParameterListRemove);
    }

    /// <summary>
    /// Reads the name argument as a string and passes it through
    /// PSqlSessionAtomicRegistry.RequireName; whatever RequireName returns is the key every handler
    /// hands to the registry, so all routines share one name check.
    /// </summary>
    private static string GetName(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Dictionary<string, object?> arguments)
    {
        // ConvertToString is applied before RequireName, so a name given as a non-string value is
        // converted first and then checked.
        var name =
            DataBasicUtility.ConvertToString(
                owner,
                executionOptions,
                ExpressionUtility.GetParameterByName(owner, executionOptions, arguments, ParameterNameName));

        // Every handler calls this after its count check, so a call with the wrong number of
        // arguments is reported before the name is examined.
        return PSqlSessionAtomicRegistry.RequireName(owner, executionOptions, name);
    }

    /// <summary>
    /// The instance recorded against a change: the description of the innermost lock frame of the
    /// parallel construct, or null where the call is not inside a construct.
    /// </summary>
    private static string? GetInstance(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The null-conditional access turns a missing lock frame into a null instance rather than
        // a NullReferenceException; the writing handlers forward that null as it is.
        return PSqlParallel.GetLockFrameOrNull(owner, executionOptions)?.Description;
    }

    /// <summary>
    /// <code>
    /// function increment_number(
    ///    p_name varchar2,
    ///    p_delta number )
    /// return number;
    /// </code>
    /// </summary>
    public static object? IncrementNumber(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SparseArrayPool sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution,
        Dictionary<string, object?> arguments,
        IDataProvider callingProvider,
        object tag)
    {
        // Obtained first because the argument-count check below needs it, and it is also passed on
        // to the registry.
        var providerManager = DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

        // Accepts one or two arguments. The check runs before any argument is converted, so a
        // wrong count is reported ahead of any conversion.
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, providerManager, @"itgenpse037", arguments, 1, 2, nameof(IncrementNumber));

        // The name is resolved before the delta, so a rejected name is reported even when the
        // delta is also invalid.
        var name = GetName(owner, executionOptions, arguments);

        // ConvertToDecimal yields a nullable decimal; an omitted or null delta stays null here and
        // is replaced on the next step.
        var delta =
            DataUtility.ConvertToDecimal(
                owner,
                executionOptions,
                ExpressionUtility.GetParameterByName(owner, executionOptions, arguments, ParameterNameDelta));

        // With delta ?? 1m, increment_number('x') adds one, increment_number('x', null) also adds
        // one, and increment_number('x', -2) passes -2 unchanged. The registry's result is
        // returned as the function value.
        return PSqlSessionAtomicRegistry.IncrementNumber(owner, executionOptions, providerManager, GetInstance(owner, executionOptions), name, delta ?? 1m);
    }

    /// <summary>
    /// <code>
    /// function get_number(
    ///    p_name varchar2 )
    /// return number;
    /// </code>
    /// </summary>
    public static object? GetNumber(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SparseArrayPool sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution,
        Dictionary<string, object?> arguments,
        IDataProvider callingProvider,
        object tag)
    {
        // Same first step as every handler: the provider manager is needed by the count check and
        // by the registry call.
        var providerManager = DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

        // Exactly one argument, the name.
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, providerManager, @"itgenpse318", arguments, 1, 1, nameof(GetNumber));

        // No other argument is read, so the only conversion is the one inside GetName.
        var name = GetName(owner, executionOptions, arguments);

        // No instance is passed: a read is not recorded against any branch. The registry's result
        // is returned unchanged.
        return PSqlSessionAtomicRegistry.GetNumber(owner, executionOptions, providerManager, name);
    }

    /// <summary>
    /// <code>
    /// procedure set_number(
    ///    p_name varchar2,
    ///    p_value number );
    /// </code>
    /// </summary>
    public static void SetNumber(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SparseArrayPool sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution,
        Dictionary<string, object?> arguments,
        IDataProvider callingProvider,
        object tag)
    {
        // Same first step as every handler: the provider manager is needed by the count check and
        // by the registry call.
        var providerManager = DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

        // Exactly two arguments; the value may not be omitted, though it may be null.
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, providerManager, @"itgenpse319", arguments, 2, 2, nameof(SetNumber));

        // The name is resolved before the value is converted, as in every handler.
        var name = GetName(owner, executionOptions, arguments);

        // A null value is forwarded as zero, so set_number('x', null) and set_number('x', 0) reach
        // the registry identically.
        var value =
            DataUtility.ConvertToDecimal(
                owner,
                executionOptions,
                ExpressionUtility.GetParameterByName(owner, executionOptions, arguments, ParameterNameValue)) ?? 0;

        // A procedure handler: the registry call's effect is the whole result, and the instance is
        // recorded with the change.
        PSqlSessionAtomicRegistry.SetNumber(owner, executionOptions, providerManager, GetInstance(owner, executionOptions), name, value);
    }

    /// <summary>
    /// <code>
    /// function compare_and_set_number(
    ///    p_name     varchar2,
    ///    p_expected number,
    ///    p_value    number )
    /// return boolean;
    /// </code>
    /// </summary>
    public static object? CompareAndSetNumber(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SparseArrayPool sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution,
        Dictionary<string, object?> arguments,
        IDataProvider callingProvider,
        object tag)
    {
        // Same first step as every handler: the provider manager is needed by the count check and
        // by the registry call.
        var providerManager = DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

        // Two or three arguments, since expected is declared optional.
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, providerManager, @"itgenpse320", arguments, 2, 3, nameof(CompareAndSetNumber));

        // The name is resolved before either decimal is converted.
        var name = GetName(owner, executionOptions, arguments);

        // Unlike value below, expected gets no default: a null expected reaches the registry as
        // null and stays distinct from an expected value of 0.
        var expected =
            DataUtility.ConvertToDecimal(
                owner,
                executionOptions,
                ExpressionUtility.GetParameterByName(owner, executionOptions, arguments, ParameterNameExpected));

        // The new value defaults to zero when null, the same rule SetNumber applies.
        var value =
            DataUtility.ConvertToDecimal(
                owner,
                executionOptions,
                ExpressionUtility.GetParameterByName(owner, executionOptions, arguments, ParameterNameValue)) ?? 0;

        // The registry's result becomes the function value declared as boolean in registration.
        return
            PSqlSessionAtomicRegistry.CompareAndSetNumber(
                owner,
                executionOptions,
                providerManager,
                GetInstance(owner, executionOptions),
                name,
                expected,
                value);
    }

    /// <summary>
    /// <code>
    /// function append_text(
    ///    p_name      varchar2,
    ///    p_text      varchar2,
    ///    p_separator varchar2 )
    /// return number;
    /// </code>
    /// </summary>
    public static object? AppendText(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SparseArrayPool sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution,
        Dictionary<string, object?> arguments,
        IDataProvider callingProvider,
        object tag)
    {
        // Same first step as every handler: the provider manager is needed by the count check and
        // by the registry call.
        var providerManager = DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

        // Two or three arguments; only the separator may be left out.
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, providerManager, @"itgenpse321", arguments, 2, 3, nameof(AppendText));

        // The name is resolved before the text and separator are converted.
        var name = GetName(owner, executionOptions, arguments);

        // No default is applied to the text; whatever the conversion yields, null included, is
        // forwarded.
        var text =
            DataBasicUtility.ConvertToString(
                owner,
                executionOptions,
                ExpressionUtility.GetParameterByName(owner, executionOptions, arguments, ParameterNameText));

        // The separator is forwarded as converted, with no default supplied here; how an absent
        // separator is treated is left to the registry.
        var separator =
            DataBasicUtility.ConvertToString(
                owner,
                executionOptions,
                ExpressionUtility.GetParameterByName(owner, executionOptions, arguments, ParameterNameSeparator));

        // The registry's result is returned as the numeric function value.
        return
            PSqlSessionAtomicRegistry.AppendText(
                owner,
                executionOptions,
                providerManager,
                GetInstance(owner, executionOptions),
                name,
                text,
                separator);
    }

    /// <summary>
    /// <code>
    /// function get_text(
    ///    p_name varchar2 )
    /// return varchar2;
    /// </code>
    /// </summary>
    public static object? GetText(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SparseArrayPool sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution,
        Dictionary<string, object?> arguments,
        IDataProvider callingProvider,
        object tag)
    {
        // Same first step as every handler: the provider manager is needed by the count check and
        // by the registry call.
        var providerManager = DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

        // Exactly one argument, the name.
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, providerManager, @"itgenpse322", arguments, 1, 1, nameof(GetText));

        // The only conversion in this handler happens inside GetName.
        var name = GetName(owner, executionOptions, arguments);

        // Like GetNumber, passes no instance and returns the registry's result as the function
        // value.
        return PSqlSessionAtomicRegistry.GetText(owner, executionOptions, providerManager, name);
    }

    /// <summary>
    /// <code>
    /// procedure set_text(
    ///    p_name  varchar2,
    ///    p_value varchar2 );
    /// </code>
    /// </summary>
    public static void SetText(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SparseArrayPool sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution,
        Dictionary<string, object?> arguments,
        IDataProvider callingProvider,
        object tag)
    {
        // Same first step as every handler: the provider manager is needed by the count check and
        // by the registry call.
        var providerManager = DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

        // Exactly two arguments, mirroring SetNumber.
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, providerManager, @"itgenpse323", arguments, 2, 2, nameof(SetText));

        // The name is resolved before the text is converted.
        var name = GetName(owner, executionOptions, arguments);

        // Unlike SetNumber, no default replaces a null: a null text is forwarded as null.
        var value =
            DataBasicUtility.ConvertToString(
                owner,
                executionOptions,
                ExpressionUtility.GetParameterByName(owner, executionOptions, arguments, ParameterNameValue));

        // A procedure handler; the instance from GetInstance is recorded with the change, as in
        // SetNumber.
        PSqlSessionAtomicRegistry.SetText(owner, executionOptions, providerManager, GetInstance(owner, executionOptions), name, value);
    }

    /// <summary>
    /// <code>
    /// function compare_and_set_text(
    ///    p_name     varchar2,
    ///    p_expected varchar2,
    ///    p_value    varchar2 )
    /// return boolean;
    /// </code>
    /// </summary>
    public static object? CompareAndSetText(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SparseArrayPool sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution,
        Dictionary<string, object?> arguments,
        IDataProvider callingProvider,
        object tag)
    {
        // Same first step as every handler: the provider manager is needed by the count check and
        // by the registry call.
        var providerManager = DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

        // Two or three arguments, matching the optional expected parameter.
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, providerManager, @"itgenpse324", arguments, 2, 3, nameof(CompareAndSetText));

        // The name is resolved before expected and value are converted.
        var name = GetName(owner, executionOptions, arguments);

        // A null or absent expected text is forwarded as null, as in the numeric form.
        var expected =
            DataBasicUtility.ConvertToString(
                owner,
                executionOptions,
                ExpressionUtility.GetParameterByName(owner, executionOptions, arguments, ParameterNameExpected));

        // Unlike CompareAndSetNumber, the new value has no default, so a null new text is
        // forwarded as null.
        var value =
            DataBasicUtility.ConvertToString(
                owner,
                executionOptions,
                ExpressionUtility.GetParameterByName(owner, executionOptions, arguments, ParameterNameValue));

        // The registry's result becomes the boolean function value.
        return
            PSqlSessionAtomicRegistry.CompareAndSetText(
                owner,
                executionOptions,
                providerManager,
                GetInstance(owner, executionOptions),
                name,
                expected,
                value);
    }

    /// <summary>
    /// <code>
    /// function collect_text(
    ///    p_name  varchar2,
    ///    p_value varchar2 )
    /// return number;
    /// </code>
    /// </summary>
    public static object? CollectText(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SparseArrayPool sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution,
        Dictionary<string, object?> arguments,
        IDataProvider callingProvider,
        object tag)
    {
        // Same first step as every handler: the provider manager is needed by the count check and
        // by the registry call.
        var providerManager = DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

        // Exactly two arguments, name and element.
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, providerManager, @"itgenpse325", arguments, 2, 2, nameof(CollectText));

        // The name is resolved before the element is converted.
        var name = GetName(owner, executionOptions, arguments);

        // The element is forwarded as converted, with no default applied.
        var value =
            DataBasicUtility.ConvertToString(
                owner,
                executionOptions,
                ExpressionUtility.GetParameterByName(owner, executionOptions, arguments, ParameterNameValue));

        // The instance passed here is what elements_text later reports in its INSTANCE column for
        // this element.
        return
            PSqlSessionAtomicRegistry.CollectText(
                owner,
                executionOptions,
                providerManager,
                GetInstance(owner, executionOptions),
                name,
                value);
    }

    /// <summary>
    /// <code>
    /// function elements_text(
    ///    p_name varchar2 )
    /// return &lt;row setup&gt;;
    /// </code>
    /// </summary>
    public static object? ElementsText(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SparseArrayPool sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution,
        Dictionary<string, object?> arguments,
        IDataProvider callingProvider,
        object tag)
    {
        // Same first step as every handler: the provider manager is needed by the count check and
        // by the registry call.
        var providerManager = DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

        // This check and the name resolution below run when elements_text is called, not when its
        // rows are first read.
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, providerManager, @"itgenpse326", arguments, 1, 1, nameof(ElementsText));

        // The name is resolved once and captured by the iterator, so every row comes from the same
        // name.
        var name = GetName(owner, executionOptions, arguments);

        // A local iterator. Had this method itself used yield return, the count check and name
        // resolution would be deferred until the first row was requested. Splitting them off keeps
        // those errors at call time, while the registry is consulted only once enumeration starts.
        IEnumerable<ISparseArray> Iterator()
        {
            // GetElements is called on the first MoveNext, and rows follow the order in which it
            // returns the elements.
            foreach (var element in PSqlSessionAtomicRegistry.GetElements(owner, executionOptions, providerManager, name))
            {
                // Each element becomes a four-slot row taken from sparseArrayPool. The values are
                // given in the same order as the structure columns: ordinal, value, appended time,
                // instance.
                yield return
                    SparseArray.CreateWithPooling(
                        owner,
                        executionOptions,
                        4,
                        sparseArrayPool,
                        element.Ordinal,
                        element.Value,
                        element.AppendedUtc,
                        element.Instance);
            }
        }

        // Returns the unstarted enumerable; nothing is read from the registry until the caller
        // enumerates it.
        return Iterator();
    }

    /// <summary>
    /// <code>
    /// procedure remove(
    ///    p_name varchar2 );
    /// </code>
    /// </summary>
    public static void Remove(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SparseArrayPool sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution,
        Dictionary<string, object?> arguments,
        IDataProvider callingProvider,
        object tag)
    {
        // Same first step as every handler: the provider manager is needed by the count check and
        // by the registry call.
        var providerManager = DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

        // Exactly one argument, the name.
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, providerManager, @"itgenpse327", arguments, 1, 1, nameof(Remove));

        // The name is resolved as for every other routine, so remove accepts exactly the names the
        // other routines accept.
        var name = GetName(owner, executionOptions, arguments);

        // No instance is passed: removal is not recorded against a branch, and the registry
        // handles a name of any kind.
        PSqlSessionAtomicRegistry.Remove(owner, executionOptions, providerManager, name);
    }
}
