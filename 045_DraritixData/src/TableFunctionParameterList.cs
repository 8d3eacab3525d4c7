namespace Draritix.Data;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Text.Json;

using Draritix.Basics;

/// <summary>
/// List of table function parameters.
/// </summary>
public class TableFunctionParameterList
    : IEnumerable<TableFunctionParameter>
{
    private Dictionary<string, TableFunctionParameter> _tableFunctionParameters;
    private List<TableFunctionParameter> _tableFunctionParametersList;

    /// <summary>
    /// Creates the table function parameter list with unknown capacity.
    /// </summary>
    public TableFunctionParameterList()
    :this(0)
    { }

    /// <summary>
    /// Creates the table function parameter list with the specified capacity.
    /// </summary>
    public TableFunctionParameterList(int capacity)
    {
        _tableFunctionParameters = new Dictionary<string, TableFunctionParameter>(capacity, SqlUtility.ColumnNameComparer);
        _tableFunctionParametersList = new List<TableFunctionParameter>(capacity);
    }

    /// <summary>
    /// Creates the table function parameter list with the specified collection.
    /// </summary>
    public TableFunctionParameterList
    (
        GlobalState owner,
        ExecutionOptions executionOptions,
        IEnumerable<TableFunctionParameter> collection
    )
    {
        // Names are keyed with the column-name comparer, so lookups and uniqueness checks follow
        // column-name rules rather than plain ordinal comparison. The list keeps the collection's
        // original order for enumeration and text output.
        _tableFunctionParameters = collection.ToDictionarySafe(owner, executionOptions, tableFunctionParameter => tableFunctionParameter.Name
                                                 , tableFunctionParameter => tableFunctionParameter
                                                 , SqlUtility.ColumnNameComparer
        );
        _tableFunctionParametersList = collection.ToList();
    }

    /// <summary>
    /// Adds a table function parameter to the end of the list.
    /// </summary>
    public void Add(TableFunctionParameter tableFunctionParameter)
    {
        // Without an owner or execution options from the caller, they are created here only to
        // raise the error; the duplicate check happens before either collection changes.
        if (_tableFunctionParameters.ContainsKey(tableFunctionParameter.Name))
        {
            var owner = GlobalState.ForMethod();
            var executionOptions = ExecutionOptions.GetDefaultExecutionOptions
                                                    ( owner
                                                    , null
                                                    , null
                                                    );

            throw new DraritixSystemException
                ( owner
                , executionOptions
                , "itgentft002"
                , $"The name of the table function parameter must be unique."
                , parameter1: tableFunctionParameter.Name
                );
        }

        _tableFunctionParameters.Add(tableFunctionParameter.Name, tableFunctionParameter);
        _tableFunctionParametersList.Add(tableFunctionParameter);
    }

    /// <summary>
    /// Adds a table function parameter to the end of the list.
    /// </summary>
    public void Add
    (
        GlobalState owner,
        ExecutionOptions executionOptions,
        TableFunctionParameter tableFunctionParameter
    )
    {
        try
        {
            // A null or empty name is rejected because the name is the dictionary key and every
            // lookup depends on it.
            if (string.IsNullOrEmpty(tableFunctionParameter.Name))
            {
                throw new DraritixSystemException
                    ( owner
                    , executionOptions
                    , "itgentft005"
                    , $"The parameter misses a name."
                    );
            }

            if (_tableFunctionParameters.ContainsKey(tableFunctionParameter.Name))
            {
                var innerException = new DraritixSystemException
                                         ( owner
                                         , executionOptions
                                         , "itgentft003"
                                         , $"The name of the table function parameter must be unique."
                                         , parameter1: tableFunctionParameter.Name
                );

                // The name and database data type are attached to the exception so the clashing
                // entry can be identified from the error data alone.
                innerException.Data.AddOrKeepUntyped( owner
                                                    , executionOptions
                                                    , "draritix-table-function-parameter-name"
                                                    , tableFunctionParameter.Name
                                                    );

                innerException.Data.AddOrKeepUntyped( owner
                                                    , executionOptions
                                                    , "draritix-table-function-parameter-data-type"
                                                    , tableFunctionParameter.DatabaseDataType
                                                    );

                throw innerException;
            }

            // The dictionary is written before the list, so a failing AddSafe leaves the list
            // unchanged.
            _tableFunctionParameters.AddSafe(owner, executionOptions, tableFunctionParameter.Name, tableFunctionParameter);
            _tableFunctionParametersList.Add(tableFunctionParameter);
        }
        catch (Exception e)
        {
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-table-function-parameter-name", tableFunctionParameter.Name);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-table-function-parameter-documentation", tableFunctionParameter.Documentation);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-table-function-parameter-type", tableFunctionParameter.DotnetDataType);
            // A bare throw keeps the original stack trace.
            throw;
        }
    }

    /// <summary>
    /// Adds a table function parameter to the end of the list.
    /// </summary>
    public void Add
    (
        GlobalState owner,
        ExecutionOptions executionOptions,

        string name,
        string dotnetDataType,
        bool required = true,
        object defaultValue = null,
        string documentation = null,
        DataFormat? dataFormat = null,
        object tag = null,
        string source = null
    )
    {
        // The database data type is passed as null; the overload that follows is the one that sets
        // it.
        Add( owner
           , executionOptions
           , new TableFunctionParameter(owner, executionOptions, name, dotnetDataType, null, required, defaultValue
                                      , documentation, dataFormat, tag, source)
           );
    }

    /// <summary>
    /// Adds a table function parameter to the end of the list.
    /// </summary>
    public void Add
    (
        GlobalState owner,
        ExecutionOptions executionOptions,

        string name,
        string dotnetDataType,
        string databaseDataType,
        bool required = true,
        object defaultValue = null,
        DataFormat? format = null,
        string documentation = null,
        object tag = null
    )
    {
        Add( owner
           , executionOptions
           , new TableFunctionParameter
                 ( owner
                 , executionOptions
                 , name
                 , dotnetDataType
                 , databaseDataType
                 , required
                 , defaultValue
                 , documentation
                 , format
                 , tag
                 )
           );
    }

    /// <summary>
    /// Adds the table function parameters to the end of the list.
    /// </summary>
    public void AddRange
    (
        GlobalState owner,
        ExecutionOptions executionOptions,
        TableFunctionParameterList tableFunctionParameters
    )
    {
        // On an empty list no name can clash with an existing one, so the per-item uniqueness
        // check is skipped and AddSafe alone handles any duplicates inside the incoming list.
        if (_tableFunctionParameters.Count == 0)
        {
            foreach (var tableFunctionParameter in tableFunctionParameters)
            {
                _tableFunctionParameters.AddSafe(owner, executionOptions, tableFunctionParameter.Name, tableFunctionParameter);
                _tableFunctionParametersList.Add(tableFunctionParameter);
            }

            return;
        }

        foreach (var tableFunctionParameter in tableFunctionParameters)
        {
            // Each name is checked against the dictionary before it is added. Items added earlier
            // in this loop stay in the list when a later item throws.
            if (_tableFunctionParameters.ContainsKey(tableFunctionParameter.Name))
            {
                var innerException = new DraritixSystemException
                                         ( owner
                                         , executionOptions
                                         , "itgentft004"
                                         , $"The name of the table function parameter must be unique."
                     , parameter1: tableFunctionParameter.Name
                     );

                innerException.Data.AddOrKeepUntyped( owner
                                                    , executionOptions
                                                    , "draritix-table-function-parameter-name"
                                                    , tableFunctionParameter.Name
                                                    );

                innerException.Data.AddOrKeepUntyped( owner
                                                    , executionOptions
                                                    , "draritix-table-function-parameter-data-type"
                                                    , tableFunctionParameter.DatabaseDataType
                                                    );

                throw innerException;
            }

            _tableFunctionParameters.AddSafe(owner, executionOptions, tableFunctionParameter.Name, tableFunctionParameter);
            _tableFunctionParametersList.Add(tableFunctionParameter);
        }
    }

    /// <summary>
    /// Return the table function parameter with the specified name; null when not found.
    /// </summary>
    public TableFunctionParameter? this[string name]
    {
        get
        {
            // A name that is not found returns null rather than throwing, unlike a plain
            // dictionary indexer.
            if (_tableFunctionParameters.TryGetValue(name, out var result))
            {
                return result;
            }

            return null;
        }
        set
        {
            var exists = _tableFunctionParameters.ContainsKey(name);
            // The dictionary is written before the list is touched; an existing name replaces its
            // entry in place and keeps its position, while a new name is appended at the end.
            _tableFunctionParameters[name] = value;

            if (exists)
            {
                // The list is searched with the same column-name comparer as the dictionary, so a
                // replacement whose name differs only in the way that comparer ignores still takes
                // the old entry's position instead of being appended.
                var indexInList = _tableFunctionParametersList.FindIndex(a => SqlUtility.ColumnNameComparer.Equals(a.Name, name));
                if (indexInList >= 0)
                {
                    _tableFunctionParametersList[indexInList] = value;
                }
                else
                {
                    // Reached only when the dictionary held the name but the list did not;
                    // appending the value keeps every dictionary entry present in the list.
                    _tableFunctionParametersList.Add(value);
                }
            }
            else
            {
                _tableFunctionParametersList.Add(value);
            }
        }
    }

    /// <summary>
    /// Number of table function parameters.
    /// </summary>
    public int Count
    {
        get
        {
            // The count is taken from the dictionary; Add, AddRange and Insert update both
            // collections together, so it matches the number of items enumerated.
            return _tableFunctionParameters.Count;
        }
    }

    /// <summary>
    /// Text in the specified format:
    /// - One parameter: "NAME".
    /// - Multiple parameters: "NAME[, NAME]+".
    /// - No parameters: "(no parameters)".
    /// </summary>
    public override string ToString()
    {
        return ToString
            ( ", "
            , null
            , "(no name)"
            , "(no parameters)"
            , false
            );
    }


    /// <summary>
    /// Text in the specified format:
    /// - One parameter: "NAME".
    /// - Multiple parameters: "NAME[, NAME]+".
    /// - No parameters: "(no parameters)".
    /// </summary>
    /// <param name="prefixName">Prefix to put before the names, like a single quote for string type indication in documentation.</param>
    /// <param name="noParameterNameText">Text to use when a parameter name is not set.</param>
    /// <param name="noParametersText">Text to use when no parameters are present.</param>
    /// <param name="includeRequiredLabel">Include a "*" with the parameter name to indicate it is required.</param>
    /// <param name="separator">For example ", " or "| "</param>
    public string ToString
    (
        string separator = ", ",
        string prefixName = null,
        string noParameterNameText = "(no name)",
        string noParametersText = "(no parameters)",
        bool includeRequiredLabel = false
    )
    {
        // With no parameters the empty-list text is returned as given, and no separator or prefix
        // is written.
        if (_tableFunctionParameters.Count == 0)
        {
            return noParametersText;
        }

        // Capacity is a rough guess of 32 characters per parameter; the builder grows when more is
        // needed.
        var result = new StringBuilder(_tableFunctionParameters.Count * 32);
        var firstColumn = true;

        // Output follows the list, so names appear in insertion order rather than dictionary
        // order.
        foreach (var tableFunctionParameter in _tableFunctionParametersList)
        {
            if (firstColumn)
            {
                firstColumn = false;
            }
            else
            {
                result.Append(separator);
            }

            // The prefix is written only in front of real names, never in front of the placeholder
            // for a missing name.
            if (string.IsNullOrEmpty(tableFunctionParameter.Name))
            {
                result.Append(noParameterNameText);
            }
            else
            {
                result.Append(prefixName);
                result.Append(tableFunctionParameter.Name);
            }

            // The marker follows both real names and the placeholder, so a required parameter
            // without a name still shows " *".
            if (includeRequiredLabel && tableFunctionParameter.IsPresenceRequired)
            {
                result.Append(" *"); // A '*' for any required parameter after the name.
            }
        }

        return result.ToString();
    }

    /// <summary>
    /// Documentation in the specified format.
    /// </summary>
    /// <param name="separator">For example "\r\n- " or "| | "</param>
    public string GetDocumentation
    (
        string separator = "\r\n- "
    )
    {
        // Documentation is the plain name list joined by the given separator. The separator goes
        // only between names, so with the default "\r\n- " the first name has no leading dash.
        return
            ToString
                ( separator
                , null
                , "(no name)"
                , "(no parameters)"
                , false
                );
    }

    /// <summary>
    /// An enumerator that iterates through the collection.
    /// </summary>
    /// <returns>An enumerator that iterates through the collection.</returns>
    public IEnumerator<TableFunctionParameter> GetEnumerator()
    {
        // Enumeration follows the list, so items come back in the order they were added or
        // inserted.
        return _tableFunctionParametersList.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        // Required interface.
        return GetEnumerator();
    }

    /// <summary>
    /// Return the table function parameter for a specified name.
    /// </summary>
    public bool TryGetTableFunctionParameterByName
    (
        string name,
        [NotNullWhen(true)] out TableFunctionParameter tableFunctionParameter
    )
    {
        // The lookup uses the column-name comparer, the same as the indexer.
        return _tableFunctionParameters.TryGetValue(name, out tableFunctionParameter);
    }

    /// <summary>
    /// Insert the table function parameter at the specified position.
    /// </summary>
    /// <param name="owner">The global state.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="index">Zero-based</param>
    public void Insert( GlobalState owner,
                        ExecutionOptions executionOptions,
                        int index,
                        TableFunctionParameter tableFunctionParameter
    )
    {
        // The dictionary is updated first, so a duplicate name is reported by AddSafe before the
        // list changes and both collections stay in step.
        _tableFunctionParameters.AddSafe(owner, executionOptions, tableFunctionParameter.Name, tableFunctionParameter);
        // A negative index is clamped to 0 and an index past the end to Count, so the insert into
        // the list itself never throws on range. For example, index 9 in a three-item list inserts
        // at position 3, the end.
        _tableFunctionParametersList.Insert(index < 0 ? 0 : Math.Min(index, _tableFunctionParametersList.Count), tableFunctionParameter);
    }

    /// <summary>
    /// Removes the specified table function parameter from the list. Utilises the `Name` property for matching.
    /// </summary>
    public bool Remove(TableFunctionParameter tableFunctionParameter)
    {
        // Matching is by name only, so a different instance with an equal name is also removed.
        return Remove(tableFunctionParameter.Name);
    }

    /// <summary>
    /// Removes the specified table function parameter from the list. Utilises the `Name` property for matching.
    /// </summary>
    public bool Remove(string name)
    {
        // The position is found in the list with the column-name comparer because the list has no
        // keyed lookup. The return value reports only whether the dictionary held the name.
        var indexInList = _tableFunctionParametersList.FindIndex(a => SqlUtility.ColumnNameComparer.Equals(a.Name, name));

        if (indexInList >= 0)
        {
            _tableFunctionParametersList.RemoveAt(indexInList);
        }

        return _tableFunctionParameters.Remove(name);
    }
}
