using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Definition of a P SQL function or pipelined function.
/// </summary>
public class PredefinedPackageFunction
{
    /// <summary>
    /// Constructor for P SQL procedures.
    /// </summary>
    public PredefinedPackageFunction(
        GlobalState owner, ExecutionOptions executionOptions, 
        string name, 
        string description, 
        string documentation, 
        PSqlProcedureProjection projection, 
        TableFunctionParameterList parameters, 
        object tag)
    {
        // Procedure form: FunctionProjection, DatabaseDataType and Fields stay null, so ObjectType
        // reports "procedure".
        Name = name;

        Description = description;

        Documentation = documentation;

        ProcedureProjection = projection;

        Parameters = parameters;

        Tag = tag;
    }

    /// <summary>
    /// Constructor for P SQL functions not returning a table.
    /// </summary>
    public PredefinedPackageFunction(
        GlobalState owner, ExecutionOptions executionOptions,                      
        string name, 
        string description, 
        string documentation, 
        PSqlFunctionProjection projection,
        TableFunctionParameterList parameters, 
        string? databaseDataType,
        object tag)
    {
        // Scalar form: ObjectType reports "function" only while databaseDataType is not null or
        // empty; otherwise "procedure".
        Name = name;

        Description = description;

        Documentation = documentation;

        FunctionProjection = projection;

        Parameters = parameters;

        DatabaseDataType = databaseDataType;

        Tag = tag;
    }

    /// <summary>
    /// Constructor for P SQL pipelined table functions.
    /// </summary>
    public PredefinedPackageFunction(
        GlobalState owner, ExecutionOptions executionOptions, 
        string name, 
        string description, 
        string documentation, 
        PSqlFunctionProjection projection, 
        TableFunctionParameterList parameters, 
        SqlColumnDefinitionCollection? returningColumns,
        object tag)
    {
        // Table form: ObjectType reports "piplinedtablefunction" only when returningColumns has at
        // least one column.
        Name = name;

        Description = description;

        Documentation = documentation;

        FunctionProjection = projection;

        Parameters = parameters;

        Fields = returningColumns;

        Tag = tag;
    }

    // The name of the table-valued pipelined function, including databasename.
    public string Name { get; private set; }

    // Description of the function.
    public string Description { get; private set; }

    // Documentation for the function.
    public string Documentation { get; private set; }

    /// <summary>
    /// The physical projection of the function, when it is a function. Null for procedures.
    /// </summary>
    public PSqlFunctionProjection? FunctionProjection { get; private set; }

    /// <summary>
    /// The physical projection of the function, when it is a procedure. Null for functions.
    /// </summary>
    public PSqlProcedureProjection? ProcedureProjection { get; private set; }

    /// <summary>
    /// The parameters of the table-valued pipelined function
    ///
    /// The parameters are typed by name.
    /// </summary>
    public TableFunctionParameterList Parameters { get; }

    /// <summary>
    /// The physical type of the function, when it is a function. Null for procedures.
    /// </summary>
    public string? DatabaseDataType { get; }

    /// <summary>
    /// True when the function return a resultset,  false when a normal function returned a value.
    /// </summary>
    public bool IsReturningTable => Fields != null && Fields.Count > 0;

    /// <summary>
    /// The columns returned by a table-valued pipelined function.
    ///
    /// Null when not a table-valued pipelined function.
    /// </summary>
    public SqlColumnDefinitionCollection? Fields { get; }

    /// <summary>
    /// The tag of the object supporting converting a P SQL function to execution.
    ///
    /// Expected to be either a P SQL function or a P SQL procedure.
    /// </summary>
    public object Tag { get; }

    /// <summary>
    /// The release the function was first introduced in, like "17.19". Null for older functions.
    /// </summary>
    public string? AvailableSince { get; set; }

    /// <summary>
    /// Catalog object type ("piplinedtablefunction", "function" or "procedure").
    /// </summary>
    public string ObjectType
    {
        // Order matters: returning columns win over a data type, and with neither the entry counts
        // as a procedure whichever constructor built it.
        get
        {
            string result;

            if (IsReturningTable)
            {
                result = "piplinedtablefunction";
            }
            else if (!string.IsNullOrEmpty(this.DatabaseDataType))
            {
                result = "function";
            }
            else
            {
                result = "procedure";
            }

            return result;
        }
    }
}
