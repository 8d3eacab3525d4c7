using System.Collections.Generic;
using static Draritix.Data.SqlUtility;

using Draritix.Basics;
using Draritix.Data;

using Microsoft.Data.Tools.TdsLib;

namespace Draritix.UniversalSQL.Server.DataModel;

/// <summary>
/// Representation of a schema in TDS terms.
/// 
/// A schema has all names (sql style) of objects contained which are unique independent of system types of object.
/// </summary>
public class TdsServerSchema<TObjectType> 
    where TObjectType : TdsServerObject
{
    /// <summary>
    /// Name of the schema in the database.
    /// </summary>
    private readonly string _name;

    /// <summary>
    /// Parent database gotten from the URN.
    /// </summary>
    private TdsServerDatabase? _parent;

    /// <summary>
    /// All objects in the schema, keyed by name.
    /// </summary>
    private readonly Dictionary<string, TObjectType> _objects;

    /// <summary>
    /// Factory.
    /// </summary>
    public TdsServerSchema(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string name
      ) : this(owner, executionOptions, name, new(ColumnNameComparer))
    {
    }

    /// <summary>
    /// Factory with object names.
    /// </summary>
    public TdsServerSchema(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string name,
      Dictionary<string, TObjectType> objects
      )
    {
      // The dictionary is kept as passed, not copied, so later changes by the caller show up in
      // Objects; the other constructor gives it the column name comparer.
      _name = name;
      _objects = objects;
    }

    /// <summary>
    /// Name of the schema in the database.
    /// </summary>
    public string Name => _name;

    /// <summary>
    /// Fetches the parent.
    /// </summary>
    public TdsServerDatabase GetParent(
      GlobalState owner,
      ExecutionOptions executionOptions
      )
    {
      // The parent is only known after SetParent; asking earlier is an error rather than a null,
      // so callers must wire the schema into its database first.
      if (_parent is null)
      {
        throw
          new DraritixTdsException(
            owner, executionOptions,
            "itgentsa001",
            StringifyFormat.FormatSafe(
              ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_tsa001_msg_par1"),
              Name
            )
          )
          ;
      }

      // Past the check above, the field is known to be non-null.
      return
        _parent;
    }

    /// <summary>
    /// Sets the parent.
    /// </summary>
    public void SetParent(
      GlobalState owner,
      ExecutionOptions executionOptions,
      TdsServerDatabase parent
      )
    {
      // Nothing stops a second call from replacing the parent with another database.
      _parent = parent;
    }

    /// <summary>
    /// Owner of the schema.
    /// </summary>
    public string Owner => "rdsa";

    /// <summary>
    /// All objects keyed by name.
    /// </summary>
    public Dictionary<string, TObjectType> Objects => _objects;

    /// <summary>
    /// URN of the schema.
    /// </summary>
    public static string GetUrn(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string serverName,
      string databaseName,
      string schemaName
      )
      => $"Server[@Name='{serverName}']/Database[@Name='{databaseName}']/Schema[@Name='{schemaName}']";
}
