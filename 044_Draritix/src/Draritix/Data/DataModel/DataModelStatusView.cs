using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace Draritix.Data.DataModel;

/// <summary>
///     What <c>dataModelStatus()</c> returns, read into something a screen can bind: the products, the last synchronisation, how many change sets are in which state
///     and every row of the register, newest first.
/// </summary>
/// <remarks>
///     <para>
///         The driver returns one JSON object, which a screen (a grid, a dialog) cannot bind. The class holds the whole status and lets each screen select the part
///         of it to show.
///     </para>
/// </remarks>
public sealed class DataModelStatusView
{
    #region fields

    private readonly List<string> _products;
    private readonly string       _dataContainerId;
    private readonly string       _platform;
    private readonly string       _environmentType;
    private readonly string       _lastSynchronisationEnded;
    private readonly string       _lastSynchronisationOutcome;
    private readonly SortedDictionary<string, int> _changeSetStates;
    private readonly List<DataModelRegisterRow>    _rows;

    #endregion

    private DataModelStatusView(
        List<string>                           products
      , string                                 dataContainerId
      , string                                 platform
      , string                                 environmentType
      , string                                 lastSynchronisationEnded
      , string                                 lastSynchronisationOutcome
      , SortedDictionary<string, int>          changeSetStates
      , List<DataModelRegisterRow>             rows)
    {
        _products                   = products;
        _dataContainerId            = dataContainerId;
        _platform                   = platform;
        _environmentType            = environmentType;
        _lastSynchronisationEnded   = lastSynchronisationEnded;
        _lastSynchronisationOutcome = lastSynchronisationOutcome;
        _changeSetStates            = changeSetStates;
        _rows                       = rows;
    }

    public List<string> Products => _products;

    public string DataContainerId => _dataContainerId;

    public string Platform => _platform;

    public string EnvironmentType => _environmentType;

    public string LastSynchronisationEnded => _lastSynchronisationEnded;

    public string LastSynchronisationOutcome => _lastSynchronisationOutcome;

    public SortedDictionary<string, int> ChangeSetStates => _changeSetStates;

    /// <summary>
    ///     All the rows of the register, newest first. A screen takes the part it shows with <see cref="Select" />.
    /// </summary>
    public List<DataModelRegisterRow> Rows => _rows;

    /// <summary>
    ///     The rows to show: the kinds of rows chosen with the filters, and, with <paramref name="onlyFailed" />, only the rows of which a statement failed. In the
    ///     order of <see cref="Rows" />, newest first.
    /// </summary>
    public List<DataModelRegisterRow> Select(IEnumerable<string> shownFilters, bool onlyFailed)
    {
        // Picks the kinds of the chosen filters; a filter name with no match adds nothing, so with
        // no filters chosen no row is shown at all.
        HashSet<string> kinds = new HashSet<string>(DataModelScreen.KindFilters.Where(c => shownFilters.Contains(c.Name)).SelectMany(c => c.Kinds), StringComparer.Ordinal);

        // Matching is ordinal and exact, so a row with an empty kind is shown only when some
        // chosen filter lists the empty kind.
        return Rows.Where(c => kinds.Contains(c.Kind) && (!onlyFailed || c.Outcome == "failed")).ToList();
    }

    #region parse

    /// <summary>
    ///     Reads the JSON of the driver into the status; JSON that is not an object gives the empty one.
    /// </summary>
    public static DataModelStatusView Parse(string json)
    {
        // Input that is valid JSON but not an object, such as an array, falls back to an empty
        // object; input that is not valid JSON still throws from the parser.
        JsonObject document = JsonNode.Parse(json) as JsonObject ?? new JsonObject();

        // Without a "products" array, the document itself is read as the only product, so both
        // shapes of the driver output give the same view.
        List<JsonObject> products      = document["products"] is JsonArray a ? a.OfType<JsonObject>().ToList() : new List<JsonObject> { document };
        // Container, platform, environment and last synchronisation come from the first product
        // only; when there is more than one product, the others add only their change sets, their
        // rows and their names.
        JsonObject       firstProduct  = products.FirstOrDefault() ?? new JsonObject();
        JsonObject       lastSync      = firstProduct["lastSynchronisation"] as JsonObject;

        SortedDictionary<string, int> states = new SortedDictionary<string, int>(StringComparer.Ordinal);
        List<DataModelRegisterRow>    rows   = new List<DataModelRegisterRow>();

        foreach (JsonObject product in products)
        {
            // A product without a change set array counts nothing; it is not an error.
            foreach (JsonObject changeSet in (product["changeSets"] as JsonArray)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
            {
                // A change set without a state is counted as pending.
                string state = DataModelWriter.Text(changeSet["state"]) ?? "pending";
                // TryGetValue leaves count at 0 for a new state, so the first change set in a
                // state stores 1.
                states.TryGetValue(state, out int count);
                states[state] = count + 1;
            }

            // The rows of every product go into one register.
            foreach (JsonObject row in (product["rows"] as JsonArray)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
            {
                rows.Add(new DataModelRegisterRow(
                    DataModelWriter.Text(row["date_started"])
                  , DataModelWriter.Text(row["kind"]) ?? string.Empty
                  , DataModelWriter.Text(row["change_code"])
                  , Number(row["statements"])
                  , Number(row["rows_changed"])
                  , Number(row["duration_ms"])
                  , DataModelWriter.Text(row["environment_type"])
                  , DataModelWriter.Text(row["machine_name"])
                  , DataModelWriter.Text(row["executed_by"])
                  , DataModelWriter.Text(row["message"])
                  , DataModelWriter.Text(row["outcome"])));
            }
        }

        // Sorts newest first by comparing the date text ordinally, which is right only for
        // fixed-width dates such as ISO 8601. A row without a date sorts as the empty string and
        // so ends up last.
        rows.Sort((c, d) => string.CompareOrdinal(d.DateStartedUtc ?? string.Empty, c.DateStartedUtc ?? string.Empty));

        return new DataModelStatusView(
              products.Select(c => DataModelWriter.Text(c["product"]) ?? string.Empty).Where(c => c.Length > 0).ToList()
            , DataModelWriter.Text(firstProduct["dataContainerId"])
            , DataModelWriter.Text(firstProduct["platform"])
            , DataModelWriter.Text(firstProduct["environmentType"]) ?? string.Empty
            , DataModelWriter.Text(lastSync?["dateEnded"])
            , DataModelWriter.Text(lastSync?["outcome"])
            , states
            , rows);
    }

    /// <summary>
    ///     A numeric field, which the driver sometimes hands over as text; null when it is neither.
    /// </summary>
    private static double? Number(JsonNode node)
    {
        // A JSON null, an object or an array gives null.
        if (node is JsonValue value)
        {
            // This covers JSON numbers; a JSON string does not convert to double here and falls
            // through to the text branch.
            if (value.TryGetValue(out double number))
            {
                return number;
            }

            // The text is parsed with the invariant culture, so "1234.5" reads the same on every
            // machine.
            if (value.TryGetValue(out string text) && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double parsed))
            {
                return parsed;
            }
        }

        return null;
    }

    #endregion
}
