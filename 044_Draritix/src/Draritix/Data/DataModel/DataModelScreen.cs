/*
 * Supports the data model window: English default texts with lookup of their translations, maps
 * from state names and row kinds to text keys and filters, and thin wrappers that each call a
 * dbms_data_model function through Call. Load runs import_model and stops when it reports issues;
 * otherwise it runs compare and then status, and parses both into a DataModelLoadResult. Plan and
 * Apply build their arguments with RunArguments, and ExportToFolder hands over the text of an
 * optional base model. Blank string arguments go through Nullable and are passed as null.
 * LocalTime and Duration format values of the register for display.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

using Draritix.Basics;
using Draritix.Sql.V1;

namespace Draritix.Data.DataModel;

/// <summary>
/// The helper class of the data model window.
/// </summary>
/// <example>
/// SELECT *
/// FROM   dbms_data_model.compare(p_data_container_alias => 'sharepoint')
/// </example>
/// <remarks>
/// The screen never compares, applies or exports by itself: everything is a call to
/// <c><see cref="DbmsDataModel"/>.Call</c>.
/// </remarks>
public static class DataModelScreen
{
  #region Text

  /// <summary>
  /// Text keys of the data model window.
  /// </summary>
  /// <remarks>
  /// The English defaults of the keys. Text of the screen goes through
  /// <see cref="Text(GlobalState, ExecutionOptions, string)" />.
  /// </remarks>
  public static readonly IReadOnlyDictionary<string, string> Texts = new Dictionary<string, string>(StringComparer.Ordinal)
  {
    { "fenladex_dmv_load", "Load Data Model..." },
    { "fenladex_dmv_export", "Export Data Model..." },
    { "fenladex_dmv_history", "Data Model History..." },
    { "fenladex_dmv_load_title_par1", "Load Data Model - {0}" },
    { "fenladex_dmv_export_title_par1", "Export Data Model - {0}" },
    { "fenladex_dmv_history_title_par1", "Data Model History - {0}" },
    { "fenladex_dmv_model", "Model" },
    { "fenladex_dmv_upload", "Upload..." },
    { "fenladex_dmv_browse", "Browse..." },
    { "fenladex_dmv_load_button", "Load" },
    { "fenladex_dmv_result", "Result" },
    { "fenladex_dmv_product", "Product" },
    { "fenladex_dmv_compared_with", "Compared with" },
    { "fenladex_dmv_data_container_par2", "Data container {0}, ID {1}" },
    { "fenladex_dmv_level", "Level" },
    { "fenladex_dmv_environment_type", "Environment type" },
    { "fenladex_dmv_environment_type_help", "Empty for production; such as t for test. Filled in from the register of the database." },
    { "fenladex_dmv_environment_type_confirm_par2", "The register of the database holds environment type '{0}', not '{1}'. Apply anyway?" },
    { "fenladex_dmv_object", "Object" },
    { "fenladex_dmv_kind", "Kind" },
    { "fenladex_dmv_difference", "Difference" },
    { "fenladex_dmv_statement", "Statement" },
    { "fenladex_dmv_corrected_par3", "{0} of {1} differences are corrected at level {2}." },
    { "fenladex_dmv_no_differences", "The data container matches the model." },
    { "fenladex_dmv_rows_violate_par1", "Rows that violate it: {0}." },
    { "fenladex_dmv_save_plan", "Save Plan..." },
    { "fenladex_dmv_apply", "Apply" },
    { "fenladex_dmv_cancel", "Cancel" },
    { "fenladex_dmv_class_create_or_alter", "Create or alter: corrected at level safe." },
    { "fenladex_dmv_class_data_dependent", "Data dependent: corrected when the rows allow it, else created not valid and the rows reported." },
    { "fenladex_dmv_class_destructive", "Destructive: corrected only at level all." },
    { "fenladex_dmv_class_report_only", "Report only: never corrected; a drop comes from a change set." },
    { "fenladex_dmv_issues", "The model has errors and is not loaded:" },
    { "fenladex_dmv_exported_from", "Exported from" },
    { "fenladex_dmv_schema", "Schema" },
    { "fenladex_dmv_schema_help", "empty: the current schema of the connection" },
    { "fenladex_dmv_name_pattern", "Name pattern" },
    { "fenladex_dmv_name_pattern_help", "as in like; empty: every object" },
    { "fenladex_dmv_base_model", "Base model" },
    { "fenladex_dmv_base_model_help", "Keeps the labels, documentation and terms of the objects that still exist, and names the tables of the seed." },
    { "fenladex_dmv_rows", "Rows" },
    { "fenladex_dmv_rows_none", "none" },
    { "fenladex_dmv_rows_seed", "seed" },
    { "fenladex_dmv_rows_all", "all, as a backup" },
    { "fenladex_dmv_rows_help", "All is a backup that the Big Data JSON driver can query; no recovery to a point in time, a binary in Base64." },
    { "fenladex_dmv_download", "Download" },
    { "fenladex_dmv_download_bundle", "One bundle, <product>.bundle.json" },
    { "fenladex_dmv_folder", "Folder" },
    { "fenladex_dmv_writes", "Writes" },
    { "fenladex_dmv_writes_text", "<product>.datamodel.json, views, code and, with rows, rows and <product>.openapi.json" },
    { "fenladex_dmv_export_button", "Export" },
    { "fenladex_dmv_summary_output", "The summary appears under Output." },
    { "fenladex_dmv_summary_results", "The summary appears under Results." },
    { "fenladex_dmv_summary_messages", "The summary appears under Messages." },
    { "fenladex_dmv_exported_par2", "{0} files written to {1}." },
    { "fenladex_dmv_change_sets", "Change sets" },
    { "fenladex_dmv_last_synchronisation_par1", "last synchronisation {0}" },
    { "fenladex_dmv_show", "Show" },
    { "fenladex_dmv_show_change_sets", "change sets" },
    { "fenladex_dmv_show_synchronisations", "synchronisations" },
    { "fenladex_dmv_show_checks", "checks" },
    { "fenladex_dmv_show_steps", "steps" },
    { "fenladex_dmv_show_only_failed", "only failed" },
    { "fenladex_dmv_started", "Started" },
    { "fenladex_dmv_change_set", "Change set" },
    { "fenladex_dmv_statements", "Statements" },
    { "fenladex_dmv_rows_changed", "Rows" },
    { "fenladex_dmv_duration", "Duration" },
    { "fenladex_dmv_environment_short", "Env." },
    { "fenladex_dmv_machine", "Machine" },
    { "fenladex_dmv_by", "By" },
    { "fenladex_dmv_message", "Message" },
    { "fenladex_dmv_rows_shown_par2", "{0} of {1} rows; times are local, the register holds UTC." },
    { "fenladex_dmv_refresh", "Refresh" },
    { "fenladex_dmv_download_json", "Download JSON" },
    { "fenladex_dmv_save_json", "Save as JSON..." },
    { "fenladex_dmv_close", "Close" },
    { "fenladex_dmv_error", "Error" },
    { "fenladex_dmv_no_model", "Data Model History shows the register of the product of a model. Load the model of the product first." },
    { "fenladex_dmv_outcome_succeeded", "Succeeded" },
    { "fenladex_dmv_outcome_failed", "Failed" },
    { "fenladex_dmv_outcome_not_needed", "Not needed: its condition was not met" },
    { "fenladex_dmv_outcome_skipped_on_install", "Skipped on install" },
    { "fenladex_dmv_state_applied", "Applied" },
    { "fenladex_dmv_state_pending", "Pending" },
    { "fenladex_dmv_state_inserted", "Inserted before an applied change set" },
    { "fenladex_dmv_state_checksum", "Applied with another checksum" },
    { "fenladex_dmv_state_every_run", "Runs on every run" },
    { "fenladex_dmv_state_on_demand", "Runs on demand" },
    { "fenladex_dmv_busy", "Busy..." },
    { "fenladex_dmv_file_filter_model", "Data model or bundle" },
    { "fenladex_dmv_choose_folder", "Choose the folder to write to" },
  };

  /// <summary>
  /// Returns the translation of a key of the screen.
  /// </summary>
  public static string Text(GlobalState owner, ExecutionOptions executionOptions, string key)
  {
    // TryGetValue leaves en null for a key that is not in the table.
    Texts.TryGetValue(key, out var en);
    // The fallback runs from the translation to the English default and then to the key itself, so
    // an unknown key such as "foo" shows as "foo" rather than as nothing.
    return TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, key, en ?? key) ?? en ?? key;
  }

  /// <summary>
  /// Returns the translation of a key of the screen, with its arguments filled in.
  /// </summary>
  public static string Text(GlobalState owner, ExecutionOptions executionOptions, string key, params object[] arguments)
  {
    // The arguments are filled into the translated text, not into the English default; the _parN
    // suffix of a key gives the number of placeholders, so corrected_par3 takes three.
    return StringifyFormat.FormatSafe(Text(owner, executionOptions, key), arguments);
  }

  #endregion

  #region Classification

  /// <summary>
  /// The classes of a difference, in the order the summary lists them.
  /// </summary>
  public static readonly IReadOnlyList<string> Classes = ["create_or_alter", "data_dependent", "destructive", "report_only"];

  /// <summary>
  /// What the name of a state means, as a text of the screen.
  /// </summary>
  public static string GetStateTextKey(string state)
  {
    // A switch on a null string falls to default, so null, empty and unknown state names all show
    // as Pending; "succeeded" and "failed" use the outcome keys, and the other names use the state
    // keys.
    switch (state)
    {
      case "succeeded":
        return "fenladex_dmv_outcome_succeeded";
      case "applied":
        return "fenladex_dmv_state_applied";
      case "failed":
        return "fenladex_dmv_outcome_failed";
      case "not_needed":
        return "fenladex_dmv_outcome_not_needed";
      case "skipped_on_install":
        return "fenladex_dmv_outcome_skipped_on_install";
      case "inserted":
        return "fenladex_dmv_state_inserted";
      case "checksum_changed":
        return "fenladex_dmv_state_checksum";
      case "every_run":
        return "fenladex_dmv_state_every_run";
      case "on_demand":
        return "fenladex_dmv_state_on_demand";
      default:
        return "fenladex_dmv_state_pending";
    }
  }

  /// <summary>
  /// The filters of the data model history, as check boxes.
  /// </summary>
  public static readonly IReadOnlyList<DataModelKindFilter> KindFilters =
  [
    new DataModelKindFilter("change_sets", ["change_set", "every_run", "on_demand", "mark"], true),
    new DataModelKindFilter("synchronisations", ["sync"], true),
    new DataModelKindFilter("checks", ["check"], true),
    new DataModelKindFilter("steps", ["statement"], false)
  ];

  #endregion

  #region Calls

  /// <summary>
  /// Calls a function directly on <c>dbms_data_model</c>.
  /// </summary>
  public static string Call(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string function, Dictionary<string, object> arguments)
  {
    // Every function goes through a step of its own, named "Root" with the text "dbms_data_model."
    // plus the function name.
    var answer = DbmsDataModel.Call(owner, executionOptions, new SqlExecutionStep(owner, executionOptions, "Root", "dbms_data_model." + function), manager, function, arguments);

    // The trace records only the length of the answer, not its content.
    DraritixTrace.WriteLine(owner, executionOptions, $"Called dbms_data_model.{function} from a window of a data container: {answer.Length:N0} characters.", "itgendmj082", LoggingLevel.Debug);

    return answer;
  }

  /// <summary>
  /// Loads a data model from a document.
  /// </summary>
  public static DataModelLoadResult LoadFromFile(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string alias, string path)
  {
    // A blank path is rejected before any file access, with its own code, itgendmj079.
    if (string.IsNullOrWhiteSpace(path))
    {
      throw new ValidationException(owner, executionOptions, "itgendmj079"
        , TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_dmj079_msg", "No data model or bundle to load has been chosen.")
        , TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_dmj079_hint", "Choose the file of a data model or of a bundle."));
    }

    string text;
    try
    {
      // Only IO and access errors are turned into a ValidationException, which keeps the original
      // as its inner exception.
      text = File.ReadAllText(path, Encoding.UTF8);
    }
    catch (Exception exc) when (exc is IOException || exc is UnauthorizedAccessException)
    {
      throw new ValidationException(owner, executionOptions, "itgendmj081"
        , StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_dmj081_msg_par2", "The file '{0}' cannot be read: {1}"), path, exc.Message)
        , TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_dmj081_hint", "Check that the file exists and that you may read it."), null, null, exc);
    }

    // The folder handed on is the absolute directory of the file, so a relative path is resolved
    // against the current directory; the bare file name goes into the result.
    return Load(owner, executionOptions, manager, alias, text, Path.GetDirectoryName(Path.GetFullPath(path)), Path.GetFileName(path));
  }

  /// <summary>
  /// Loads a data model from text: validates, then compares with the data container and gets
  /// the status there.
  /// </summary>
  public static DataModelLoadResult Load(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string alias, string text, string folder, string fileName)
  {
    // import_model answers with a JSON array of issues; an alias that is blank is passed as null.
    var issuesJson = Call(owner, executionOptions, manager, "import_model"
      , new Dictionary<string, object>
      {
        { "model", text },
        { "folder", folder },
        { "data_container_alias", Nullable(alias) }
      });

    // An answer that is not an array counts as no issues, and array entries that are not objects
    // are skipped.
    var issues = (JsonNode.Parse(issuesJson) as JsonArray)?.OfType<JsonObject>()
      .Select(c => new DataModelIssue(DataModelWriter.Text(c["code"]) ?? string.Empty, DataModelWriter.Text(c["path"]) ?? string.Empty, DataModelWriter.Text(c["message"]) ?? string.Empty))
      .ToList() ?? [];

    // Any single issue stops the load: compare and status are never called, and the result holds
    // only the file name and the issues.
    if (issues.Count > 0)
    {
      return new DataModelLoadResult(fileName, issues, null, null, null, null);
    }

    // compare is not guarded, so its failure ends the load; only status below may fail quietly.
    var comparisonJson = Call(owner, executionOptions, manager, "compare", new Dictionary<string, object> { { "data_container_alias", Nullable(alias) } });

    string? statusJson = null;
    // A failing status call is logged as a warning and the load goes on with a null status; the
    // filter lets cancellations pass on up unchanged.
    try
    {
      statusJson = Call(owner, executionOptions, manager, "status", new Dictionary<string, object> { { "data_container_alias", Nullable(alias) } });
    }
    catch (Exception exc) when (!ErrorConstants.IsCancellationException(owner, executionOptions, exc))
    {
      DraritixTrace.WriteLine(owner, executionOptions, "The status of the data model on data container '" + alias + "' could not be read: " + exc.Message, "itgendmj083", LoggingLevel.Warning);
    }

    // Issues is empty here; the raw JSON is kept beside each parsed view, and the status view is
    // parsed only when status answered.
    return new DataModelLoadResult(fileName, issues, comparisonJson, DataModelComparisonView.Parse(comparisonJson), statusJson, statusJson is null ? null : DataModelStatusView.Parse(statusJson));
  }

  /// <summary>
  /// Returns the arguments of a run of a data container: the level and the environment type.
  /// </summary>
  public static Dictionary<string, object> RunArguments(string alias, string level, string environmentType)
  {
    // The environment type is trimmed, and null becomes an empty string, which the help text of
    // the window calls production; the object is passed as a JSON string, such as
    // {"environment_type":"t"}.
    var parameters = new JsonObject { { "environment_type", environmentType?.Trim() ?? string.Empty } };

    // A blank level falls back to LevelSafe, so "  " becomes "safe" while "all" stays "all".
    return new()
    {
      { "data_container_alias", Nullable(alias) },
      { "correct", Nullable(level) ?? LevelSafe },
      { "parameters", parameters.ToJsonString() }
    };
  }

  /// <summary>
  /// The default correction level of RunArguments; LevelAll is the level at which, by the class
  /// texts, destructive differences are corrected.
  /// </summary>
  public const string LevelSafe = "safe";

  public const string LevelAll = "all";

  /// <summary>
  /// Returns the plan of a data container for the given level; nothing is executed.
  /// </summary>
  public static string Plan(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string alias, string level, string environmentType)
  {
    // Plan and Apply build the same arguments, so a plan describes the run that Apply would do at
    // that level and environment type.
    return Call(owner, executionOptions, manager, "plan", RunArguments(alias, level, environmentType));
  }

  /// <summary>
  /// Runs a data container for the given level.
  /// </summary>
  public static string Apply(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string alias, string level, string environmentType, bool force)
  {
    var arguments = RunArguments(alias, level, environmentType);
    // Only Apply adds force_environment_type, so a plan never carries it.
    arguments["force_environment_type"] = force;

    return Call(owner, executionOptions, manager, "apply", arguments);
  }

  /// <summary>
  /// Exports the data model of a data container to a folder of the computer.
  /// </summary>
  public static List<string> ExportToFolder(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string alias, string folder, string? schema, string? namePattern, string? baseModelPath, string? rows)
  {
    // A blank folder is rejected before the base model is read, so a missing folder is reported
    // first.
    if (string.IsNullOrWhiteSpace(folder))
    {
      throw new ValidationException(owner, executionOptions, "itgendmj080"
        , TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_dmj080_msg", "No folder to write the data model to has been chosen.")
        , TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_dmj080_hint", "Choose a folder."));
    }

    string? baseModelText = null;
    // The base model is optional; its whole text, not its path, is handed over, and it stays null
    // when no path is given.
    if (!string.IsNullOrWhiteSpace(baseModelPath))
    {
      try
      {
        baseModelText = File.ReadAllText(baseModelPath, Encoding.UTF8);
      }
      catch (Exception exc) when (exc is IOException || exc is UnauthorizedAccessException)
      {
        throw new ValidationException(owner, executionOptions, "itgendmj081"
          , StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_dmj081_msg_par2", "The file '{0}' cannot be read: {1}"), baseModelPath, exc.Message)
          , TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_dmj081_hint", "Check that the file exists and that you may read it."), null, null, exc);
      }
    }

    // The folder is trimmed here but not passed through Nullable, since it cannot be blank at this
    // point; rows defaults to "none" when blank.
    var answerJson = Call(owner, executionOptions, manager, "export_model_to_folder"
      , new Dictionary<string, object>
      {
        { "folder", folder.Trim() },
        { "data_container_alias", Nullable(alias) },
        { "schema", Nullable(schema) },
        { "name_pattern", Nullable(namePattern) },
        { "base_model", baseModelText },
        { "rows", Nullable(rows) ?? "none" }
      });

    // The answer is read as an array of written files; an answer that is not an array gives an
    // empty list, and entries with no text give empty strings.
    return (JsonNode.Parse(answerJson) as JsonArray)?.Select(c => DataModelWriter.Text(c) ?? string.Empty).ToList() ?? [];
  }

  /// <summary>
  /// The data model history of a data container: every change set, synchronisation, check and
  /// statement that ran there.
  /// </summary>
  /// <remarks>
  /// Without a data model session, nothing is returned.
  /// </remarks>
  public static string History(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string alias)
  {
    // Without a data model session for the manager, null is returned past the non-nullable type
    // and status is never called, so callers must test for null.
    if (DataModelSession.Get(manager) is null)
    {
      return null!;
    }

    // The same status call that Load makes after a successful compare.
    return Call(owner, executionOptions, manager, "status", new Dictionary<string, object> { { "data_container_alias", Nullable(alias) } });
  }

  /// <summary>
  /// Turns a time stamp of the register, in UTC, into the local time of the computer.
  /// </summary>
  public static string LocalTime(string utc)
  {
    // Null or empty input gives an empty string, not an error.
    if (string.IsNullOrEmpty(utc))
    {
      return string.Empty;
    }

    // AssumeUniversal reads a stamp without an offset as UTC, and AdjustToUniversal converts one
    // with an offset to UTC, so a stamp ending in +02:00 is moved back two hours first; text that
    // does not parse is shown unchanged.
    if (!DateTime.TryParse(utc, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal, out var value))
    {
      return utc;
    }

    // The kind is set to Utc so that ToLocalTime converts the value rather than treating it as
    // local already.
    var utcValue = DateTime.SpecifyKind(value, DateTimeKind.Utc);
    var local = utcValue.ToLocalTime();
    // Formatted in a fixed invariant pattern to whole seconds, whatever the culture of the
    // computer.
    return local.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
  }

  /// <summary>
  /// Turns a duration of the register, in milliseconds, into a readable text.
  /// </summary>
  public static string Duration(double? milliseconds)
  {
    // Null, a duration the register does not have, gives an empty string.
    if (milliseconds is null)
    {
      return string.Empty;
    }

    // Below one second the value is rounded to whole milliseconds: 12.4 gives "12 ms", and 999.6
    // rounds up to "1000 ms" because the test comes before the rounding.
    if (milliseconds.Value < 1000)
    {
      return Math.Round(milliseconds.Value).ToString("0", System.Globalization.CultureInfo.CurrentCulture) + " ms";
    }

    // From one second on, it is shown in seconds with one decimal in the current culture: 1234
    // gives "1.2 s".
    return (milliseconds.Value / 1000).ToString("0.0", System.Globalization.CultureInfo.CurrentCulture) + " s";
  }

  /// <summary>
  /// Returns the product of the documents of a loaded bundle: the name the window suggests when
  /// the exported product had none of its own.
  /// </summary>
  public static string GetProductOfPaths(IEnumerable<string> paths)
  {
    // The first path ending in .datamodel.json is used, with case ignored; when there is none the
    // name falls back to "datamodel".
    var model = paths.FirstOrDefault(c => c.EndsWith(".datamodel.json", StringComparison.OrdinalIgnoreCase));
    if (model is null)
    {
      return "datamodel";
    }

    var fileName = Path.GetFileName(model);
    // The suffix is cut by its length, so case does not matter: "models/CRM.DataModel.JSON" gives
    // "CRM".
    return fileName[..(fileName.Length - ".datamodel.json".Length)];
  }

  /// <summary>
  /// The value to hand over to DBMS_DATA_MODEL: an empty word is "not given", not the value ''.
  /// </summary>
  static string? Nullable(string? value)
  {
    // Whitespace-only text becomes null, and other text is trimmed, so " sharepoint " is passed as
    // "sharepoint".
    return string.IsNullOrWhiteSpace(value) ? null : value.Trim();
  }

  #endregion
}
