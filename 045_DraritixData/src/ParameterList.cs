using System.Collections;
using System.Text;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// The parameters of a SQL statement or provider call, in the order added. Names are unique and compared like
/// column names (<see cref="SqlUtility.ColumnNameComparer"/>).
/// </summary>
public class ParameterList : IEnumerable<Parameter>
{
    private readonly Dictionary<string, Parameter> parametersByName;
    private readonly List<Parameter> parameters;

    /// <summary>
    /// Create an empty list.
    /// </summary>
    public ParameterList()
        : this(0)
    {
    }

    /// <summary>
    /// Create an empty list for the given number of parameters.
    /// </summary>
    public ParameterList(int capacity)
    {
        parametersByName = new Dictionary<string, Parameter>(capacity, SqlUtility.ColumnNameComparer);
        parameters = new List<Parameter>(capacity);
    }

    /// <summary>
    /// Create a list holding the given parameters.
    /// </summary>
    public ParameterList(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<Parameter> collection)
        : this(0)
    {
        AddRange(owner, executionOptions, collection);
    }

    /// <summary>Number of parameters.</summary>
    public int Count => parameters.Count;

    /// <summary>Parameter at a position.</summary>
    public Parameter this[int index] => parameters[index];

    /// <summary>Parameter by name; setting replaces a parameter of that name or adds it.</summary>
    public Parameter this[string name]
    {
        get => parametersByName[name];
        set => AddOrReplace(value);
    }

    /// <summary>
    /// Adds a parameter; a parameter of the same name may not be in the list.
    /// </summary>
    public void Add(GlobalState owner, ExecutionOptions executionOptions, Parameter parameter)
    {
        if (parameter == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenpal001", "Parameter missing.");
        }

        if (!parametersByName.TryAdd(parameter.Name, parameter))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenpal002", $"The parameter '{parameter.Name}' is already in the list.");
        }

        parameters.Add(parameter);
    }

    /// <summary>
    /// Adds a list of parameter lists (such as the lines of an order) as one parameter; a parameter of the same name may not be in the list.
    /// </summary>
    public void AddList(GlobalState owner, ExecutionOptions executionOptions, string name, string listType, ParameterList[] list)
    {
        Add(owner, executionOptions, new ListParameter(owner, executionOptions, name, listType, list));
    }

    /// <summary>
    /// Adds a parameter from its values; a parameter of the same name may not be in the list.
    /// </summary>
    public void Add(GlobalState owner, ExecutionOptions executionOptions, string name, string dotnetDataType, object value, bool excludeFromLogging = false)
    {
        Add(owner, executionOptions, new Parameter(owner, executionOptions, name, dotnetDataType, value, excludeFromLogging));
    }

    /// <summary>
    /// Adds a parameter by its name and value, in the form of the Query Tool's older screens: its type is the one its
    /// value has.
    /// </summary>
    public void Add(string name, object value)
    {
        GlobalState owner = GlobalState.ForMethod(nameof(Add));
        var executionOptions = new ExecutionOptions(nameof(Add));

        Add(owner, executionOptions, name, DotnetDataType.GetGuessedDotnetDataTypeFromValue(owner, executionOptions, value), value);
    }

    /// <summary>
    /// Adds a parameter from its values with what the caller keeps with it; a parameter of the same name may not be
    /// in the list.
    /// </summary>
    public void Add(GlobalState owner, ExecutionOptions executionOptions, string name, string dotnetDataType, object value, object tag, bool isDefaultValue, bool excludeFromLogging)
    {
        Add(owner, executionOptions, new Parameter(owner, executionOptions, name, dotnetDataType, value, excludeFromLogging, tag, isDefaultValue));
    }

    /// <summary>
    /// Adds the parameters.
    /// </summary>
    public void AddRange(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<Parameter> collection)
    {
        if (collection == null)
        {
            return;
        }

        foreach (Parameter parameter in collection)
        {
            Add(owner, executionOptions, parameter);
        }
    }

    /// <summary>
    /// Adds a parameter, replacing one of the same name at its position.
    /// </summary>
    public void AddOrReplace(GlobalState owner, ExecutionOptions executionOptions, string name, string dotnetDataType, object value, bool excludeFromLogging = false)
    {
        AddOrReplace(new Parameter(owner, executionOptions, name, dotnetDataType, value, excludeFromLogging));
    }

    /// <summary>
    /// Adds a parameter unless one of the same name is in the list.
    /// </summary>
    public void AddOrKeep(GlobalState owner, ExecutionOptions executionOptions, string name, string dotnetDataType, object value, bool excludeFromLogging = false)
    {
        if (!parametersByName.ContainsKey(name))
        {
            Add(owner, executionOptions, name, dotnetDataType, value, excludeFromLogging);
        }
    }

    /// <summary>
    /// Adds a parameter, replacing one of the same name at its position.
    /// </summary>
    private void AddOrReplace(Parameter parameter)
    {
        if (parametersByName.TryGetValue(parameter.Name, out Parameter existing))
        {
            parameters[parameters.IndexOf(existing)] = parameter;
        }
        else
        {
            parameters.Add(parameter);
        }

        parametersByName[parameter.Name] = parameter;
    }

    /// <summary>
    /// Whether a parameter of the name is in the list.
    /// </summary>
    public bool ContainsKey(GlobalState owner, ExecutionOptions executionOptions, string name)
    {
        return name != null && parametersByName.ContainsKey(name);
    }

    /// <summary>
    /// Whether a parameter of the name is in the list.
    /// </summary>
    public bool Contains(string name)
    {
        return name != null && parametersByName.ContainsKey(name);
    }

    /// <summary>
    /// The parameter of the name; null when there is none.
    /// </summary>
    public Parameter GetParameterOrDefault(GlobalState owner, ExecutionOptions executionOptions, string name)
    {
        return name != null && parametersByName.TryGetValue(name, out Parameter parameter) ? parameter : null;
    }

    /// <summary>
    /// The value of the parameter of the name; null when there is none.
    /// </summary>
    public object GetValueOrDefault(GlobalState owner, ExecutionOptions executionOptions, string name)
    {
        return GetParameterOrDefault(owner, executionOptions, name)?.Value;
    }

    /// <summary>
    /// The name and value of each parameter, in the order they were added.
    /// </summary>
    public IEnumerable<KeyValuePair<string, object>> GetNameValues(GlobalState owner, ExecutionOptions executionOptions)
    {
        return parameters.Select(p => new KeyValuePair<string, object>(p.Name, p.Value));
    }

    /// <summary>
    /// A row with the value of each parameter at the position of the column of the same name; columns without a
    /// parameter stay empty.
    /// </summary>
    public SparseArray RemapToSparseArray(GlobalState owner, ExecutionOptions executionOptions, SparseArrayPool sparseArrayPool, IEnumerable<DatabaseColumn> fields)
    {
        SparseArray result = SparseArray.CreateWithPooling(owner, executionOptions, sparseArrayPool, (IEnumerable<object>)Array.Empty<object>());

        foreach (DatabaseColumn field in fields ?? Enumerable.Empty<DatabaseColumn>())
        {
            Parameter parameter = GetParameterOrDefault(owner, executionOptions, field.Name);

            if (parameter != null)
            {
                result.SetValue(owner, executionOptions, field.Position, parameter.Value);
            }
        }

        return result;
    }

    /// <summary>
    /// The value of the parameter of the name converted to the type; the default of the type when there is none.
    /// </summary>
    public T GetValueOrDefault<T>(GlobalState owner, ExecutionOptions executionOptions, string name)
    {
        object value = GetValueOrDefault(owner, executionOptions, name);

        return value == null || value == DBNull.Value ? default : DataUtility.ConvertTo<T>(owner, executionOptions, value);
    }

    /// <summary>
    /// Removes the parameter of the name.
    /// </summary>
    /// <returns>Whether a parameter was removed.</returns>
    public bool Remove(string name)
    {
        if (name == null || !parametersByName.Remove(name, out Parameter parameter))
        {
            return false;
        }

        parameters.Remove(parameter);

        return true;
    }

    /// <summary>
    /// A list holding the same parameters.
    /// </summary>
    public ParameterList Clone(GlobalState owner, ExecutionOptions executionOptions)
    {
        return new ParameterList(owner, executionOptions, parameters);
    }

    /// <summary>
    /// A hash of the names, data types and values of the parameters in their order, which tells apart the calls (and
    /// their cached answers) with other parameters.
    /// </summary>
    public string GetFingerprint(GlobalState owner, ExecutionOptions executionOptions)
    {
        return StringifyFormat.GetFingerprint(owner, executionOptions, parameters.SelectMany(parameter => new[] { parameter.Name, parameter.DotnetDataType, parameter.Value }).ToArray());
    }

    /// <summary>
    /// The parameters as text for a trace, such as "a (string) = x, b (int32) = 1". Values excluded from logging
    /// show as asterisks.
    /// </summary>
    /// <param name="owner">State of the owner invoking this method.</param>
    /// <param name="executionOptions">Options of the execution.</param>
    /// <param name="includeValues">Whether the values are shown.</param>
    /// <param name="includeDataTypes">Whether the data types are shown.</param>
    /// <param name="multiLine">Whether each parameter goes on its own line.</param>
    /// <param name="maxParameters">Maximum number of parameters shown.</param>
    /// <param name="maxValueLength">Maximum length of a value shown.</param>
    public string ToString(GlobalState owner, ExecutionOptions executionOptions, bool includeValues = true, bool includeDataTypes = true, bool multiLine = false, int maxParameters = int.MaxValue, int maxValueLength = int.MaxValue)
    {
        var sb = new StringBuilder();
        int shown = 0;

        foreach (Parameter parameter in parameters)
        {
            if (shown == maxParameters)
            {
                sb.Append(multiLine ? Environment.NewLine : ", ");
                sb.Append($"... {parameters.Count - shown:N0} more");
                break;
            }

            if (shown > 0)
            {
                sb.Append(multiLine ? Environment.NewLine : ", ");
            }

            sb.Append(parameter.Name);

            if (includeDataTypes)
            {
                sb.Append(" (").Append(parameter.DotnetDataType).Append(')');
            }

            if (includeValues)
            {
                string value = parameter.ExcludeFromLogging ? "***" : Convert.ToString(parameter.Value, System.Globalization.CultureInfo.InvariantCulture) ?? "null";

                if (value.Length > maxValueLength)
                {
                    value = value.Substring(0, maxValueLength) + "...";
                }

                sb.Append(" = ").Append(value);
            }

            shown++;
        }

        return sb.ToString();
    }

    /// <inheritdoc/>
    public override string ToString()
    {
        return ToString(null, null);
    }

    /// <inheritdoc/>
    public IEnumerator<Parameter> GetEnumerator()
    {
        return parameters.GetEnumerator();
    }

    /// <inheritdoc/>
    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
