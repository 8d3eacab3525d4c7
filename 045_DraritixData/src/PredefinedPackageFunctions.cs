/*
 * Holds a package's functions and procedures, keyed by name. The three Add helpers each pick one
 * PredefinedPackageFunction constructor: a plain function with a data type, a procedure, or a
 * pipelined table function. Each stores the new object under its Name through AddSafe and returns
 * it, so callers can still set properties such as AvailableSince. AddRange shares the other
 * collection's objects under that collection's keys rather than copying them.
 */
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Collection with functions for a PredefinedPackage.
/// </summary>
public class PredefinedPackageFunctions : Dictionary<string, PredefinedPackageFunction>
{
    /// <summary>
    /// Keys are compared with SqlUtility.ColumnNameComparer, so function names are looked up by the
    /// same rules as column names.
    /// </summary>
    public PredefinedPackageFunctions()
        : base(SqlUtility.ColumnNameComparer)
    {
    }

    /// <summary>
    /// Adds a predefined package function with the provided details.
    /// </summary>
    public void Add(GlobalState owner, ExecutionOptions executionOptions, PredefinedPackageFunction predefinedPackageFunction)
    {
        this.AddSafe(owner, executionOptions, predefinedPackageFunction.Name, predefinedPackageFunction);
    }

    public PredefinedPackageFunction AddFunction(GlobalState owner, ExecutionOptions executionOptions, 
        string                  name, 
        string                  description,
        string                  documentation,
        PSqlFunctionProjection? projection, 
        TableFunctionParameterList     parameters, 
        string?                 databaseDataType,
        object?                 tag = null)
    {
        // The data-type constructor sets FunctionProjection and DatabaseDataType and leaves Fields
        // null. ObjectType is then "function" only when databaseDataType is non-empty; with null
        // or "" it reports "procedure".
        var info =
            new PredefinedPackageFunction(owner, executionOptions, 
                name,
                description,
                documentation,
                projection,
                parameters,
                databaseDataType,
                tag
            );

        this.AddSafe(owner, executionOptions, info.Name, info);

        return info;
    }

    /// <summary>
    /// Creates a P SQL procedure and adds to the package functions.
    /// </summary>
    public PredefinedPackageFunction AddProcedure(GlobalState owner, ExecutionOptions executionOptions, 
        string                  name, 
        string                  description,
        string                  documentation,
        PSqlProcedureProjection projection, 
        TableFunctionParameterList     parameters,
        object?                 tag = null)
    {
        // This constructor sets only ProcedureProjection, leaving FunctionProjection,
        // DatabaseDataType and Fields null, so ObjectType gives "procedure".
        var info =
            new PredefinedPackageFunction(owner, executionOptions, 
                name,
                description,
                documentation,
                projection,
                parameters,
                tag
            );

        this.AddSafe(owner, executionOptions, info.Name, info);

        return info;
    }

    /// <summary>
    /// Creates a pipelined table function and adds to the package functions.
    /// </summary>
    public PredefinedPackageFunction AddPipelinedTableFunction(GlobalState owner, ExecutionOptions executionOptions, 
        string                    name, 
        string                    description,
        string                    documentation,
        PSqlFunctionProjection?   projection, 
        TableFunctionParameterList       parameters, 
        SqlColumnDefinitionCollection? returningColumns,
        object?                   tag = null)
    {
        // ObjectType gives "piplinedtablefunction" only when returningColumns holds at least one
        // column. If it is null or empty, IsReturningTable is false and, with no data type, the
        // result is "procedure".
        var info =
            new PredefinedPackageFunction(owner, executionOptions, 
                name, 
                description,
                documentation,
                projection,
                parameters,
                returningColumns,
                tag
            );

        this.AddSafe(owner, executionOptions, info.Name, info);

        return info;
    }

    public void AddRange(GlobalState owner, ExecutionOptions executionOptions, PredefinedPackageFunctions? packageFunctions)
    {
        if (packageFunctions != null)
        {
            foreach (var kvp in packageFunctions)
            {
                // The source key is used rather than the function's Name, and the same function
                // objects are shared between both collections.
                this.AddSafe(owner, executionOptions, kvp.Key, kvp.Value);
            }
        }
    }

    /// <summary>
    /// Returns the dictionary's live key view, which reflects later additions.
    /// </summary>
    public IEnumerable<string> FullQualifiedNames => this.Keys;

    public IEnumerable<PredefinedPackageFunction> Definitions => this.Values;
}
