/*
 * Exposes the SQL package for JSON data models: a caller imports a model once, then compares,
 * plans, applies or records change sets against a data container, or exports a container back into
 * a model, a folder or a bundle. RegisterPackage declares every function with its parameters and
 * binds it to a public method with the engine's function signature. Each such method resolves the
 * provider manager, checks how many arguments it got and passes them to a private overload. The
 * private overloads are also reached through Call. State shared between calls lives in
 * DataModelSession, keyed by the manager: the imported model with its files, alias and platform,
 * and the journal of the last changing run. Compare, status, plan, apply, run_change_set and
 * mark_applied need import_model to have kept a model first. A run goes RunWithJournal, then
 * RunModel, then GetProductNames, then RunProduct, then PrepareRun, then DataModelRun; exports go
 * through Export to the exporter for the platform.
 */
using System.Collections;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.DataModel;

namespace Draritix.Sql.V1;

/// <summary>
/// The package dbms_data_model: reads, checks, formats and inlines data models in JSON format, exports the
/// state of a data container as a data model, compares a model with a data container or another model, and
/// plans, applies and records the change sets of a model on a data container. (generated)
/// </summary>
/// <remarks>(generated)</remarks>
public static class DbmsDataModel
{
  /// <summary>
  /// Serves as the registered package name, fills the package name into the error of Call, and is
  /// the purpose label of the query and run functions that PrepareRun and the public ExportFiles
  /// build.
  /// </summary>
  internal const string PackageName = @"dbms_data_model";

  /// <summary>
  /// The parameter names are shared by the registration and by the argument reads, so a rename here
  /// changes both sides together. Some names are also reused as JSON member names: "schema" is a
  /// key in the parameters object and in the target description, "platform" and "product" are keys
  /// of descriptions, and "code" is the key read from change set elements.
  /// </summary>
  private const string ParameterNameModel = @"model";
  private const string ParameterNameFolder = @"folder";
  private const string ParameterNameDataContainerAlias = @"data_container_alias";
  private const string ParameterNameBundle = @"bundle";
  private const string ParameterNameSchema = @"schema";
  private const string ParameterNameNamePattern = @"name_pattern";
  private const string ParameterNameBaseModel = @"base_model";
  private const string ParameterNameStatistics = @"statistics";
  private const string ParameterNameOtherModel = @"other_model";
  private const string ParameterNamePlatform = @"platform";
  private const string ParameterNameCheckSemantics = @"check_semantics";
  private const string ParameterNameCodeFrom = @"code_from";
  private const string ParameterNameCodeTo = @"code_to";
  private const string ParameterNameCorrect = @"correct";
  private const string ParameterNameSync = @"sync";
  private const string ParameterNameForceEnvironmentType = @"force_environment_type";
  private const string ParameterNameProduct = @"product";
  private const string ParameterNameParameters = @"parameters";
  private const string ParameterNameCode = @"code";
  private const string ParameterNameRows = @"rows";
  /// <summary>
  /// These documentation texts are shared by the registrations of status, plan, apply,
  /// run_change_set and mark_applied, which declare the same optional parameters.
  /// </summary>
  private const string DocumentationDataContainerAlias = @"The alias of the data container. Left out for the data container of import_model, or when the database has one data container.";
  private const string DocumentationProduct = @"The product of the model to act on. Left out for the only product of the model.";
  private const string DocumentationParameters = @"The values of the parameters of the model as a JSON object, such as '{ ""schema"": ""tcustomerservice"", ""environment_type"": ""t"" }'. The member schema names the schema to act on, also when the product has no parameter schema. Left out for the defaults of the model.";
  private const string DocumentationCodeFrom = @"The first code of the range of change sets, included. Left out for the first pending one.";
  private const string DocumentationCodeTo = @"The code the range of change sets ends before, not included. Left out for no end.";

  /// <summary>
  /// Calls the function function of this package with the arguments arguments. (generated)
  /// </summary>
  /// <param name="owner">Owner of the context.</param>
  /// <param name="executionOptions">Options to be applied during query execution.</param>
  /// <param name="sqlExecutionStep">Step in the execution plan of the SQL query being executed.</param>
  /// <param name="manager">Manager for data containers.</param>
  /// <param name="function">Function to call.</param>
  /// <param name="arguments">Arguments to the function.</param>
  /// <returns>Function result.</returns>
  /// <exception cref="ValidationException">Function unknown in this package.</exception>
  /// <remarks>(generated)</remarks>
  public static string Call(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IProviderManager manager,
    string function,
    Dictionary<string, object> arguments)
  {
    // Call takes the manager as given and goes straight to the private overloads, so the manager
    // is not resolved from a query state. The switch accepts seven names. Any other name throws a
    // validation error, and the message lists those seven.
    var result = function switch {
      "import_model" => ImportModel(owner, executionOptions, sqlExecutionStep, manager, arguments),
      "compare" => CompareModel(owner, executionOptions, sqlExecutionStep, manager, arguments),
      "status" => Status(owner, executionOptions, sqlExecutionStep, manager, arguments),
      "plan" => Plan(owner, executionOptions, sqlExecutionStep, manager, arguments),
      "apply" => Apply(owner, executionOptions, sqlExecutionStep, manager, arguments),
      "export_model_bundle" => ExportModelBundle(
        owner,
        executionOptions,
        sqlExecutionStep,
        manager,
        arguments),
      "export_model_to_folder" => ExportModelToFolder(
        owner,
        executionOptions,
        sqlExecutionStep,
        manager,
        arguments),
      _ => throw new ValidationException(
        owner,
        executionOptions,
        @"itgendmj078",
        (@"A client cannot call the function '{0}' of '{1}'; it can call "
        + @"import_model, compare, status, plan, apply, export_model_bundle and export_model_to_folder.").FormatSafe(
          function,
          PackageName))
    };

    // The overloads return object. A result that is not a string, null included, gives the empty
    // string, so Call never returns null.
    return result as string ?? string.Empty;
  }

  /// <summary>
  /// Registers this package in packages. (generated)
  /// </summary>
  /// <param name="owner">Owner of the context.</param>
  /// <param name="executionOptions">Options to be applied during query execution.</param>
  /// <param name="packages">Packages to add to.</param>
  /// <remarks>(generated)</remarks>
  public static void RegisterPackage(GlobalState owner, ExecutionOptions executionOptions, PredefinedPackages packages)
  {
    // The package returned by Add collects every function through package.Functions, and each
    // function gets its own parameter list.
    var package = packages.Add(
      owner,
      executionOptions,
      PackageName,
      @"Data models in JSON format",
      @"The dbms_data_model package reads the data model of a product in the Draritix data model "
      + @"JSON format, checks it, writes it in its canonical layout and installs or upgrades it on a "
      + @"database: tables, columns, keys, indexes, views, code, reference rows and change sets, on "
      + @"PostgreSQL, SQL Server, Oracle and MySQL. Every function returns JSON in the canonical "
      + @"layout, with a comma at the start of each line and one member per line, so a person and a "
      + @"tool read the same.");

    // Each list is created with a capacity equal to the number of parameters added to it. The
    // boolean after the UniversalSQL type marks a parameter as required. For every function in
    // this method, the number of true flags equals the minimum argument count that its method
    // checks.
    var parameters0 = new TableFunctionParameterList(3);
    parameters0.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameModel,
        @"string",
        @"clob",
        true,
        null,
        @"The data model, or a bundle of the model with the files it references."));
    // The folder is optional. When it is given, ImportModel refuses it unless the session may
    // reach the file system, and the files read from it take the place of the files of a bundle.
    parameters0.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameFolder,
        @"string",
        @"varchar2",
        false,
        null,
        @"The folder the files referenced by the model are read from, such as the views, the code and "
        + @"the change sets. Needs access to the file system. Left out for a bundle or a model without "
        + @"files."));
    // Once an alias resolves, the platform of its container is passed to the model check. The
    // alias and platform are also kept with the model as the defaults of later calls.
    parameters0.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameDataContainerAlias,
        @"string",
        @"varchar2",
        false,
        null,
        @"The alias of the data container the model is meant for, so its platform is checked too. Left "
        + @"out when the database has one data container."));
    package.Functions.AddFunction(
      owner,
      executionOptions,
      @"import_model",
      @"Check a data model and keep it in the session.",
      @"Reads a data model, or a bundle of a model with its files, checks it without touching the database "
      + @"and keeps it in the session for the other functions of the package. The checks are those a run "
      + @"would otherwise fail on halfway: every position present and unique, names unique, every "
      + @"referenced table and column present, foreign keys on a primary or unique key with matching "
      + @"types, change set codes, phases and actions, texts per platform, referenced files present and "
      + @"UTF-8, stated checksums, and placeholders that are parameters of the product. Returns a JSON "
      + @"array of the errors, each with code, path and message; an empty array when the model is kept. "
      + @"A model with errors is not kept, and an earlier model of the session stays.",
      ImportModel,
      parameters0,
      @"clob");

    // format_model takes exactly one argument, and FormatModel checks for one to one.
    var parameters1 = new TableFunctionParameterList(1);
    parameters1.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameModel,
        @"string",
        @"clob",
        true,
        null,
        @"The data model, or a bundle."));
    package.Functions.AddFunction(
      owner,
      executionOptions,
      @"format_model",
      @"Write a data model in its canonical layout.",
      @"Returns the data model in the canonical layout: members in the order of the format, every array "
      + @"sorted by the natural key of its elements, such as the name of a table or the code of a change "
      + @"set, one member per line with a comma at its start, two spaces of indentation and CRLF line "
      + @"endings. Nothing else changes, also not a member the format does not know. Two models that "
      + @"differ only in layout or order give the same text, so a difference between two formatted "
      + @"models is a difference in content. A bundle is formatted too, with its files sorted by path.",
      FormatModel,
      parameters1,
      @"clob");

    // inline_model takes exactly one argument, the bundle, and InlineModel rejects any other
    // count.
    var parameters2 = new TableFunctionParameterList(1);
    parameters2.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameBundle,
        @"string",
        @"clob",
        true,
        null,
        @"A bundle of a data model with the files it references."));
    package.Functions.AddFunction(
      owner,
      executionOptions,
      @"inline_model",
      @"The data model of a bundle with every file put in.",
      @"Returns the data model of a bundle with every referenced file put in: the text of a view, code "
      + @"object or change set step from a file becomes its text, and seed rows from a JSON or CSV file "
      + @"become its values. The result is one data model without files, in the canonical layout.",
      InlineModel,
      parameters2,
      @"clob");

    // export_model has five optional parameters, and ExportModel accepts zero to five arguments.
    var parameters3 = new TableFunctionParameterList(5);
    parameters3.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameDataContainerAlias,
        @"string",
        @"varchar2",
        false,
        null,
        @"The alias of the data container to export. Left out when the database has one data container."));
    // When the schema is left out, Export asks the container for its current schema. If that
    // answer is empty, it falls back to dbo, the empty string or public, depending on the
    // platform.
    parameters3.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameSchema,
        @"string",
        @"varchar2",
        false,
        null,
        @"The schema to export. Left out for the current schema of the connection."));
    // The pattern is passed unchanged to the platform exporter. CompareModel builds such a pattern
    // from the table prefix of the product.
    parameters3.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameNamePattern,
        @"string",
        @"varchar2",
        false,
        null,
        @"Only the objects whose name is like this pattern, such as 'cs\_%'. Left out for every object "
        + @"of the schema."));
    // The base model is parsed only when the text is non-empty. On a container without a data
    // model platform, only the name of its single product is used.
    parameters3.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameBaseModel,
        @"string",
        @"clob",
        false,
        null,
        @"A data model whose names, semantic members, column groups, conventions, texts for other "
        + @"platforms, reference rows, estimates and change sets are kept for the objects that still exist, "
        + @"since a database can not hold them."));
    // The flag is read as a nullable boolean, and both absence and null give false.
    parameters3.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameStatistics,
        @"boolean",
        @"boolean",
        false,
        null,
        @"Whether to write the counted rows and size of every table. Off by default, so two exports of "
        + @"the same database are equal."));
    package.Functions.AddFunction(
      owner,
      executionOptions,
      @"export_model",
      @"The current state of a schema as a data model.",
      @"Reads the tables, columns, keys, indexes, checks, sequences, views, functions, procedures and "
      + @"triggers of a schema from the catalogue of the database and returns them as a data model in the "
      + @"canonical layout, with the texts of views and code inline. Types are written as the data "
      + @"types of UniversalSQL, such as varchar2 with its length for character varying, and defaults as a "
      + @"literal, a portable function, a sequence or an expression. Checks and index predicates that "
      + @"every platform understands are written once for all platforms. An index with an expression, a "
      + @"method or an operator class becomes a change set that runs at every run. What the format can "
      + @"not hold, such as a materialized view or an overloaded function, is left out and written to the "
      + @"trace. Available for PostgreSQL.",
      ExportModel,
      parameters3,
      @"clob");

    // compare has four optional parameters, and CompareModel accepts zero to four arguments.
    var parameters4 = new TableFunctionParameterList(4);
    parameters4.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameDataContainerAlias,
        @"string",
        @"varchar2",
        false,
        null,
        @"The alias of the data container to compare with. Left out for the data container of "
        + @"import_model, or when the database has one data container."));
    // When other_model is given, the container alias is not used. The other model is compared
    // instead, and a bundle is inlined first.
    parameters4.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameOtherModel,
        @"string",
        @"clob",
        false,
        null,
        @"A second data model, or a bundle, to compare with instead of a data container."));
    // This platform counts only for a model-to-model comparison. Against a container, CompareModel
    // replaces it with the platform of the container.
    parameters4.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNamePlatform,
        @"string",
        @"varchar2",
        false,
        null,
        @"The platform both sides are compared on when the other side is a model: postgresql, sqlserver, "
        + @"oracle or mysql. Left out for the platform of import_model, or else the first platform of the "
        + @"product."));
    // The method reads check_semantics into a variable named statistics and passes it to
    // DataModelCompare.Compare as its last argument.
    parameters4.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameCheckSemantics,
        @"boolean",
        @"boolean",
        false,
        null,
        @"Whether to count, against a data container, the rows whose value is not one of the allowed "
        + @"values of its column, and the rows whose logical reference points to no row; each is reported "
        + @"as report_only. Off by default, as it reads every such column."));
    package.Functions.AddFunction(
      owner,
      executionOptions,
      @"compare",
      @"The differences between the imported data model and a database.",
      @"Compares the data model of import_model with a data container, read from its catalogue as "
      + @"export_model reads it, or with a second model. Both sides are taken on one platform with every "
      + @"parameter, column group and convention filled in, so they are compared in the same terms: "
      + @"types as the data types of UniversalSQL, texts with layout, letter case and casts left out. "
      + @"Every difference has a class that says what a run does with it: create_or_alter is corrected by "
      + @"every run, data_dependent when the rows allow it, destructive at the level all only, and "
      + @"report_only never. An object that a change set creates is only checked for its existence. "
      + @"Returns JSON with the number of differences per class and the differences sorted by object, "
      + @"each with what the source and the target hold.",
      CompareModel,
      parameters4,
      @"clob");

    // status declares alias, product and parameters, matching the zero to three arguments that
    // Status checks.
    var parameters5 = new TableFunctionParameterList(3);
    parameters5.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameDataContainerAlias,
        @"string",
        @"varchar2",
        false,
        null,
        DocumentationDataContainerAlias));
    // The product is read in GetProductNames. When it is given, only that product is run, even if
    // the model has several.
    parameters5.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameProduct,
        @"string",
        @"varchar2",
        false,
        null,
        DocumentationProduct));
    // PrepareRun parses these parameters as a JSON object. A non-object value raises a validation
    // error.
    parameters5.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameParameters,
        @"string",
        @"clob",
        false,
        null,
        DocumentationParameters));
    package.Functions.AddFunction(
      owner,
      executionOptions,
      @"status",
      @"The state of the change sets and the register of a database.",
      @"Returns, for the imported data model on a data container, the state of every change set: "
      + @"applied, pending, inserted before an applied one, failed, skipped on installation, not "
      + @"needed, or applied with another checksum; for change sets of phase every_run and on_demand "
      + @"when they last ran. Also the last synchronisation, the environment type the register holds, "
      + @"and every row of the register, newest first. Reads only; takes no lock.",
      Status,
      parameters5,
      @"clob");

    // plan has seven optional parameters: no force_environment_type, which RunProduct then reads
    // as absent and takes as false.
    var parameters6 = new TableFunctionParameterList(7);
    parameters6.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameCodeFrom,
        @"string",
        @"varchar2",
        false,
        null,
        DocumentationCodeFrom));
    parameters6.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameCodeTo,
        @"string",
        @"varchar2",
        false,
        null,
        DocumentationCodeTo));
    // RunProduct defaults a missing level to 'safe' and rejects anything other than 'safe' or
    // 'all'.
    parameters6.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameCorrect,
        @"string",
        @"varchar2",
        false,
        null,
        @"The level of correction: 'safe', the default, corrects what keeps every row, and what the rows "
        + @"allow; 'all' also drops what the model does not have."));
    // RunProduct reads sync with a default of true, so only an explicit false switches the
    // synchronisation off.
    parameters6.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameSync,
        @"boolean",
        @"boolean",
        false,
        null,
        @"Whether to synchronise the database with the model after the change sets before it. On by "
        + @"default."));
    parameters6.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameDataContainerAlias,
        @"string",
        @"varchar2",
        false,
        null,
        DocumentationDataContainerAlias));
    parameters6.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameProduct,
        @"string",
        @"varchar2",
        false,
        null,
        DocumentationProduct));
    parameters6.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameParameters,
        @"string",
        @"clob",
        false,
        null,
        DocumentationParameters));
    package.Functions.AddFunction(
      owner,
      executionOptions,
      @"plan",
      @"The statements an apply would run, without running them.",
      @"Returns the steps of an apply of the imported data model in their order, with nothing executed: "
      + @"the change sets before the synchronisation, the statements of the synchronisation in the "
      + @"order of the data model, the change sets after it, the check of the views and code, and the "
      + @"change sets of every run. Each step names its source, its class and whether it is native SQL. "
      + @"Also what the run does not correct at the level, with the first 100 rows that stop a "
      + @"correction and their total, the driver and native calls with the native share, and the other "
      + @"sessions of the database. The comparison is made with the database as it is; change sets "
      + @"before the synchronisation that rename or drop are taken into account by apply only.",
      Plan,
      parameters6,
      @"clob");

    // apply has eight optional parameters. It adds force_environment_type to the seven of plan.
    var parameters7 = new TableFunctionParameterList(8);
    parameters7.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameCodeFrom,
        @"string",
        @"varchar2",
        false,
        null,
        DocumentationCodeFrom));
    parameters7.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameCodeTo,
        @"string",
        @"varchar2",
        false,
        null,
        DocumentationCodeTo));
    parameters7.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameCorrect,
        @"string",
        @"varchar2",
        false,
        null,
        @"The level of correction: 'safe', the default, corrects what keeps every row, and what the rows "
        + @"allow; 'all' also drops what the model does not have."));
    parameters7.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameSync,
        @"boolean",
        @"boolean",
        false,
        null,
        @"Whether to synchronise the database with the model after the change sets before it. On by "
        + @"default."));
    parameters7.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameDataContainerAlias,
        @"string",
        @"varchar2",
        false,
        null,
        DocumentationDataContainerAlias));
    // The flag is read as a nullable boolean, and absence or null gives false.
    parameters7.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameForceEnvironmentType,
        @"boolean",
        @"boolean",
        false,
        null,
        @"Whether to run when the environment type of the parameters differs from the one the register "
        + @"of the database holds, such as a test model on a production database. Off by default."));
    parameters7.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameProduct,
        @"string",
        @"varchar2",
        false,
        null,
        DocumentationProduct));
    parameters7.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameParameters,
        @"string",
        @"clob",
        false,
        null,
        DocumentationParameters));
    package.Functions.AddFunction(
      owner,
      executionOptions,
      @"apply",
      @"Install or upgrade a database to the imported data model.",
      @"Installs the imported data model into an empty schema, or upgrades a schema to it, and returns "
      + @"a summary as JSON. A run takes a lock on the product and schema, so a second run waits and "
      + @"after 60 seconds fails naming the session that holds it. It creates the register "
      + @"<prefix>data_model_changes first, runs the change sets before the synchronisation, "
      + @"synchronises in the order of the data model, runs the change sets after it, checks every view "
      + @"and code object, and runs the change sets of every run. Every statement runs and commits by "
      + @"itself, with a lock time-out of 5 seconds and three retries; each step is recorded in the "
      + @"register. An installation skips the change sets unless they run on installation. A failed "
      + @"step stops the run with an error naming the step; the next run resumes at the first "
      + @"statement not done.",
      Apply,
      parameters7,
      @"clob");

    // run_change_set requires only the code. Its method checks one to four arguments, and the code
    // also picks out the product in GetProductNames.
    var parameters8 = new TableFunctionParameterList(4);
    parameters8.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameCode,
        @"string",
        @"varchar2",
        true,
        null,
        @"The code of the change set, of phase on_demand or every_run."));
    parameters8.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameDataContainerAlias,
        @"string",
        @"varchar2",
        false,
        null,
        DocumentationDataContainerAlias));
    parameters8.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameProduct,
        @"string",
        @"varchar2",
        false,
        null,
        DocumentationProduct));
    parameters8.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameParameters,
        @"string",
        @"clob",
        false,
        null,
        DocumentationParameters));
    package.Functions.AddFunction(
      owner,
      executionOptions,
      @"run_change_set",
      @"Run one change set of phase on_demand or every_run now.",
      @"Runs one change set of the imported data model of phase on_demand or every_run, under the "
      + @"lock of the product and schema, and records it in the register. Returns the summary as JSON; "
      + @"a failed step raises an error naming the step.",
      RunChangeSet,
      parameters8,
      @"clob");

    // mark_applied requires both ends of the range. Its method checks a minimum of two arguments,
    // although RunProduct reads them with the same optional read as for apply.
    var parameters9 = new TableFunctionParameterList(5);
    parameters9.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameCodeFrom,
        @"string",
        @"varchar2",
        true,
        null,
        @"The first code of the range of change sets to record, included."));
    parameters9.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameCodeTo,
        @"string",
        @"varchar2",
        true,
        null,
        @"The code the range ends before, not included."));
    parameters9.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameDataContainerAlias,
        @"string",
        @"varchar2",
        false,
        null,
        DocumentationDataContainerAlias));
    parameters9.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameProduct,
        @"string",
        @"varchar2",
        false,
        null,
        DocumentationProduct));
    parameters9.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameParameters,
        @"string",
        @"clob",
        false,
        null,
        DocumentationParameters));
    package.Functions.AddFunction(
      owner,
      executionOptions,
      @"mark_applied",
      @"Record change sets as applied without running them.",
      @"Records the pending change sets of phase before_sync and after_sync in the range as applied, "
      + @"without running them, for a database whose objects already exist, such as one made before it "
      + @"had a data model. Takes the lock and creates the register when absent. Returns the summary "
      + @"as JSON.",
      MarkApplied,
      parameters9,
      @"clob");

    package.Functions.AddFunction(
      owner,
      executionOptions,
      @"journal",
      @"The journal of the last run that changed a database.",
      @"Returns the journal of the last apply, run_change_set or mark_applied of this session as "
      + @"NDJSON, also when it failed: a line that opens the run, a line per statement with its moment, "
      + @"duration, outcome and error, and a line that closes the run with its outcome. Null when no "
      + @"such run took place in this session.",
      Journal,
      new TableFunctionParameterList(0),
      @"clob");

    // export_model_to_folder requires only the folder. Its method checks one to six arguments and
    // refuses to run without file system access.
    var parameters10 = new TableFunctionParameterList(6);
    parameters10.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameFolder,
        @"string",
        @"varchar2",
        true,
        null,
        @"The folder to write the model and its files to. Needs access to the file system."));
    parameters10.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameDataContainerAlias,
        @"string",
        @"varchar2",
        false,
        null,
        @"The alias of the data container to export. Left out when the database has one data container."));
    parameters10.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameSchema,
        @"string",
        @"varchar2",
        false,
        null,
        @"The schema to export. Left out for the current schema of the connection."));
    parameters10.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameNamePattern,
        @"string",
        @"varchar2",
        false,
        null,
        @"Only the objects whose name is like this pattern. Left out for every object of the schema."));
    parameters10.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameBaseModel,
        @"string",
        @"clob",
        false,
        null,
        @"A data model whose members a database can not hold are kept for the objects that still exist."));
    // The method checks rows against 'none', 'seed' and 'all' before it exports anything. Any
    // other value is rejected with the message code of the calling function.
    parameters10.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameRows,
        @"string",
        @"varchar2",
        false,
        null,
        @"Which rows to write with the model: 'none', the default; 'seed', the rows of every table that "
        + @"has rows in base_model; 'all', the rows of every table as a backup, written as "
        + @"rows/<table>/<table>.json with an OpenAPI description <product>.openapi.json beside the model. "
        + @"The rows and the values of the sequences are read in one statement, so they hold for one "
        + @"moment. PostgreSQL only for now."));
    package.Functions.AddFunction(
      owner,
      executionOptions,
      @"export_model_to_folder",
      @"Write the current state of a schema as a data model to a folder.",
      @"Exports the schema as export_model does and writes it to a folder as "
      + @"<product>.datamodel.json, with the text of every view in the folder views and of every "
      + @"function, procedure and trigger in the folder code, each referenced from the model by its "
      + @"path. Existing files of the same name are replaced. Returns the paths written as a JSON array.",
      ExportModelToFolder,
      parameters10,
      @"clob");

    // export_model_bundle declares the parameters of the folder export without the folder, and its
    // method checks zero to five arguments.
    var parameters11 = new TableFunctionParameterList(5);
    parameters11.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameDataContainerAlias,
        @"string",
        @"varchar2",
        false,
        null,
        @"The alias of the data container to export. Left out when the database has one data container."));
    parameters11.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameSchema,
        @"string",
        @"varchar2",
        false,
        null,
        @"The schema to export. Left out for the current schema of the connection."));
    parameters11.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameNamePattern,
        @"string",
        @"varchar2",
        false,
        null,
        @"Only the objects whose name is like this pattern. Left out for every object of the schema."));
    parameters11.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameBaseModel,
        @"string",
        @"clob",
        false,
        null,
        @"A data model whose members a database can not hold are kept for the objects that still exist."));
    // As in the folder export, any other value of rows is rejected before the export starts.
    parameters11.Add(
      new TableFunctionParameter(
        owner,
        executionOptions,
        ParameterNameRows,
        @"string",
        @"varchar2",
        false,
        null,
        @"Which rows to put in the bundle: 'none', the default; 'seed', the rows of every table that has "
        + @"rows in base_model; 'all', the rows of every table as a backup, with their OpenAPI "
        + @"description. PostgreSQL only for now."));
    package.Functions.AddFunction(
      owner,
      executionOptions,
      @"export_model_bundle",
      @"The current state of a schema as one bundle.",
      @"Exports the schema as export_model_to_folder does, but returns the model and its files as one "
      + @"bundle in JSON, for a client without a file system such as Draritix Cloud. import_model "
      + @"reads the bundle back.",
      ExportModelBundle,
      parameters11,
      @"clob");
  }

  /// <summary>
  /// Reads the data model in model, checks it and keeps it in the session, so the other functions of the
  /// package can act on it. Returns a JSON array of the errors in the model; an empty array when the
  /// model is kept. (generated)
  /// </summary>
  /// <param name="owner">Owner of the context.</param>
  /// <param name="executionOptions">Options to be applied during query execution.</param>
  /// <param name="sqlExecutionStep">Step in the execution plan of the SQL query being executed.</param>
  /// <param name="sparseArrayPool">Allocated array pool.</param>
  /// <param name="queryStatePerExecution">Query state per execution.</param>
  /// <param name="arguments">Arguments to the function; optional are 'folder' and 'data_container_alias'.</param>
  /// <param name="callingProvider">Provider from where the function is called.</param>
  /// <param name="tag">Optional tag object passed per function.</param>
  /// <returns>Function result.</returns>
  /// <remarks>(generated)</remarks>
  public static object ImportModel(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    SparseArrayPool sparseArrayPool,
    IQueryStatePerExecution queryStatePerExecution,
    Dictionary<string, object> arguments,
    IDataProvider callingProvider,
    object tag)
  {
    // Resolves the provider manager from the query state and hands over to the private overload,
    // which Call also reaches directly.
    return ImportModel(
      owner,
      executionOptions,
      sqlExecutionStep,
      DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution),
      arguments);
  }

  /// <summary>
  /// Receives the arguments from the registered function or from Call. It returns the errors of the
  /// check as a canonical JSON array.
  /// </summary>
  private static object ImportModel(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IProviderManager manager,
    Dictionary<string, object> arguments)
  {
    // Only model is required. folder and data_container_alias make up the other two of at most
    // three arguments.
    ExpressionUtility.CheckParametersMinMaxForFunction(
      owner,
      executionOptions,
      manager,
      @"itgendmj040",
      arguments,
      1,
      3,
      @"ImportModel");

    // The model is required and read as a string. It may hold a plain model or a bundle.
    var text = ExpressionUtility.StringGetNonOptionalArgument(owner, executionOptions, arguments, ParameterNameModel);
    var folder = ExpressionUtility.GetOptionalArgument<string>(owner, executionOptions, arguments, ParameterNameFolder, false);
    var @alias =
      ExpressionUtility.GetOptionalArgument<string>(owner, executionOptions, arguments, ParameterNameDataContainerAlias, false);

    // The platform stays null when no alias is given, so the model check then runs without a
    // platform of a container.
    string platform = null;

    if (!string.IsNullOrEmpty(@alias))
    {
      // The alias is matched against container aliases first and then against container IDs. If
      // neither matches, the error lists the containers that exist.
      var provider = FindProvider(owner, executionOptions, sqlExecutionStep, manager, @alias);

      if (provider == null)
      {
        throw NoDataContainer(
          owner,
          executionOptions,
          sqlExecutionStep,
          manager,
          @alias);
      }

      // The platform comes from the provider and can still be null for a container without a data
      // model platform.
      platform = DataModelSession.GetPlatform(provider);
    }

    // Import keeps the model in the session only when the check finds nothing. With errors, the
    // model kept earlier stays in place.
    var issues = Import(
      owner,
      executionOptions,
      manager,
      text,
      folder,
      @alias,
      platform);

    // Each issue is serialised through its own ToJson. An empty array tells the caller that the
    // model was kept.
    var result = new JsonArray();

    foreach (var issue in issues)
    {
      result.Add(issue.ToJson());
    }

    // The array is written in the canonical layout of the package, like every other JSON result
    // here.
    return DataModelWriter.Write(result);
  }

  /// <summary>
  /// Reads a data model, or a bundle, checks it and keeps it in the session when it has no errors.
  /// Returns the errors. (generated)
  /// </summary>
  public static List<DataModelIssue> Import(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IProviderManager manager,
    string text,
    string folder,
    string @alias,
    string platform)
  {
    // Parsing comes before the bundle test, so malformed JSON fails here for both a plain model
    // and a bundle.
    var document = DataModelReader.Parse(owner, executionOptions, text, ParameterNameModel);

    JsonObject model;
    IDataModelFiles files = null;

    // A bundle carries the model and the files it references. A plain model starts with no files.
    if (DataModelBundle.IsBundle(document))
    {
      var bundle = DataModelBundle.Read(owner, executionOptions, document);

      model = bundle.Model;
      files = bundle.Files;
    }
    else
    {
      model = document;
    }

    // A folder replaces any files of a bundle. For example, a bundle plus a folder is checked with
    // the files read from the folder.
    if (!string.IsNullOrEmpty(folder))
    {
      // Reading from a folder needs permission for operating system access. Without it the call
      // fails and suggests a bundle instead.
      if (!LicenseUtility.AllowAccessToOsCommands(owner, executionOptions))
      {
        throw new ValidationException(
          owner,
          executionOptions,
          @"itgendmj034",
          @"The session may not read files, so the model cannot be read from the folder '{0}'.".FormatSafe(folder),
          @"Give a bundle instead.");
      }

      files = new FolderDataModelFiles(owner, executionOptions, folder);
    }

    // files may be null here. That happens for a plain model given without a folder.
    var issues = DataModelReader.Check(model, files, platform);

    // Only an error-free model replaces the session model. The alias and platform are stored with
    // it and serve as defaults for compare and the runs.
    if (issues.Count == 0)
    {
      DataModelSession.Set(manager, new ImportedDataModel(model, files, @alias, platform));
    }

    // The caller gets the same issue list whether or not the model was kept.
    return issues;
  }

  /// <summary>
  /// Reads the data model in model and writes it in its canonical layout. (generated)
  /// </summary>
  /// <param name="owner">Owner of the context.</param>
  /// <param name="executionOptions">Options to be applied during query execution.</param>
  /// <param name="sqlExecutionStep">Step in the execution plan of the SQL query being executed.</param>
  /// <param name="sparseArrayPool">Allocated array pool.</param>
  /// <param name="queryStatePerExecution">Query state per execution.</param>
  /// <param name="arguments">Arguments to the function.</param>
  /// <param name="callingProvider">Provider from where the function is called.</param>
  /// <param name="tag">Optional tag object passed per function.</param>
  /// <returns>Function result.</returns>
  /// <remarks>(generated)</remarks>
  public static object FormatModel(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    SparseArrayPool sparseArrayPool,
    IQueryStatePerExecution queryStatePerExecution,
    Dictionary<string, object> arguments,
    IDataProvider callingProvider,
    object tag)
  {
    // The manager is resolved first because the argument count check needs it.
    var manager = DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

    // Exactly one argument, the model or bundle.
    ExpressionUtility.CheckParametersMinMaxForFunction(
      owner,
      executionOptions,
      manager,
      @"itgendmj041",
      arguments,
      1,
      1,
      @"FormatModel");

    var text = ExpressionUtility.StringGetNonOptionalArgument(owner, executionOptions, arguments, ParameterNameModel);

    var document = DataModelReader.Parse(owner, executionOptions, text, ParameterNameModel);

    // A bundle is formatted with its files. A plain model is formatted alone. Neither path inlines
    // files or checks the model.
    return DataModelBundle.IsBundle(document)
      ? DataModelWriter.FormatBundle(document)
      : DataModelWriter.FormatModel(document);
  }

  /// <summary>
  /// Exports what a data container holds and returns it as a data model. (generated)
  /// </summary>
  /// <param name="owner">Owner of the context.</param>
  /// <param name="executionOptions">Options to be applied during query execution.</param>
  /// <param name="sqlExecutionStep">Step in the execution plan of the SQL query being executed.</param>
  /// <param name="sparseArrayPool">Allocated array pool.</param>
  /// <param name="queryStatePerExecution">Query state per execution.</param>
  /// <param name="arguments">Arguments to the function.</param>
  /// <param name="callingProvider">Provider from where the function is called.</param>
  /// <param name="tag">Optional tag object passed per function.</param>
  /// <returns>Function result.</returns>
  /// <remarks>(generated)</remarks>
  public static object ExportModel(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    SparseArrayPool sparseArrayPool,
    IQueryStatePerExecution queryStatePerExecution,
    Dictionary<string, object> arguments,
    IDataProvider callingProvider,
    object tag)
  {
    var manager = DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

    // All five arguments are optional, and zero to five are accepted.
    ExpressionUtility.CheckParametersMinMaxForFunction(
      owner,
      executionOptions,
      manager,
      @"itgendmj053",
      arguments,
      0,
      5,
      @"ExportModel");

    var @alias = ExpressionUtility.GetOptionalArgument<string>(
      owner,
      executionOptions,
      arguments,
      ParameterNameDataContainerAlias,
      false);
    var schema = ExpressionUtility.GetOptionalArgument<string>(
      owner,
      executionOptions,
      arguments,
      ParameterNameSchema,
      false);
    var namePattern = ExpressionUtility.GetOptionalArgument<string>(
      owner,
      executionOptions,
      arguments,
      ParameterNameNamePattern,
      false);
    var baseModelText = ExpressionUtility.GetOptionalArgument<string>(
      owner,
      executionOptions,
      arguments,
      ParameterNameBaseModel,
      false);
    // A missing or null statistics argument gives false, so by default no row counts or sizes are
    // written.
    var statistics = ExpressionUtility.GetOptionalArgument<bool?>(
        owner,
        executionOptions,
        arguments,
        ParameterNameStatistics,
        false).GetValueOrDefault();

    // Without an alias, GetProvider picks the single container with a data model platform, or else
    // the single container of the session.
    var provider = GetProvider(owner, executionOptions, sqlExecutionStep, manager, @alias);

    // Null and empty text both mean no base model. Other text is parsed, and a parse failure stops
    // the export before anything is read.
    var baseModel = string.IsNullOrEmpty(baseModelText)
      ? null
      : DataModelReader.Parse(owner, executionOptions, baseModelText, @"base model");

    var exported = Export(
      owner,
      executionOptions,
      sqlExecutionStep,
      provider,
      schema,
      namePattern,
      baseModel,
      statistics);

    // The exported model is returned in the canonical layout.
    return DataModelWriter.FormatModel(exported);
  }

  /// <summary>
  /// Reads what the data container holds, from the catalogue of PostgreSQL, SQL Server or MySQL, or else
  /// from the data dictionary of its driver, and returns it as a data model. When base model is given,
  /// its members that a database can not hold are merged in. Notes of the export are written to the trace.
  /// Takes the current schema when schema is empty.
  /// </summary>
  public static JsonObject Export(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IDataProvider provider,
    string schema,
    string namePattern,
    JsonObject baseModel,
    bool statistics)
  {
    // A null platform marks a container read through the data dictionary of its driver rather than
    // through a catalogue query.
    var platform = DataModelSession.GetPlatform(provider);

    if (platform == null)
    {
      // The base product name is taken only when the base model has exactly one product. With zero
      // or two products it stays null.
      var baseProductName = baseModel?[@"products"] is JsonArray baseProducts && baseProducts.Count == 1
        ? DataModelWriter.String(baseProducts[0][@"name"])
        : null;

      // A trace line warns that all the rest of the base model is ignored on this path.
      if (baseModel != null)
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          @"export_model: the data container '" + provider.Name + @"' is read from its data dictionary; of "
          + @"the base model only the name of the product is used.",
          @"itgendmj055");
      }

      // An empty schema becomes null for the driver export. The driver exporter receives only the
      // name of the base product, not the base model.
      return DataModelDriverExport.Export(
        owner,
        executionOptions,
        sqlExecutionStep,
        provider,
        string.IsNullOrEmpty(schema) ? null : schema,
        namePattern,
        baseProductName);
    }

    // A platform outside the three supported ones, such as oracle, cannot be exported through a
    // catalogue and raises a validation error.
    if (platform != @"postgresql" && platform != @"sqlserver" && platform != @"mysql")
    {
      throw new ValidationException(
        owner,
        executionOptions,
        @"itgendmj054",
        (@"The data container '{0}' is on '{1}'; the export reads PostgreSQL, SQL Server, MySQL "
        + @"and the data dictionary of other drivers so far.").FormatSafe(provider.Name, platform));
    }

    // GetQuery runs the native SQL check once, here, before any catalogue query is sent.
    var query = GetQuery(
      owner,
      executionOptions,
      sqlExecutionStep,
      provider,
      @"dbms_data_model.export_model");

    var sqlServer = platform == @"sqlserver";
    var mySql = platform == @"mysql";

    // Without a schema, the current one is asked for in the dialect of the platform. PostgreSQL
    // returns it as JSON text and parses it back, so a null current schema parses to null rather
    // than failing.
    if (string.IsNullOrEmpty(schema))
    {
      schema = sqlServer
        ? query(@"select schema_name()").FirstOrDefault()
        : mySql
          ? query(@"select database()").FirstOrDefault()
          : query(@"select to_json(current_schema())::text").Select(
            t => JsonNode.Parse(t)?.GetValue<string>()).FirstOrDefault();
    }

    // The fallback applies when the query returned no string row. A MySQL session with no database
    // selected therefore ends with the empty string, and PostgreSQL with public.
    schema ??= sqlServer
      ? @"dbo"
      : mySql
        ? @""
        : @"public";

    // When the base model names no single product, the product of the export is named after the
    // schema. For example, schema sales with no base model gives a product named sales.
    var baseProductNameKnown = baseModel?[@"products"] is JsonArray products && products.Count == 1
      ? DataModelWriter.String(products[0][@"name"])
      : null;

    // All three exporters take the same arguments, including the current UTC time as the moment of
    // the export.
    var result = sqlServer
      ? DataModelSqlServerExport.Export(
        owner,
        executionOptions,
        query,
        schema,
        namePattern,
        baseProductNameKnown ?? schema,
        statistics,
        DateTime.UtcNow)
      : mySql
        ? DataModelMySqlExport.Export(
          owner,
          executionOptions,
          query,
          schema,
          namePattern,
          baseProductNameKnown ?? schema,
          statistics,
          DateTime.UtcNow)
        : DataModelPostgreSqlExport.Export(
          owner,
          executionOptions,
          query,
          schema,
          namePattern,
          baseProductNameKnown ?? schema,
          statistics,
          DateTime.UtcNow);

    // The notes are copied into a new list, so MergeBase and the row id recognition can append to
    // it.
    var notes = new List<string>(result.Notes);

    // Only with a base model are the members that a database cannot hold merged back in.
    var model = baseModel == null
      ? result.Model
      : DataModelExport.MergeBase(result.Model, baseModel, baseProductNameKnown, platform, notes);

    // The casts expect a products array whose first element is an object. Row id recognition looks
    // only at that first product.
    DataModelRowId.Recognise((JsonObject)((JsonArray)model[@"products"])[0], notes);

    // Every note, from the exporter, the merge or the recognition, goes to the trace under one
    // message code with the function name in front.
    foreach (var note in notes)
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        @"export_model: " + note,
        @"itgendmj055");
    }

    // The model is returned unformatted. ExportModel formats it, while CompareModel and
    // ExportFiles use the object directly.
    return model;
  }

  /// <summary>
  /// The callback that takes the lock of a run on a resource, waiting at most the given time, and returns
  /// the lock with the session holding it; null when the data container holds no such locks. (generated)
  /// </summary>
  public static Func<string, TimeSpan, (IDisposable Lock, string Holder)> GetAcquireLock(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IDataProvider provider)
  {
    // A provider that does not implement the lock interface, or reports no support for it, gives
    // null. Callers must allow for a missing lock function. The lambda returns the lock together
    // with the holder that AcquireDdlLock writes to its out parameter.
    return provider is IDdlLockProvider lockProvider && lockProvider.SupportsDdlLock
      ? (resource, wait) => (
        lockProvider.AcquireDdlLock(owner, executionOptions, sqlExecutionStep, resource, wait, out var holder),
        holder)
      : null;
  }

  /// <summary>
  /// The function that runs a query in the native SQL dialect of a data container and returns the text
  /// values of its first column. (generated)
  /// </summary>
  public static Func<string, IEnumerable<string>> GetQuery(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IDataProvider provider,
    string purpose)
  {
    // The native SQL check happens once, when the function is built, and not again for each query
    // it runs.
    DiscretionGuard.CheckNativeSql(owner, executionOptions, provider);

    return sql =>
    {
      // The provider is cast to DrabeDexProvider only when a query actually runs. A provider of
      // another type fails with an invalid cast at that point.
      var (status, result) = ((DrabeDexProvider)provider).PassthroughSqlActionTable(
        owner,
        executionOptions,
        sqlExecutionStep,
        sql,
        null,
        purpose);

      // A status other than success, or a missing table, raises a validation error. The message
      // names the container and the purpose given by the caller.
      if (status != ActionResultStatus.Successful || result == null)
      {
        throw new ValidationException(
          owner,
          executionOptions,
          @"itgendmj054",
          @"The data container '{0}' did not answer a query of '{1}'.".FormatSafe(provider.Name, purpose));
      }

      // Only the first column is kept, and only its string values. Rows "a", null and "b" give
      // ["a", "b"]. Queries that need other types therefore have to return text.
      var column = new List<string>(result.Data.Count);

      foreach (ISparseArray row in result.Data)
      {
        if (row[0] is string value)
        {
          column.Add(value);
        }
      }

      return column;
    };
  }

  /// <summary>
  /// Compares the model of import_model with a data container, read as export_model reads it, or with a
  /// second model, and returns the differences as JSON. (generated)
  /// </summary>
  /// <param name="owner">Owner of the context.</param>
  /// <param name="executionOptions">Options to be applied during query execution.</param>
  /// <param name="sqlExecutionStep">Step in the execution plan of the SQL query being executed.</param>
  /// <param name="sparseArrayPool">Allocated array pool.</param>
  /// <param name="queryStatePerExecution">Query state per execution.</param>
  /// <param name="arguments">Arguments to the function.</param>
  /// <param name="callingProvider">Provider from where the function is called.</param>
  /// <param name="tag">Optional tag object passed per function.</param>
  /// <returns>Function result.</returns>
  /// <remarks>(generated)</remarks>
  public static object CompareModel(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    SparseArrayPool sparseArrayPool,
    IQueryStatePerExecution queryStatePerExecution,
    Dictionary<string, object> arguments,
    IDataProvider callingProvider,
    object tag)
  {
    return CompareModel(
      owner,
      executionOptions,
      sqlExecutionStep,
      DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution),
      arguments);
  }

  private static object CompareModel(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IProviderManager manager,
    Dictionary<string, object> arguments)
  {
    // All four arguments are optional, and zero to four are accepted.
    ExpressionUtility.CheckParametersMinMaxForFunction(
      owner,
      executionOptions,
      manager,
      @"itgendmj056",
      arguments,
      0,
      4,
      @"CompareModel");

    var @alias = ExpressionUtility.GetOptionalArgument<string>(
      owner,
      executionOptions,
      arguments,
      ParameterNameDataContainerAlias,
      false);
    var otherModelText = ExpressionUtility.GetOptionalArgument<string>(
      owner,
      executionOptions,
      arguments,
      ParameterNameOtherModel,
      false);
    var platform = ExpressionUtility.GetOptionalArgument<string>(
      owner,
      executionOptions,
      arguments,
      ParameterNamePlatform,
      false);
    // check_semantics defaults to false when it is absent or null.
    var statistics = ExpressionUtility.GetOptionalArgument<bool?>(
        owner,
        executionOptions,
        arguments,
        ParameterNameCheckSemantics,
        false).GetValueOrDefault();

    // A session without an imported model fails here, before any container is contacted.
    var imported = DataModelSession.Get(manager) ?? throw new ValidationException(
      owner,
      executionOptions,
      @"itgendmj057",
      @"The session has no data model.",
      @"Call dbms_data_model.import_model first.");

    // A null product name is passed, so FindProduct decides which product of the imported model
    // serves as the source.
    var sourceProduct = DataModelProjection.FindProduct(owner, executionOptions, imported.Model, null);
    var sourceDescription = Describe(@"file", sourceProduct);

    // targetModel and targetDescription are set on both branches. query stays null for a
    // model-to-model comparison, because there are no rows to read.
    JsonObject targetModel;
    JsonObject targetDescription;
    Func<string, IEnumerable<string>> query = null;

    // A given other_model takes precedence over any alias.
    if (!string.IsNullOrEmpty(otherModelText))
    {
      var other = DataModelReader.Parse(owner, executionOptions, otherModelText, @"other model");

      // A bundle is inlined, so the target model carries its file contents and needs no files of
      // its own.
      targetModel = DataModelBundle.IsBundle(other)
        ? DataModelBundle.Inline(owner, executionOptions, other)
        : other;
      targetDescription = Describe(ParameterNameModel, DataModelProjection.FindProduct(
          owner,
          executionOptions,
          targetModel,
          null));

      // The platform is chosen in this order: the argument, then the platform kept at import, then
      // the first platform of the source product, and finally postgresql. Example: no argument, an
      // import without alias, and platforms ["oracle", "mysql"] give oracle.
      platform ??= imported.Platform
        ?? (sourceProduct[@"platforms"] is JsonArray sourcePlatforms
          ? sourcePlatforms.Select(p => DataModelWriter.String(p)).FirstOrDefault()
          : null)
        ?? @"postgresql";
    }
    else
    {
      // An alias argument overrides the alias kept at import. When both are null, GetProvider
      // chooses the container.
      var provider = GetProvider(
        owner,
        executionOptions,
        sqlExecutionStep,
        manager,
        @alias ?? imported.DataContainerAlias);

      // The table prefix becomes a LIKE pattern with its underscores escaped, so "cs_" gives
      // "cs\_%". A prefix with a ${ placeholder cannot be known before the parameters are filled
      // in, so no filter is applied.
      var tablePrefix = DataModelWriter.String(sourceProduct[@"tablePrefix"]);
      var namePattern = tablePrefix == null || tablePrefix.Contains(@"${")
        ? null
        : tablePrefix.Replace(@"_", @"\_") + @"%";

      // The schema is the default of the product parameter named schema. It is null when that
      // parameter or its default is missing, and Export then uses the current schema.
      var schema = sourceProduct[@"parameters"] is JsonArray parameters
        ? parameters.OfType<JsonObject>()
          .Where(p => DataModelWriter.String(p[@"name"]) == ParameterNameSchema)
          .Select(p => DataModelWriter.String(p[@"default"]))
          .FirstOrDefault()
        : null;

      // The platform of the container replaces any platform argument in this branch.
      platform = DataModelSession.GetPlatform(provider);

      // A container without a data model platform cannot be compared. The message fills in the
      // alias and the provider name.
      if (platform == null)
      {
        throw new ValidationException(
          owner,
          executionOptions,
          @"itgendmj050",
          (@"The data container '{0}' runs on '{1}', which has no tables of its own to change; a model is only "
          + @"compared with a data container on MySQL, Oracle, PostgreSQL or SQL Server.")
            .FormatSafe(@alias ?? imported.DataContainerAlias, provider.Name));
      }

      // The target is exported without a base model and without statistics, so only what the
      // database itself holds is compared.
      targetModel = Export(
        owner,
        executionOptions,
        sqlExecutionStep,
        provider,
        schema,
        namePattern,
        null,
        false);
      // The description records alias, platform and schema. The schema may be null when the
      // product declares none.
      targetDescription = new JsonObject
      {
        [@"kind"] = @"data_container",
        [@"dataContainerAlias"] = @alias ?? imported.DataContainerAlias,
        [ParameterNamePlatform] = platform,
        [ParameterNameSchema] = schema
      };

      // This query lets the comparison count rows when check_semantics is on.
      query = GetQuery(owner, executionOptions, sqlExecutionStep, provider, @"dbms_data_model.compare");
    }

    var result = DataModelCompare.Compare(
      owner,
      executionOptions,
      imported.Model,
      imported.Files,
      targetModel,
      null,
      platform,
      sourceDescription,
      targetDescription,
      DateTime.UtcNow,
      query,
      statistics);

    // The differences are returned in the canonical layout.
    return DataModelWriter.Write(result);
  }

  /// <summary>
  /// Returns, for the imported data model, the state of every change set of the data container and the
  /// register of it. (generated)
  /// </summary>
  /// <param name="owner">Owner of the context.</param>
  /// <param name="executionOptions">Options to be applied during query execution.</param>
  /// <param name="sqlExecutionStep">Step in the execution plan of the SQL query being executed.</param>
  /// <param name="sparseArrayPool">Allocated array pool.</param>
  /// <param name="queryStatePerExecution">Query state per execution.</param>
  /// <param name="arguments">Arguments to the function.</param>
  /// <param name="callingProvider">Provider from where the function is called.</param>
  /// <param name="tag">Optional tag object passed per function.</param>
  /// <returns>Function result.</returns>
  /// <remarks>(generated)</remarks>
  public static object Status(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    SparseArrayPool sparseArrayPool,
    IQueryStatePerExecution queryStatePerExecution,
    Dictionary<string, object> arguments,
    IDataProvider callingProvider,
    object tag)
  {
    return Status(
      owner,
      executionOptions,
      sqlExecutionStep,
      DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution),
      arguments);
  }

  private static object Status(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IProviderManager manager,
    Dictionary<string, object> arguments)
  {
    // Alias, product and parameters are all optional, and zero to three arguments are accepted.
    ExpressionUtility.CheckParametersMinMaxForFunction(
      owner,
      executionOptions,
      manager,
      @"itgendmj065",
      arguments,
      0,
      3,
      @"Status");

    // The product names are null alone when the model has a single product. They are a list of
    // names when no product is named and the model has several.
    var names = GetProductNames(owner, executionOptions, manager, arguments, null);

    var results = new JsonArray();

    foreach (var productName in names)
    {
      // PrepareRun runs once per product. It resolves the container and parses the parameters
      // again for each one.
      var (imported, context, runOptions) = PrepareRun(
        owner,
        executionOptions,
        sqlExecutionStep,
        manager,
        arguments,
        productName);

      // Status only reads. The context is built here, but no execute flag is set on these options.
      results.Add(DataModelRun.Status(
        owner,
        executionOptions,
        context,
        imported.Model,
        imported.Files,
        runOptions));
    }

    // A single result is cloned because a node that already belongs to the results array cannot be
    // attached elsewhere. Several results are wrapped as products.
    var result = names.Count == 1
      ? (JsonObject)results[0].DeepClone()
      : new JsonObject { [@"products"] = results };

    return DataModelWriter.Write(result);
  }

  /// <summary>
  /// Returns the steps an apply of the imported data model would run, without running them. (generated)
  /// </summary>
  /// <param name="owner">Owner of the context.</param>
  /// <param name="executionOptions">Options to be applied during query execution.</param>
  /// <param name="sqlExecutionStep">Step in the execution plan of the SQL query being executed.</param>
  /// <param name="sparseArrayPool">Allocated array pool.</param>
  /// <param name="queryStatePerExecution">Query state per execution.</param>
  /// <param name="arguments">Arguments to the function.</param>
  /// <param name="callingProvider">Provider from where the function is called.</param>
  /// <param name="tag">Optional tag object passed per function.</param>
  /// <returns>Function result.</returns>
  /// <remarks>(generated)</remarks>
  public static object Plan(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    SparseArrayPool sparseArrayPool,
    IQueryStatePerExecution queryStatePerExecution,
    Dictionary<string, object> arguments,
    IDataProvider callingProvider,
    object tag)
  {
    return Plan(
      owner,
      executionOptions,
      sqlExecutionStep,
      DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution),
      arguments);
  }

  private static object Plan(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IProviderManager manager,
    Dictionary<string, object> arguments)
  {
    // Plan takes zero to seven arguments, the seven of apply without force_environment_type.
    ExpressionUtility.CheckParametersMinMaxForFunction(
      owner,
      executionOptions,
      manager,
      @"itgendmj066",
      arguments,
      0,
      7,
      @"Plan");

    // execute is false and nothing is written to the journal. The summary is returned even when
    // the run reports an error, because ThrowOnError is not applied.
    var result = RunModel(
      owner,
      executionOptions,
      sqlExecutionStep,
      manager,
      arguments,
      false);

    return DataModelWriter.Write(result.Summary);
  }

  /// <summary>
  /// Applies the change sets before the synchronisation, synchronises, applies the change sets after it,
  /// checks the views and code, and applies the change sets of every run. (generated)
  /// </summary>
  /// <param name="owner">Owner of the context.</param>
  /// <param name="executionOptions">Options to be applied during query execution.</param>
  /// <param name="sqlExecutionStep">Step in the execution plan of the SQL query being executed.</param>
  /// <param name="sparseArrayPool">Allocated array pool.</param>
  /// <param name="queryStatePerExecution">Query state per execution.</param>
  /// <param name="arguments">Arguments to the function.</param>
  /// <param name="callingProvider">Provider from where the function is called.</param>
  /// <param name="tag">Optional tag object passed per function.</param>
  /// <returns>Function result.</returns>
  /// <remarks>(generated)</remarks>
  public static object Apply(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    SparseArrayPool sparseArrayPool,
    IQueryStatePerExecution queryStatePerExecution,
    Dictionary<string, object> arguments,
    IDataProvider callingProvider,
    object tag)
  {
    return Apply(
      owner,
      executionOptions,
      sqlExecutionStep,
      DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution),
      arguments);
  }

  private static object Apply(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IProviderManager manager,
    Dictionary<string, object> arguments)
  {
    // All eight arguments are optional, and zero to eight are accepted.
    ExpressionUtility.CheckParametersMinMaxForFunction(
      owner,
      executionOptions,
      manager,
      @"itgendmj067",
      arguments,
      0,
      8,
      @"Apply");

    // A full run with no single change set and markOnly false. The journal records it under the
    // name apply.
    var result = RunWithJournal(
      owner,
      executionOptions,
      sqlExecutionStep,
      manager,
      arguments,
      @"apply",
      null,
      false);

    // A run that reports an error becomes an exception after its journal was stored.
    return ThrowOnError(owner, executionOptions, result);
  }

  /// <summary>
  /// Runs one change set of the imported data model of phase on_demand or every_run, record included.
  /// (generated)
  /// </summary>
  /// <param name="owner">Owner of the context.</param>
  /// <param name="executionOptions">Options to be applied during query execution.</param>
  /// <param name="sqlExecutionStep">Step in the execution plan of the SQL query being executed.</param>
  /// <param name="sparseArrayPool">Allocated array pool.</param>
  /// <param name="queryStatePerExecution">Query state per execution.</param>
  /// <param name="arguments">Arguments to the function.</param>
  /// <param name="callingProvider">Provider from where the function is called.</param>
  /// <param name="tag">Optional tag object passed per function.</param>
  /// <returns>Function result.</returns>
  /// <remarks>(generated)</remarks>
  public static object RunChangeSet(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    SparseArrayPool sparseArrayPool,
    IQueryStatePerExecution queryStatePerExecution,
    Dictionary<string, object> arguments,
    IDataProvider callingProvider,
    object tag)
  {
    var manager = DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

    // One argument, the code, is required. Alias, product and parameters bring the total to at
    // most four.
    ExpressionUtility.CheckParametersMinMaxForFunction(
      owner,
      executionOptions,
      manager,
      @"itgendmj068",
      arguments,
      1,
      4,
      @"RunChangeSet");

    // The code is required. It is passed both to GetProductNames, to pick the product, and to the
    // run options.
    var changeSetCode =
      ExpressionUtility.StringGetNonOptionalArgument(owner, executionOptions, arguments, ParameterNameCode);

    // The journal records the run under run_change_set, with the same execution path as apply.
    var result = RunWithJournal(
      owner,
      executionOptions,
      sqlExecutionStep,
      manager,
      arguments,
      @"run_change_set",
      changeSetCode,
      false);

    return ThrowOnError(owner, executionOptions, result);
  }

  /// <summary>
  /// Records the change sets of phase before_sync and after_sync in the range as applied, when the
  /// database already has what the model describes. (generated)
  /// </summary>
  /// <param name="owner">Owner of the context.</param>
  /// <param name="executionOptions">Options to be applied during query execution.</param>
  /// <param name="sqlExecutionStep">Step in the execution plan of the SQL query being executed.</param>
  /// <param name="sparseArrayPool">Allocated array pool.</param>
  /// <param name="queryStatePerExecution">Query state per execution.</param>
  /// <param name="arguments">Arguments to the function.</param>
  /// <param name="callingProvider">Provider from where the function is called.</param>
  /// <param name="tag">Optional tag object passed per function.</param>
  /// <returns>Function result.</returns>
  /// <remarks>(generated)</remarks>
  public static object MarkApplied(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    SparseArrayPool sparseArrayPool,
    IQueryStatePerExecution queryStatePerExecution,
    Dictionary<string, object> arguments,
    IDataProvider callingProvider,
    object tag)
  {
    var manager = DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

    // code_from and code_to make up the required minimum of two. Alias, product and parameters
    // raise the maximum to five.
    ExpressionUtility.CheckParametersMinMaxForFunction(
      owner,
      executionOptions,
      manager,
      @"itgendmj069",
      arguments,
      2,
      5,
      @"MarkApplied");

    // markOnly is true, so the change sets in the range are recorded rather than run.
    var result = RunWithJournal(
      owner,
      executionOptions,
      sqlExecutionStep,
      manager,
      arguments,
      @"mark_applied",
      null,
      true);

    return ThrowOnError(owner, executionOptions, result);
  }

  /// <summary>
  /// Wraps a changing run so the session journal always ends up describing it, whether the run
  /// returns an error or throws.
  /// </summary>
  private static DataModelRunResult RunWithJournal(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IProviderManager manager,
    Dictionary<string, object> arguments,
    string function,
    string changeSetCode,
    bool markOnly)
  {
    // The start time is taken before the run, so the journal covers argument checks and the lock
    // wait too.
    var started = DateTime.UtcNow;
    var @alias = ExpressionUtility.GetOptionalArgument<string>(
      owner,
      executionOptions,
      arguments,
      ParameterNameDataContainerAlias,
      false);

    try
    {
      // execute is always true here. Only Plan calls RunModel with false.
      var result = RunModel(
        owner,
        executionOptions,
        sqlExecutionStep,
        manager,
        arguments,
        true,
        changeSetCode,
        markOnly);

      // The journal of this run replaces the previous one. An error reported in the result is
      // recorded here, before ThrowOnError raises it.
      DataModelSession.SetJournal(
        manager,
        DataModelJournal.Write(function, @alias, started, DateTime.UtcNow, result.Summary, result.Error, result.ErrorCode));

      return result;
    }
    catch (Exception exception)
    {
      // On an exception there is no summary. The message and, for a validation exception, its
      // message code are recorded instead.
      DataModelSession.SetJournal(
        manager,
        DataModelJournal.Write(function, @alias, started, DateTime.UtcNow, null, exception.Message, (exception as ValidationException)?.MessageCode));

      // The plain rethrow keeps the original stack trace after the journal was stored.
      throw;
    }
  }

  /// <summary>
  /// Returns the journal of the last run that changed a database. (generated)
  /// </summary>
  /// <param name="owner">Owner of the context.</param>
  /// <param name="executionOptions">Options to be applied during query execution.</param>
  /// <param name="sqlExecutionStep">Step in the execution plan of the SQL query being executed.</param>
  /// <param name="sparseArrayPool">Allocated array pool.</param>
  /// <param name="queryStatePerExecution">Query state per execution.</param>
  /// <param name="arguments">Arguments to the function; none.</param>
  /// <param name="callingProvider">Provider from where the function is called.</param>
  /// <param name="tag">Optional tag object passed per function.</param>
  /// <returns>Function result.</returns>
  /// <remarks>(generated)</remarks>
  public static object Journal(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    SparseArrayPool sparseArrayPool,
    IQueryStatePerExecution queryStatePerExecution,
    Dictionary<string, object> arguments,
    IDataProvider callingProvider,
    object tag)
  {
    var manager = DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

    // journal takes no arguments.
    ExpressionUtility.CheckParametersMinMaxForFunction(
      owner,
      executionOptions,
      manager,
      @"itgendmj076",
      arguments,
      0,
      0,
      @"Journal");

    // The method returns whatever journal the last changing run of this session stored.
    return DataModelSession.GetJournal(manager);
  }

  private static string ThrowOnError(GlobalState owner, ExecutionOptions executionOptions, DataModelRunResult result)
  {
    // The code of the run error is kept when there is one. Otherwise a general run failure code is
    // used.
    if (result.Error != null)
    {
      throw new ValidationException(
        owner,
        executionOptions,
        result.ErrorCode ?? @"itgendmj061",
        result.Error);
    }

    // On success the summary is written in the canonical layout.
    return DataModelWriter.Write(result.Summary);
  }

  private static List<string> GetProductNames(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IProviderManager manager,
    Dictionary<string, object> arguments,
    string changeSetCode)
  {
    // The product is read here and nowhere else. PrepareRun receives only the resulting name.
    var product = ExpressionUtility.GetOptionalArgument<string>(
      owner,
      executionOptions,
      arguments,
      ParameterNameProduct,
      false);

    var imported = DataModelSession.Get(manager);

    // A named product, or a session without a model, gives a single-element list. Without a model,
    // PrepareRun then raises the error about the missing import.
    if (!string.IsNullOrEmpty(product) || imported == null)
    {
      return new List<string> { product };
    }

    // The names come in the order of the model, so the runs of several products happen in that
    // order.
    var all = DataModelProjection.GetProductNamesInOrder(imported.Model);

    // Example: with products A and B, no code gives [A, B]. A code present only in B gives [B],
    // which is shorter than the full list, so B keeps its name. A model with only A gives [null].
    if (changeSetCode != null)
    {
      var matching = all.Where(
          n =>
          {
            if (DataModelProjection.FindProduct(owner, executionOptions, imported.Model, n)[@"changeSets"] is not
                JsonArray changeSets)
            {
              return false;
            }

            return changeSets.OfType<JsonObject>().Any(c => DataModelWriter.String(c[ParameterNameCode]) == changeSetCode);
          })
        .ToList();

      // When no product has a change set with that code, every product is kept and the run itself
      // deals with the unknown code.
      if (matching.Count > 0)
      {
        all = matching;
      }
    }

    // The only product of the model is passed on as null, so the run takes it without naming it.
    // A product picked out of several by the change set code keeps its name.
    return all.Count > 1 || all.Count < DataModelProjection.GetProductNamesInOrder(imported.Model).Count
      ? all.Select(n => (string)n).ToList()
      : new List<string> { null };
  }

  private static DataModelRunResult RunModel(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IProviderManager manager,
    Dictionary<string, object> arguments,
    bool execute,
    string changeSetCode = null,
    bool markOnly = false)
  {
    // The change set code also narrows the products, so run_change_set runs only in the products
    // that hold it.
    var names = GetProductNames(owner, executionOptions, manager, arguments, changeSetCode);

    // A single product returns its result unwrapped, error included, without a products wrapper.
    if (names.Count == 1)
    {
      return RunProduct(
        owner,
        executionOptions,
        sqlExecutionStep,
        manager,
        arguments,
        execute,
        changeSetCode,
        markOnly,
        names[0]);
    }

    // Products run one after another and stop at the first error. With A, B and C, a failure in B
    // returns the summaries of A and B, the error "Product 'B': ..." and the code of B, and C does
    // not run.
    var results = new JsonArray();

    foreach (var productName in names)
    {
      var result = RunProduct(
        owner,
        executionOptions,
        sqlExecutionStep,
        manager,
        arguments,
        execute,
        changeSetCode,
        markOnly,
        productName);

      // The summary is cloned so it can be added to this array, whatever parent it already has.
      results.Add(result.Summary.DeepClone());

      if (result.Error != null)
      {
        return new DataModelRunResult(
          new JsonObject { [@"products"] = results },
          @"Product '" + productName + @"': " + result.Error,
          result.ErrorCode);
      }
    }

    // Without errors, the summaries of all products are returned together, with null error and
    // code.
    return new DataModelRunResult(new JsonObject { [@"products"] = results }, null, null);
  }

  private static DataModelRunResult RunProduct(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IProviderManager manager,
    Dictionary<string, object> arguments,
    bool execute,
    string changeSetCode,
    bool markOnly,
    string productName)
  {
    // PrepareRun builds the context and options for this product. The run-specific settings are
    // added here.
    var (imported, context, options) = PrepareRun(
      owner,
      executionOptions,
      sqlExecutionStep,
      manager,
      arguments,
      productName);

    // These three come from the caller, not from the arguments. Plan sets execute to false, and
    // mark_applied sets markOnly.
    options.Execute = execute;
    options.ChangeSetCode = changeSetCode;
    options.MarkOnly = markOnly;

    options.CodeFrom = ExpressionUtility.GetOptionalArgument<string>(
      owner,
      executionOptions,
      arguments,
      ParameterNameCodeFrom,
      false);
    options.CodeTo = ExpressionUtility.GetOptionalArgument<string>(
      owner,
      executionOptions,
      arguments,
      ParameterNameCodeTo,
      false);
    // A missing level defaults to safe.
    options.Correct = ExpressionUtility.GetOptionalArgument<string>(
        owner,
        executionOptions,
        arguments,
        ParameterNameCorrect,
        false) ??
      @"safe";
    // sync defaults to true. Only an explicit false skips the synchronisation.
    options.Sync = ExpressionUtility.GetOptionalArgument<bool?>(
        owner,
        executionOptions,
        arguments,
        ParameterNameSync,
        false).GetValueOrDefault(true);
    // The flag defaults to false. For plan, which does not declare the parameter, it is always
    // false.
    options.ForceEnvironmentType = ExpressionUtility.GetOptionalArgument<bool?>(
        owner,
        executionOptions,
        arguments,
        ParameterNameForceEnvironmentType,
        false).GetValueOrDefault();

    // The level is checked after every option has been read, and an invalid value fails before the
    // run starts. Plan, apply and the other callers all get the same message code.
    if (options.Correct != @"safe" && options.Correct != @"all")
    {
      throw new ValidationException(
        owner,
        executionOptions,
        @"itgendmj067",
        @"The level of correction is 'safe' or 'all', not '{0}'.".FormatSafe(options.Correct));
    }

    // DataModelRun does the work, with the model and files kept at import and the options built
    // here.
    return DataModelRun.Run(
      owner,
      executionOptions,
      context,
      imported.Model,
      imported.Files,
      options);
  }

  private static (ImportedDataModel Imported, DataModelRunContext Context, DataModelRunOptions Options) PrepareRun(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IProviderManager manager,
    Dictionary<string, object> arguments,
    string productName)
  {
    // The alias and parameters are read here for every product of a multi-product run.
    var @alias = ExpressionUtility.GetOptionalArgument<string>(
      owner,
      executionOptions,
      arguments,
      ParameterNameDataContainerAlias,
      false);
    var parameterText = ExpressionUtility.GetOptionalArgument<string>(
      owner,
      executionOptions,
      arguments,
      ParameterNameParameters,
      false);

    // A session without an imported model fails here with a hint to call import_model.
    var imported = DataModelSession.Get(manager) ?? throw new ValidationException(
      owner,
      executionOptions,
      @"itgendmj057",
      @"The session has no data model.",
      @"Call dbms_data_model.import_model first.");

    // The alias kept at import is the default when no alias argument is given.
    var runProvider = GetProvider(
      owner,
      executionOptions,
      sqlExecutionStep,
      manager,
      @alias ?? imported.DataContainerAlias);
    // A container without a data model platform still runs, with the platform reported as unknown.
    var platform = DataModelSession.GetPlatform(runProvider) ?? @"unknown";
    // Seed rows are written to the container of the run through this writer.
    var seedWriter = new DataModelSeedWriter(owner, executionOptions, sqlExecutionStep, runProvider);

    // Runs a PSQL block through the SQL engine against the container of the run. It returns null,
    // since no row count is available this way.
    long? Execute(string block)
    {
      // The data provider forgets what it knows of the data container before the block runs, so later
      // reads see the database as the run leaves it.
      (runProvider as GenericProvider)?.ForgetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);

      // The statement goes through the engine with the run provider as its target, not as native
      // SQL on the container.
      manager.ExecuteSqlStatementUsingSqlEngine(
        owner,
        executionOptions,
        sqlExecutionStep,
        block,
        null,
        null,
        runProvider);

      return null;
    }

    // The context gets the platform, the container name, a text query function, a native statement
    // function and an export callback, so the run can read, change and export the container again.
    var context = new DataModelRunContext(
      platform,
      runProvider.Name,
      GetQuery(owner, executionOptions, sqlExecutionStep, runProvider, PackageName),
      sql =>
      {
        // A native statement is sent through the same provider cast as the queries, so it needs a
        // DrabeDexProvider.
        var (status, rowsAffected) = ((DrabeDexProvider)runProvider).PassthroughSqlAction(
          owner,
          executionOptions,
          sqlExecutionStep,
          sql,
          null,
          null);

        // A failed statement raises an error that names the container. The run turns it into the
        // error of its step.
        if (status != ActionResultStatus.Successful)
        {
          throw new ValidationException(
            owner,
            executionOptions,
            @"itgendmj061",
            @"The data container '{0}' did not run a statement of the data model.".FormatSafe(runProvider.Name));
        }

        // A negative count means unknown and becomes null. For example, -1 gives null and 3 gives
        // 3.
        return rowsAffected >= 0
          ? (long?)rowsAffected
          : null;
      },
      (schema, namePattern) => Export(owner, executionOptions, sqlExecutionStep, runProvider, schema, namePattern, null, false))
    {
      // InspectOnly is true only for a GenericProvider that says so. AcquireLock is null when the
      // container holds no locks.
      DataContainerAlias = @alias ?? imported.DataContainerAlias,
      InspectOnly = (runProvider as GenericProvider)?.DataModelInspectOnly ?? false,
      ExecutePsql = Execute,
      ExecuteSeed = seed => seedWriter.Write(seed),
      AcquireLock = GetAcquireLock(owner, executionOptions, sqlExecutionStep, runProvider)
    };

    // productName is null for the only product of a model, so FindProduct and the run pick it
    // without a name.
    var options = new DataModelRunOptions { ProductName = productName };

    // Parameters are parsed only when text is given. Otherwise the defaults of the model apply.
    if (!string.IsNullOrEmpty(parameterText))
    {
      var product = DataModelProjection.FindProduct(
        owner,
        executionOptions,
        imported.Model,
        productName);

      // The declared parameter names are collected with ordinal comparison. A parameter without a
      // name counts as the empty string.
      var known = product[@"parameters"] is JsonArray declared
        ? new HashSet<string>(
          declared.OfType<JsonObject>().Select(p => DataModelWriter.String(p[@"name"]) ?? string.Empty),
          StringComparer.Ordinal)
        : new HashSet<string>(StringComparer.Ordinal);

      // environment_type is accepted for every product, declared or not.
      known.Add(@"environment_type");

      // The text must parse as a JSON object. An array or a scalar raises a validation error, and
      // text that is not JSON fails inside JsonNode.Parse.
      if (JsonNode.Parse(parameterText) is not JsonObject values)
      {
        throw new ValidationException(
          owner,
          executionOptions,
          @"itgendmj067",
          @"The parameters are a JSON object, such as '{0}'.".FormatSafe(@"{ ""schema"": ""tcustomerservice"" }"));
      }

      // Every member of the object is taken over. Names other than schema are not checked against
      // the declared names.
      foreach (var pair in values)
      {
        string stringValue;

        // A value given as a number or a boolean is taken as its JSON text.
        if (pair.Value is JsonValue json && json.GetValueKind() != JsonValueKind.String)
        {
          // A number or boolean becomes its JSON text: 5 gives "5" and true gives "true".
          stringValue = json.ToJsonString();
        }
        else
        {
          stringValue = DataModelWriter.String(pair.Value);
        }

        // schema always sets the schema of the run, even when the product declares no such
        // parameter.
        if (pair.Key == ParameterNameSchema)
        {
          options.Schema = stringValue;
        }

        // schema goes into the placeholder values only when the product declares it.
        // {"schema":"t1","region":"eu"} without a declared schema gives Schema t1 and the single
        // parameter region.
        if (pair.Key != ParameterNameSchema || known.Contains(ParameterNameSchema))
        {
          options.Parameters[pair.Key] = stringValue;
        }
      }
    }

    // The model is returned with the context and options, so RunProduct and Status use the same
    // session model.
    return (imported, context, options);
  }

  /// <summary>
  /// Exports the schema as export_model does and writes it, with the text of the views and code objects as
  /// files in the folder, each referenced from the model by its path. (generated)
  /// </summary>
  /// <param name="owner">Owner of the context.</param>
  /// <param name="executionOptions">Options to be applied during query execution.</param>
  /// <param name="sqlExecutionStep">Step in the execution plan of the SQL query being executed.</param>
  /// <param name="sparseArrayPool">Allocated array pool.</param>
  /// <param name="queryStatePerExecution">Query state per execution.</param>
  /// <param name="arguments">Arguments to the function; required is 'folder'.</param>
  /// <param name="callingProvider">Provider from where the function is called.</param>
  /// <param name="tag">Optional tag object passed per function.</param>
  /// <returns>Function result.</returns>
  /// <remarks>(generated)</remarks>
  public static object ExportModelToFolder(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    SparseArrayPool sparseArrayPool,
    IQueryStatePerExecution queryStatePerExecution,
    Dictionary<string, object> arguments,
    IDataProvider callingProvider,
    object tag)
  {
    // Resolves the manager and hands over to the private overload, which Call also reaches.
    return ExportModelToFolder(
      owner,
      executionOptions,
      sqlExecutionStep,
      DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution),
      arguments);
  }

  private static object ExportModelToFolder(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IProviderManager manager,
    Dictionary<string, object> arguments)
  {
    // Only the folder is required. Alias, schema, pattern, base model and rows bring the total to
    // at most six.
    ExpressionUtility.CheckParametersMinMaxForFunction(
      owner,
      executionOptions,
      manager,
      @"itgendmj070",
      arguments,
      1,
      6,
      @"ExportModelToFolder");

    // The folder is required, so a call without it fails before the permission check.
    var folder = ExpressionUtility.StringGetNonOptionalArgument(
      owner,
      executionOptions,
      arguments,
      ParameterNameFolder);

    // Permission is checked before the export, so nothing is read from the container when writing
    // is forbidden.
    if (!LicenseUtility.AllowAccessToOsCommands(owner, executionOptions))
    {
      throw new ValidationException(
        owner,
        executionOptions,
        @"itgendmj070",
        @"The function export_model_to_folder needs access to the file system, which this environment "
        + @"does not allow.",
        @"Use export_model_bundle.");
    }

    // The files share the export path of export_model_bundle, and errors carry the message code of
    // this function.
    var files = ExportFiles(
      owner,
      executionOptions,
      sqlExecutionStep,
      manager,
      arguments,
      @"itgendmj070");
    var written = new JsonArray();

    foreach (var file in files)
    {
      // Keys use forward slashes as relative paths. They are turned into the separators of the
      // system, so views/v.sql ends up under the views folder inside the given folder.
      var path = Path.Combine(folder, file.Key.Replace('/', Path.DirectorySeparatorChar));

      // The folder of each file is created when it is missing, so nested paths need no
      // preparation.
      Draritix.Basics.FileBasicUtility.EnsureDirectoryExists(
        owner,
        executionOptions,
        Path.GetDirectoryName(path));
      // Every file is written as UTF-8 without a byte order mark.
      Draritix.Basics.FileBasicUtility.WriteAllTextToFile(
        owner,
        executionOptions,
        path,
        file.Value,
        false,
        new UTF8Encoding(false));

      // The result lists the relative keys in the order of the sorted dictionary, not the full
      // paths written.
      written.Add(file.Key);
    }

    return DataModelWriter.Write(written);
  }

  /// <summary>
  /// Exports the schema as export_model does and returns the model and its files as one bundle back, in
  /// JSON, for a client without a file system such as Draritix Cloud. (generated)
  /// </summary>
  /// <param name="owner">Owner of the context.</param>
  /// <param name="executionOptions">Options to be applied during query execution.</param>
  /// <param name="sqlExecutionStep">Step in the execution plan of the SQL query being executed.</param>
  /// <param name="sparseArrayPool">Allocated array pool.</param>
  /// <param name="queryStatePerExecution">Query state per execution.</param>
  /// <param name="arguments">Arguments to the function.</param>
  /// <param name="callingProvider">Provider from where the function is called.</param>
  /// <param name="tag">Optional tag object passed per function.</param>
  /// <returns>Function result.</returns>
  /// <remarks>(generated)</remarks>
  public static object ExportModelBundle(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    SparseArrayPool sparseArrayPool,
    IQueryStatePerExecution queryStatePerExecution,
    Dictionary<string, object> arguments,
    IDataProvider callingProvider,
    object tag)
  {
    return ExportModelBundle(
      owner,
      executionOptions,
      sqlExecutionStep,
      DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution),
      arguments);
  }

  private static object ExportModelBundle(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IProviderManager manager,
    Dictionary<string, object> arguments)
  {
    // All five arguments are optional, and zero to five are accepted.
    ExpressionUtility.CheckParametersMinMaxForFunction(
      owner,
      executionOptions,
      manager,
      @"itgendmj071",
      arguments,
      0,
      5,
      @"ExportModelBundle");

    // The sorted files are packed into one bundle and written as JSON. Nothing touches the file
    // system.
    return DataModelWriter.Write(
      DataModelFolderExport.GetBundle(ExportFiles(
        owner,
        executionOptions,
        sqlExecutionStep,
        manager,
        arguments,
        @"itgendmj071")));
  }

  private static SortedDictionary<string, string> ExportFiles(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IProviderManager manager,
    Dictionary<string, object> arguments,
    string messageCode)
  {
    var @alias = ExpressionUtility.GetOptionalArgument<string>(
      owner,
      executionOptions,
      arguments,
      ParameterNameDataContainerAlias,
      false);
    var schema = ExpressionUtility.GetOptionalArgument<string>(
      owner,
      executionOptions,
      arguments,
      ParameterNameSchema,
      false);
    var namePattern = ExpressionUtility.GetOptionalArgument<string>(
      owner,
      executionOptions,
      arguments,
      ParameterNameNamePattern,
      false);
    var baseModelText = ExpressionUtility.GetOptionalArgument<string>(
      owner,
      executionOptions,
      arguments,
      ParameterNameBaseModel,
      false);
    // A missing rows argument means none.
    var rows = ExpressionUtility.GetOptionalArgument<string>(
        owner,
        executionOptions,
        arguments,
        ParameterNameRows,
        false) ??
      @"none";

    // The check uses the message code of the calling function, so folder and bundle errors can be
    // told apart.
    if (rows != @"none" && rows != @"seed" && rows != @"all")
    {
      throw new ValidationException(
        owner,
        executionOptions,
        messageCode,
        @"Rows are 'none', 'seed' or 'all', not '{0}'.".FormatSafe(rows));
    }

    // The container is resolved before the base model is parsed.
    var provider = GetProvider(owner, executionOptions, sqlExecutionStep, manager, @alias);
    var baseModel = string.IsNullOrEmpty(baseModelText)
      ? null
      : DataModelReader.Parse(owner, executionOptions, baseModelText, @"base model");

    // The public overload does the export, so code outside this package can obtain the same files
    // with a provider it already has.
    return ExportFiles(
      owner,
      executionOptions,
      sqlExecutionStep,
      provider,
      schema,
      namePattern,
      baseModel,
      rows);
  }

  /// <summary>
  /// Exports the schema of a data container as the files of a data model by their path, with the rows
  /// added when rows is 'seed' or 'all'. (generated)
  /// </summary>
  public static SortedDictionary<string, string> ExportFiles(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IDataProvider provider,
    string schema,
    string namePattern,
    JsonObject baseModel,
    string rows)
  {
    // The model is exported without statistics, so the files of two exports of an unchanged schema
    // can match.
    var model = Export(
      owner,
      executionOptions,
      sqlExecutionStep,
      provider,
      schema,
      namePattern,
      baseModel,
      false);

    // rowFiles stays null when rows is none, and the merge below then adds nothing.
    SortedDictionary<string, string> rowFiles = null;

    if (rows != @"none")
    {
      // AddRows receives the schema argument as given, null or empty when it was left out. The
      // schema resolved inside Export is not passed back. A container without a platform is passed
      // as unknown.
      rowFiles = DataModelRowsExport.AddRows(
        owner,
        executionOptions,
        model,
        baseModel,
        rows,
        DataModelSession.GetPlatform(provider) ?? @"unknown",
        schema,
        GetQuery(owner, executionOptions, sqlExecutionStep, provider, PackageName));
    }

    // The files of the model are produced after the rows step, from the same model object.
    var files = DataModelFolderExport.GetFiles(model);

    // A row file whose path matches a model file replaces it.
    foreach (var rowFile in rowFiles ?? new SortedDictionary<string, string>())
    {
      files[rowFile.Key] = rowFile.Value;
    }

    return files;
  }

  /// <summary>
  /// Builds the label of one side of a comparison from its kind and the name of the product.
  /// </summary>
  private static JsonObject Describe(string kind, JsonObject product)
  {
    var description = new JsonObject
    {
      [@"kind"] = kind,
      [ParameterNameProduct] = DataModelWriter.String(product[@"name"])
    };

    // The version is added only when the product states one, so a model without it has no
    // productVersion member.
    var version = DataModelWriter.String(product[@"productVersion"]);

    if (version != null)
    {
      description[@"productVersion"] = version;
    }

    return description;
  }

  private static IDataProvider FindProvider(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IProviderManager manager,
    string @alias)
  {
    // The string is tried as an alias first and then as a container ID. An ID that equals another
    // container's alias therefore finds that alias's container.
    return manager.GetActiveDataProviderByDataContainerAlias(owner, executionOptions, @alias)
      ?? manager.GetActiveDataProviderByDataContainerId(owner, executionOptions, @alias);
  }

  private static ValidationException NoDataContainer(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IProviderManager manager,
    string @alias)
  {
    // The list shows each non-service container by alias, or else by ID for a GenericProvider.
    // Empty names are dropped, and duplicates appear once in ordinal order. Example: aliases b and
    // a plus an unnamed container with ID x give "a, b, x".
    var names = string.Join(
      @", ",
      manager.GetActiveDataProvidersSortedByPreference(owner, executionOptions, sqlExecutionStep)
        .Where(
          _provider => !_provider.IsServiceProvider)
        .Select(
          _provider => !string.IsNullOrEmpty(_provider.DataContainerAlias)
            ? (string)_provider.DataContainerAlias
            : (_provider as GenericProvider)?.DataContainerId)
        .Where(
          _name => !string.IsNullOrEmpty(_name))
        .Distinct(StringComparer.Ordinal)
        .OrderBy(
          _name => _name,
          StringComparer.Ordinal));

    // The exception is returned rather than thrown, so callers can use it in a throw expression.
    return new ValidationException(
      owner,
      executionOptions,
      @"itgendmj043",
      @"The session has no data container with the alias or ID '{0}'; its data containers are, by alias or else by ID: {1}."
        .FormatSafe(
          @alias,
          names));
  }

  /// <summary>
  /// Finds the data container to act on: the one with the alias or ID alias; or, when alias is left out,
  /// the only data container of the session on a platform with data models, or else the only data
  /// container of the session. (generated)
  /// </summary>
  private static IDataProvider GetProvider(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IProviderManager manager,
    string @alias)
  {
    // A given alias must resolve. Otherwise the error lists the containers of the session.
    if (!string.IsNullOrEmpty(@alias))
    {
      return FindProvider(owner, executionOptions, sqlExecutionStep, manager, @alias) ?? throw NoDataContainer(
        owner,
        executionOptions,
        sqlExecutionStep,
        manager,
        @alias);
    }

    // Service providers are left out, so only data containers count.
    var sessionProviders = manager.GetActiveDataProvidersSortedByPreference(
        owner,
        executionOptions,
        sqlExecutionStep)
      .Where(p => !p.IsServiceProvider)
      .ToList();

    // Containers whose platform is known are the ones a model can be run on or compared with.
    var modelProviders = sessionProviders
      .Where(p => DataModelSession.GetPlatform(p) != null)
      .ToList();

    // A session with one container and no known platform still returns that container, so an
    // export can use its driver.
    if (modelProviders.Count == 0 && sessionProviders.Count == 1)
    {
      return sessionProviders[0];
    }

    // Both zero known platforms with several containers and two or more known platforms fail.
    // Example: two PostgreSQL containers give a count of 2, and one PostgreSQL container beside a
    // container without a platform returns the PostgreSQL one.
    if (modelProviders.Count != 1)
    {
      throw new ValidationException(
        owner,
        executionOptions,
        @"itgendmj054",
        @"The session has {0:N0} data containers on a platform with data models.".FormatSafe(modelProviders.Count),
        @"Name one data container by its alias.");
    }

    // The single container with a known platform is chosen.
    return modelProviders[0];
  }

  /// <summary>
  /// Moves every file of a bundle into its place, so the result is a model in its canonical layout.
  /// (generated)
  /// </summary>
  /// <param name="owner">Owner of the context.</param>
  /// <param name="executionOptions">Options to be applied during query execution.</param>
  /// <param name="sqlExecutionStep">Step in the execution plan of the SQL query being executed.</param>
  /// <param name="sparseArrayPool">Allocated array pool.</param>
  /// <param name="queryStatePerExecution">Query state per execution.</param>
  /// <param name="arguments">Arguments to the function; required is 'bundle'.</param>
  /// <param name="callingProvider">Provider from where the function is called.</param>
  /// <param name="tag">Optional tag object passed per function.</param>
  /// <returns>Function result.</returns>
  /// <remarks>(generated)</remarks>
  public static object InlineModel(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    SparseArrayPool sparseArrayPool,
    IQueryStatePerExecution queryStatePerExecution,
    Dictionary<string, object> arguments,
    IDataProvider callingProvider,
    object tag)
  {
    // The manager is resolved only for the argument count check. Inlining uses no container.
    var manager = DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

    // Exactly one argument, the bundle.
    ExpressionUtility.CheckParametersMinMaxForFunction(
      owner,
      executionOptions,
      manager,
      @"itgendmj042",
      arguments,
      1,
      1,
      @"InlineModel");

    // The bundle is required, and its name labels the parse errors.
    var text = ExpressionUtility.StringGetNonOptionalArgument(owner, executionOptions, arguments, ParameterNameBundle);

    // The text is parsed without a bundle test, so Inline itself has to deal with input that is
    // not a bundle.
    var document = DataModelReader.Parse(owner, executionOptions, text, ParameterNameBundle);

    // The inlined model is returned in the canonical layout and holds no file references.
    return DataModelWriter.FormatModel(DataModelBundle.Inline(owner, executionOptions, document));
  }
}
