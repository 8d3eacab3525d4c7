using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;


namespace Draritix.Cloud.Shared.Models;

/// <summary>
///     Response object for DataTables requests. The properties of this object must match the
///     specifications defined on http://www.datatables.net/usage/server-side .
/// </summary>
public partial class DataTablesApiResponse
{
    /// <summary>
    ///     The only constructor.
    /// </summary>
    public DataTablesApiResponse()
    {
    }

    /// <summary>
    ///     Draw Id from the DataTables API request.
    /// </summary>
    public int? Draw { get; private set; }

    /// <summary>
    ///     Number of records available when paging is discarded.
    /// </summary>
    public long RecordsTotal { get; private set; }

    /// <summary>
    ///     Number of records after filtering.
    /// </summary>
    public long RecordsFiltered { get; private set; }

    /// <summary>
    ///     The column definitions.
    /// </summary>
    public IDataTablesColumn[] Columns { get; private set; }

    /// <summary>
    ///     The rows to show.
    /// </summary>
    public IEnumerable<Dictionary<string, object>> Data { get; private set; }

    /// <summary>
    ///     Creates a DataTableApiResponse from a list of objects.
    /// </summary>
    /// <param name="owner">The owner of the invocation.</param>
    /// <param name="executionOptions"></param>
    /// <param name="model">Model with data to be shown and paging info.</param>
    /// <param name="draw">Draw Id from the DataTables API request so DataTables can match request and response.</param>
    /// <param name="actionUrlGenerator">Function to generate the view details URL for the item.</param>
    /// <param name="columns">The column definitions.</param>
    /// <returns>A DataTables response to serialize.</returns>
    public static DataTablesApiResponse FromRows<T>(GlobalState owner, ExecutionOptions executionOptions, int? draw, ListModel<T> model, Func<T, string> actionUrlGenerator, IEnumerable<DataTablesColumn<T>> columns)
      where T : new()
    {
        Func<T, string> cssClassGenerator = null;

        return FromRows<T>(owner, executionOptions, draw, model, actionUrlGenerator, cssClassGenerator, columns);
    }

    /// <summary>
    ///     Creates a DataTableApiResponse from a list of objects, each row with the CSS class that
    ///     <paramref name="cssClassGenerator"/> gives it.
    /// </summary>
    public static DataTablesApiResponse FromRows<T>(GlobalState owner, ExecutionOptions executionOptions, int? draw, ListModel<T> model, Func<T, string> actionUrlGenerator, Func<T, string> cssClassGenerator, IEnumerable<DataTablesColumn<T>> columns)
      where T : new()
    {
        return new DataTablesApiResponse
        {
            Draw = draw,
            Columns = columns.Cast<IDataTablesColumn>().ToArray(),
            Data = model.Data.Select(x => FromRow(owner, executionOptions, x, actionUrlGenerator, cssClassGenerator, columns)),
            RecordsTotal = model.NumberOfRows,
            RecordsFiltered = model.NumberOfRows
        };
    }

    private static Dictionary<string, object> FromRow<T>(GlobalState owner, ExecutionOptions executionOptions, T x, Func<T, string> actionUrlGenerator, Func<T, string> cssClassGenerator, IEnumerable<DataTablesColumn<T>> columns)
    {
        var dict = new Dictionary<string, object>();

        var viewUrl = actionUrlGenerator?.Invoke(x);

        if (!string.IsNullOrEmpty(viewUrl))
        {
            dict["$DetailsLink"] = viewUrl;
        }

        var cssClass = cssClassGenerator?.Invoke(x);

        if (!string.IsNullOrEmpty(cssClass))
        {
            dict["$CssClass"] = cssClass;
        }

        foreach (var column in columns)
        {
            var value = column.Generator.Invoke(x);

            if (value is DateTime dateTime)
            {
                value = DataUtility.ToRfc3339UtcDateTimeString(owner, executionOptions, dateTime);
            }

            dict[column.Key] = value;
        }

        return dict;
    }
}

/// <summary>
///     Defines one column in a DataTables table.
/// </summary>
/// <typeparam name="TModel">
///     Type of model.
/// </typeparam>
public class DataTablesColumn<TModel> : IDataTablesColumn
{
    /// <summary>
    ///     Constructor.
    /// </summary>
    public DataTablesColumn(string key, string title, string dataType, Func<TModel, object> generator, string sort = null)
    {
        Key = key;
        Title = title;

        DataType = dataType;
        Generator = generator;
        Sort = sort;
    }

    /// <summary>
    ///     The key or name of the column.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("data")]
    public string Key { get; set; }

    /// <summary>
    ///     The title of the column.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("title")]
    public string Title { get; set; }

    /// <summary>
    ///     Optional type of the column. Default is text.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("dataType")]
    public string DataType { get; set; }

    /// <summary>
    ///     Optional name of field to sort on.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("sort")]
    public string Sort { get; set; }

    /// <summary>
    ///     Generator of the data.
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    public Func<TModel, object> Generator { get; set; }
}

/// <summary>
///     Formatting of data in tables.
/// </summary>
public class DataTablesFormat
{
    /// <summary>
    ///     European formatting of decimal separator.
    /// </summary>
    public static readonly DataTablesFormat EU = new(thousandSeparator: ".", decimalSeparator: ",");

    /// <summary>
    ///     US formatting of decimal separator.
    /// </summary>
    public static readonly DataTablesFormat US = new(thousandSeparator: ",", decimalSeparator: ".");

    public DataTablesFormat(string thousandSeparator, string decimalSeparator)
    {
        ThousandSeparator = thousandSeparator;
        DecimalSeparator = decimalSeparator;
    }

    /// <summary>
    ///     The character used as the thousand separator.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("ThousandSeparator")]
    public string ThousandSeparator { get; }

    /// <summary>
    ///     The character used as the decimal separator.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("DecimalSeparator")]
    public string DecimalSeparator { get; }
}
