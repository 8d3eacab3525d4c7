namespace Draritix.Data
{
  /// <summary>
  /// Defines known string representation for database object types.
  /// </summary>
  public class KnownObjectType
  {
    /// <summary>
    /// System table.
    /// </summary>
    public const string SystemTable = "system table";

    /// <summary>
    /// System view.
    /// </summary>
    public const string SystemView = "system view";

    /// <summary>
    /// Base table.
    /// </summary>
    public const string BaseTable = "base table";

    /// <summary>
    /// Base view.
    /// </summary>
    public const string BaseView = "base view";

    /// <summary>
    /// Table.
    /// </summary>
    public const string Table = "table";

    /// <summary>
    /// Table function.
    /// </summary>
    public const string TableFunction = "tablefunction";

    /// <summary>
    /// View.
    /// </summary>
    public const string View = "view";

    /// <summary>
    /// Procedure.
    /// </summary>
    public const string Procedure = "procedure";

    /// <summary>
    /// Function.
    /// </summary>
    public const string Function = "function";

    /// <summary>
    /// Pipelined table function.
    /// </summary>
    public const string PipelinedTableFunction = "piplinedtablefunction";

    /// <summary>
    /// Package.
    /// </summary>
    public const string Package = "package";

    /// <summary>
    /// Trigger.
    /// </summary>
    public const string Trigger = "trigger";

    /// <summary>
    /// Table or View Synonym.
    /// </summary>
    public const string TableOrViewSynonym = "tableorviewsynonym";

    /// <summary>
    /// A new array is built on every call, so callers may change it without affecting later
    /// callers.
    /// </summary>
    public static string[] All
    {
      get
      {
        return new string[] { SystemTable, SystemView, BaseTable, BaseView, Procedure, Function, PipelinedTableFunction, Package, TableFunction, TableOrViewSynonym, Table, View, Trigger };
      }
    }

    /// <summary>
    /// The kinds that describe a data shape. Procedures, functions, pipelined functions, packages
    /// and triggers are left out. A new array is built on every call.
    /// </summary>
    public static string[] ObjectDefinitionTypes
    {
      get
      {
        return new string[] { SystemTable, SystemView, BaseTable, BaseView, TableFunction, Table, TableOrViewSynonym, View, TableFunction };
      }
    }
  }
}
