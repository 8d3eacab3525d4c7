using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Sql;
using Draritix.Sql.V1;

namespace Draritix.Data;

/// <summary>
/// A data dictionary that keeps the specifications of PSQL functions and procedures and of SQL views.
/// </summary>
internal interface IDataDictionarySpecificationLanguage
{
    /// <summary>
    /// Add a function definition to the virtual database by inserting a function specification.
    /// </summary>
    bool AddSpecificationFunction(GlobalState owner, ExecutionOptions executionOptions, PSqlFunctionSpec specification);

    /// <summary>
    /// Add a procedure definition to the virtual database by inserting a procedure specification.
    /// </summary>
    bool AddSpecificationProcedure(GlobalState owner, ExecutionOptions executionOptions, PSqlProcedureSpec specification);

    /// <summary>
    /// Add a view definition to the virtual database by inserting a SQL view specification.
    /// </summary>
    bool AddSpecificationSqlView(GlobalState owner, ExecutionOptions executionOptions, SqlViewSpec specification);

    /// <summary>
    /// Replace a function definition in the virtual database by inserting a function specification.
    /// Overwrites an existing function.
    /// </summary>
    bool ReplaceSpecificationFunction(GlobalState owner, ExecutionOptions executionOptions, PSqlFunctionSpec specification);

    /// <summary>
    /// Replace a procedure definition in the virtual database by inserting a procedure specification.
    /// Overwrites an existing procedure.
    /// </summary>
    bool ReplaceSpecificationProcedure(GlobalState owner, ExecutionOptions executionOptions, PSqlProcedureSpec specification);

    /// <summary>
    /// Replace a view definition in the virtual database by inserting a SQL view specification.
    /// Overwrites an existing view.
    /// </summary>
    bool ReplaceSpecificationSqlView(GlobalState owner, ExecutionOptions executionOptions, SqlViewSpec specification);

    /// <summary>
    /// Drop a function definition from the virtual database by removing a function specification.
    /// </summary>
    /// <param name="owner">Owner of the global state.</param>
    /// <param name="executionOptions">Options for execution.</param>
    /// <param name="name">Name of the function.</param>
    /// <param name="dropOnlyIfExists">True when this is a conditional drop.</param>
    /// <returns>True when the specification existed and is removed, false otherwise.</returns>
    bool DropSpecificationFunctionIfExists(GlobalState owner, ExecutionOptions executionOptions, string name, bool dropOnlyIfExists);

    /// <summary>
    /// Drop a procedure definition from the virtual database by removing a procedure specification.
    /// </summary>
    /// <param name="owner">Owner of the global state.</param>
    /// <param name="executionOptions">Options for execution.</param>
    /// <param name="name">Name of the procedure.</param>
    /// <param name="dropOnlyIfExists">True when this is a conditional drop.</param>
    /// <returns>True when the specification existed and is removed, false otherwise.</returns>
    bool DropSpecificationProcedureIfExists(GlobalState owner, ExecutionOptions executionOptions, string name, bool dropOnlyIfExists);

    /// <summary>
    /// Drop a view definition from the virtual database by removing a view specification.
    /// </summary>
    /// <param name="owner">Owner of the global state.</param>
    /// <param name="executionOptions">Options for execution.</param>
    /// <param name="name">Name of the view.</param>
    /// <param name="dropOnlyIfExists">True when this is a conditional drop.</param>
    /// <returns>True when the specification existed and is removed, false otherwise.</returns>
    bool DropSpecificationSqlViewIfExists(GlobalState owner, ExecutionOptions executionOptions, string name, bool dropOnlyIfExists);

    /// <summary>
    /// Retrieves a function definition from the virtual database using the name.
    /// </summary>
    PSqlFunctionSpec GetSpecificationFunctionByName(GlobalState owner, ExecutionOptions executionOptions, string name);

    /// <summary>
    /// Returns all function definitions.
    /// </summary>
    IEnumerable<PSqlFunctionSpec> GetSpecificationFunctions(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Retrieves a procedure definition from the virtual database using the name.
    /// </summary>
    PSqlProcedureSpec GetSpecificationProcedure(GlobalState owner, ExecutionOptions executionOptions, string name);

    /// <summary>
    /// Returns all procedure definitions.
    /// </summary>
    IEnumerable<PSqlProcedureSpec> GetSpecificationProcedures(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Retrieves a SQL view definition from the virtual database using the name.
    /// </summary>
    SqlViewSpec GetSpecificationSqlView(GlobalState owner, ExecutionOptions executionOptions, string name);

    /// <summary>
    /// Returns all SQL view definitions.
    /// </summary>
    IEnumerable<SqlViewSpec> GetSpecificationSqlViews(GlobalState owner, ExecutionOptions executionOptions);
}
