/*
 * Registers a set of NASA web-service endpoints as queryable tables and table functions, all under
 * the NASA schema of the provider's main catalog. The single override first lets the base class
 * fill the metadata container. It then builds parameter lists and declares ten entities whose
 * relative service URLs carry {name} placeholders matching those parameters. Last, it declares the
 * columns of each entity. An entity's basePath, when given, picks which JSON nodes become rows,
 * and a field's sourcePath, when given, names the nested JSON value that fills the column. Fields
 * refer back to their entity only by catalog, schema and table name.
 */
using System.Net.Http;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using NSwag;

namespace Draritix.Data.Providers.Nasa;

/// <summary>
/// ADO.NET Data Provider for NASA JSON services.
/// </summary>
public partial class NasaProvider : JsonProviderFromHttpBase
{
  /// <summary>
  /// Schema name given to every entity and every field registered below, so all NASA tables appear
  /// under one schema. Fields attach to entities by matching catalog, schema and table name, so
  /// this one constant keeps both sides in step. Editing it moves the whole set to a new schema
  /// name at once.
  /// </summary>
  private const string BASE_PROVIDER = "NASA";

  private string _configurationUrl;

  private const string API_UMBRELLA_REQUEST_ID_HEADER = "X-Api-Umbrella-Request-Id";

  private const string VCAP_REQUEST_ID_HEADER = "X-Vcap-Request-Id";

  /// <summary>
  /// Adds the NASA entities and their columns to dataContainerMetadata after the base registration.
  /// Entities come first and fields second, and each AddField names a table already declared here
  /// with the same catalog and schema. Nothing is computed: the method is a fixed declaration.
  /// Adding an endpoint means one AddODataEntity call plus one AddField call per column, with the
  /// table name spelled identically in both.
  /// </summary>
  protected override void RegisterDataContainerMetadata(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IConnection connection,
    DataContainerMetadata dataContainerMetadata)
  {
    // Runs the base registration into the same container before anything NASA-specific is added,
    // so whatever the base class declares is already present when the entities below are appended.
    base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

    // Read once and reused for every call, so all ten entities and all their fields share one
    // catalog name. A field whose catalog differed from its entity's would not name the same
    // table.
    string mainCatalog = MainCatalog;

    // Parameters for the dated picture function. Their names match the {apod_date} and {hd}
    // placeholders in this entity's serviceUrl. Renaming a parameter without renaming its
    // placeholder would leave the two out of step.
    var astronomy_pictures_of_day_args = new TableFunctionParameterList();
    // Declared datetime; its value fills the date= query argument. The trailing true and null
    // arguments are passed unchanged to every parameter added in this method.
    astronomy_pictures_of_day_args.Add(owner, executionOptions, "apod_date", "datetime", true, null);
    // Boolean parameter that fills the hd= query argument. The hdurl column below is declared for
    // this table whatever value is passed here.
    astronomy_pictures_of_day_args.Add(owner, executionOptions, "hd", "boolean", true, null);
    
    // Table function, called once per set of parameter values. With apod_date = D and hd = H, the
    // relative path becomes planetary/apod?date=D&hd=H. basePath is null, so no row path narrows
    // the response before its columns are read.
    AddODataEntity(
      owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "astronomy_pictures_of_day",
      tableType: "tablefunction",
      labelPlural: "{res:fenladex_nasa_astronomy_pictures_of_day}",
      serviceUrl: "planetary/apod?date={apod_date}&hd={hd}",
      basePath: null,
      isPartitionSpecific: false,
      primaryKeyField: "id",
      metadataUrl: null,
      serverSideFields: null,
      defaultFilters: null,
      staticAverageAccessLatencyMs: null,
      staticAverageFullScanRowsPerMinute: null,
      staticAveragePointQueryRowsPerMinute: null,
      staticAverageWriteRowsPerMinute: null,
      fieldSelectionMethod: Draritix.Data.Providers.OData.ODataFieldSelectionMethod.NotRequired,
      tableFunctionParameters: astronomy_pictures_of_day_args);

    // Same endpoint as the dated function, but registered as a plain table with no parameters, so
    // the path stays planetary/apod? with nothing after the question mark. Its seven columns
    // mirror those of astronomy_pictures_of_day one for one, so keeping the two aligned means
    // editing both sets.
    AddODataEntity(
      owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "astronomy_pictures_of_today",
      tableType: "table",
      labelPlural: "{res:fenladex_nasa_astronomy_pictures_of_today}",
      serviceUrl: "planetary/apod?",
      basePath: null,
      isPartitionSpecific: false,
      primaryKeyField: "id",
      metadataUrl: null,
      serverSideFields: null,
      defaultFilters: null,
      staticAverageAccessLatencyMs: null,
      staticAverageFullScanRowsPerMinute: null,
      staticAveragePointQueryRowsPerMinute: null,
      staticAverageWriteRowsPerMinute: null,
      fieldSelectionMethod: Draritix.Data.Providers.OData.ODataFieldSelectionMethod.NotRequired,
      tableFunctionParameters: null);

    // A single parameter used twice: {date} fills both start_date and end_date. With date = D, the
    // path is neo/rest/v1/feed?start_date=D&end_date=D, a range that starts and ends on the same
    // value.
    var asteroid_feeds_args = new TableFunctionParameterList();
    asteroid_feeds_args.Add(owner, executionOptions, "date", "datetime", true, null);
    
    // basePath near_earth_objects.*.[*] steps into the near_earth_objects object, takes each of
    // its members whatever the key, then takes each element of that member's array. Every element
    // becomes one row. For a response with two keys holding three and one objects, the function
    // yields four rows.
    AddODataEntity(
      owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroid_feeds",
      tableType: "tablefunction",
      labelPlural: "{res:fenladex_nasa_feeds}",
      serviceUrl: "neo/rest/v1/feed?start_date={date}&end_date={date}",
      basePath: "near_earth_objects.*.[*]",
      isPartitionSpecific: false,
      primaryKeyField: "id",
      metadataUrl: null,
      serverSideFields: null,
      defaultFilters: null,
      staticAverageAccessLatencyMs: null,
      staticAverageFullScanRowsPerMinute: null,
      staticAveragePointQueryRowsPerMinute: null,
      staticAverageWriteRowsPerMinute: null,
      fieldSelectionMethod: Draritix.Data.Providers.OData.ODataFieldSelectionMethod.NotRequired,
      tableFunctionParameters: asteroid_feeds_args);

    // One parameter list shared by two entities, asteroids and asteroid_approaches. Both hold the
    // same instance, so adding or changing a parameter here changes the signature of both
    // functions.
    var asteroids_args = new TableFunctionParameterList();
    // Declared int64. Its value goes into a path segment rather than a query argument, so
    // asteroid_id = N requests neo/rest/v1/neo/N.
    asteroids_args.Add(owner, executionOptions, "asteroid_id", "int64", true, null);
    
    // Fetches one object by id. With basePath null the response is not split by a row path. Its
    // nested estimated_diameter, close_approach_data and orbital_data members are reached through
    // the dotted sourcePath of the fields declared for this table.
    AddODataEntity(
      owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      tableType: "tablefunction",
      labelPlural: "{res:fenladex_nasa_asteroids}",
      serviceUrl: "neo/rest/v1/neo/{asteroid_id}",
      basePath: null,
      isPartitionSpecific: false,
      primaryKeyField: "id",
      metadataUrl: null,
      serverSideFields: null,
      defaultFilters: null,
      staticAverageAccessLatencyMs: null,
      staticAverageFullScanRowsPerMinute: null,
      staticAveragePointQueryRowsPerMinute: null,
      staticAverageWriteRowsPerMinute: null,
      fieldSelectionMethod: Draritix.Data.Providers.OData.ODataFieldSelectionMethod.NotRequired,
      tableFunctionParameters: asteroids_args);
    
    // Same URL and same parameter list as asteroids, but basePath close_approach_data[*] turns
    // each element of that array into its own row. An asteroid with five recorded approaches
    // therefore yields one row in asteroids and five rows here, from the same request.
    AddODataEntity(
      owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroid_approaches",
      tableType: "tablefunction",
      labelPlural: "{res:fenladex_nasa_asteroid_approaches}",
      serviceUrl: "neo/rest/v1/neo/{asteroid_id}",
      basePath: "close_approach_data[*]",
      isPartitionSpecific: false,
      primaryKeyField: "id",
      metadataUrl: null,
      serverSideFields: null,
      defaultFilters: null,
      staticAverageAccessLatencyMs: null,
      staticAverageFullScanRowsPerMinute: null,
      staticAveragePointQueryRowsPerMinute: null,
      staticAverageWriteRowsPerMinute: null,
      fieldSelectionMethod: Draritix.Data.Providers.OData.ODataFieldSelectionMethod.NotRequired,
      tableFunctionParameters: asteroids_args);

    // A separate parameter list, even though it holds just one datetime named date like
    // asteroid_feeds does. With its own instance, editing one function's parameters leaves the
    // other's alone.
    var earth_polychromatic_imaging_camera_photos_args = new TableFunctionParameterList();
    // Fills the {date} path segment of EPIC/api/natural/date/{date}, so date = D requests
    // EPIC/api/natural/date/D.
    earth_polychromatic_imaging_camera_photos_args.Add(owner, executionOptions, "date", "datetime", true, null);
    
    // Passes a description text, which the other entities here leave out. basePath is null, so the
    // response is not narrowed by a row path before the fields below are read.
    AddODataEntity(
      owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "earth_polychromatic_imaging_camera_photos",
      tableType: "tablefunction",
      labelPlural: "{res:fenladex_nasa_earth_polychromatic_imaging_camera_photos}",
      serviceUrl: "EPIC/api/natural/date/{date}",
      basePath: null,
      description: "Returns image of earth at the specified date",
      isPartitionSpecific: false,
      primaryKeyField: "id",
      metadataUrl: null,
      serverSideFields: null,
      defaultFilters: null,
      staticAverageAccessLatencyMs: null,
      staticAverageFullScanRowsPerMinute: null,
      staticAveragePointQueryRowsPerMinute: null,
      staticAverageWriteRowsPerMinute: null,
      fieldSelectionMethod: Draritix.Data.Providers.OData.ODataFieldSelectionMethod.NotRequired,
      tableFunctionParameters: earth_polychromatic_imaging_camera_photos_args);

    // Four parameters, listed in the same order as their placeholders in the imagery URL: lon,
    // lat, date, cloud_score. Each name matches exactly one placeholder.
    var eonet_images_args = new TableFunctionParameterList();
    // Longitude as decimal, filling lon= in the query.
    eonet_images_args.Add(owner, executionOptions, "lon", "decimal", true, null);
    // Latitude as decimal, filling lat=. It comes after lon, matching the order of the query
    // string.
    eonet_images_args.Add(owner, executionOptions, "lat", "decimal", true, null);
    // Fills date=; typed datetime, like the other date parameters in this method.
    eonet_images_args.Add(owner, executionOptions, "date", "datetime", true, null);
    // Boolean request argument filling cloud_score=. The returned cloud_score column is declared
    // decimal further down, so the request argument and the result column share a name but not a
    // type.
    eonet_images_args.Add(owner, executionOptions, "cloud_score", "boolean", true, null);
    
    // Passes documentation rather than description for its help text, the same way the two Mars
    // entities do. basePath is null, so the fields below are read without a row path.
    AddODataEntity(
      owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "eonet_images",
      tableType: "tablefunction",
      labelPlural: "{res:fenladex_nasa_earth_observatory_images}",
      serviceUrl: "planetary/earth/imagery?lon={lon}&lat={lat}&date={date}&cloud_score={cloud_score}",
      basePath: null,
      documentation: "Returns picture of earth at the specified longitude and latitude and the specified cloud score(percentage of image that is covered by clouds",
      isPartitionSpecific: false,
      primaryKeyField: "id",
      metadataUrl: null,
      serverSideFields: null,
      defaultFilters: null,
      staticAverageAccessLatencyMs: null,
      staticAverageFullScanRowsPerMinute: null,
      staticAveragePointQueryRowsPerMinute: null,
      staticAverageWriteRowsPerMinute: null,
      fieldSelectionMethod: Draritix.Data.Providers.OData.ODataFieldSelectionMethod.NotRequired,
      tableFunctionParameters: eonet_images_args);

    // Parameters for the assets search. begin_date and end_date are sent under the shorter query
    // keys begin and end, so the parameter names seen by queries differ from the keys sent to the
    // service.
    var eonet_assets_args = new TableFunctionParameterList();
    // Decimal longitude filling lon=; lat follows the same way.
    eonet_assets_args.Add(owner, executionOptions, "lon", "decimal", true, null);
    eonet_assets_args.Add(owner, executionOptions, "lat", "decimal", true, null);
    // Fills begin=, not begin_date=. The placeholder is named after the parameter, while the query
    // key is spelled separately in serviceUrl.
    eonet_assets_args.Add(owner, executionOptions, "begin_date", "datetime", true, null);
    // Fills end=. With begin_date = B and end_date = E, the request carries begin=B&end=E.
    eonet_assets_args.Add(owner, executionOptions, "end_date", "datetime", true, null);
    
    // basePath results[*] makes each element of the results array one row, so the result has as
    // many rows as that array has elements.
    AddODataEntity(
      owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "eonet_assets",
      tableType: "tablefunction",
      labelPlural: "{res:fenladex_nasa_earth_observatory_natural_event_tracker_assets}",
      serviceUrl: "planetary/earth/assets?lon={lon}&lat={lat}&begin={begin_date}&end={end_date}",
      basePath: "results[*]",
      isPartitionSpecific: false,
      primaryKeyField: "id",
      metadataUrl: null,
      serverSideFields: null,
      defaultFilters: null,
      staticAverageAccessLatencyMs: null,
      staticAverageFullScanRowsPerMinute: null,
      staticAveragePointQueryRowsPerMinute: null,
      staticAverageWriteRowsPerMinute: null,
      fieldSelectionMethod: Draritix.Data.Providers.OData.ODataFieldSelectionMethod.NotRequired,
      tableFunctionParameters: eonet_assets_args);

    // One int64 parameter, sol, fills the query argument. The rover name curiosity is fixed in the
    // path, so this function reaches that rover only.
    var mars_rover_photos_args = new TableFunctionParameterList();
    mars_rover_photos_args.Add(owner, executionOptions, "sol", "int64", true, null);
    
    // basePath photos[*] yields one row per element of the photos array. The columns declared for
    // this table use sourcePath values beginning with photos., such as photos.camera.name.
    AddODataEntity(
      owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "mars_rover_photos",
      tableType: "tablefunction",
      labelPlural: "{res:fenladex_nasa_mars_rover_photos}",
      serviceUrl: "mars-photos/api/v1/rovers/curiosity/photos?sol={sol}",
      basePath: "photos[*]",
      documentation: "Return photos made by the the curiosity rover at the specified amount of sol(length of a day on mars)",
      isPartitionSpecific: false,
      primaryKeyField: "id",
      metadataUrl: null,
      serverSideFields: null,
      defaultFilters: null,
      staticAverageAccessLatencyMs: null,
      staticAverageFullScanRowsPerMinute: null,
      staticAveragePointQueryRowsPerMinute: null,
      staticAverageWriteRowsPerMinute: null,
      fieldSelectionMethod: Draritix.Data.Providers.OData.ODataFieldSelectionMethod.NotRequired,
      tableFunctionParameters: mars_rover_photos_args);

    // Its own list holding sol and camera. It repeats sol instead of reusing
    // mars_rover_photos_args, so the two functions' parameters can change independently.
    var mars_rover_photo_cameras_args = new TableFunctionParameterList();
    // Same int64 sol as the other rover function, filling sol=.
    mars_rover_photo_cameras_args.Add(owner, executionOptions, "sol", "int64", true, null);
    // String camera code filling camera=. With sol = S and camera = C, the path is
    // mars-photos/api/v1/rovers/curiosity/photos?sol=S&camera=C.
    mars_rover_photo_cameras_args.Add(owner, executionOptions, "camera", "string", true, null);
    
    // Unlike mars_rover_photos, basePath is null here, so the response is not split into rows by a
    // path. All the photos__rover_* fields declared for this table have sourcePath null.
    AddODataEntity(
      owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "mars_rover_photo_cameras",
      tableType: "tablefunction",
      labelPlural: "{res:fenladex_nasa_mars_rover_photos_camera}",
      serviceUrl: "mars-photos/api/v1/rovers/curiosity/photos?sol={sol}&camera={camera}",
      basePath: null,
      documentation: "Return photos made by the specified camera of the curiosity rover at the specified amount of sol(length of a day on mars)",
      isPartitionSpecific: false,
      primaryKeyField: "id",
      metadataUrl: null,
      serverSideFields: null,
      defaultFilters: null,
      staticAverageAccessLatencyMs: null,
      staticAverageFullScanRowsPerMinute: null,
      staticAveragePointQueryRowsPerMinute: null,
      staticAverageWriteRowsPerMinute: null,
      fieldSelectionMethod: Draritix.Data.Providers.OData.ODataFieldSelectionMethod.NotRequired,
      tableFunctionParameters: mars_rover_photo_cameras_args);

    // First of the column declarations. Each AddField repeats catalog, schema and table so the
    // column attaches to the matching entity. All fields here are nullable and user-changeable,
    // and getValue is null throughout, so no computed value is supplied. With sourcePath null, no
    // explicit JSON path is given for this column.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "astronomy_pictures_of_day",
      fieldName: "date",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: null,
      getValue: null);

    // Text column for the picture's explanation. Like the other astronomy_pictures_of_day columns,
    // it has no sourcePath.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "astronomy_pictures_of_day",
      fieldName: "explanation",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: null,
      getValue: null);

    // High-resolution link column. It is declared whatever hd is set to, so the column list is the
    // same for both values of that argument.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "astronomy_pictures_of_day",
      fieldName: "hdurl",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: null,
      getValue: null);

    // media_type as string with no display control; among this table's columns, only url asks for
    // image rendering.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "astronomy_pictures_of_day",
      fieldName: "media_type",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: null,
      getValue: null);

    // service_version kept as text with no conversion declared.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "astronomy_pictures_of_day",
      fieldName: "service_version",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: null,
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "astronomy_pictures_of_day",
      fieldName: "title",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: null,
      getValue: null);

    // The only column of this table given the imagefromurl display control, so its value is marked
    // for rendering as an image rather than plain text. hdurl above has no display control.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "astronomy_pictures_of_day",
      fieldName: "url",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: "imagefromurl",
      sourcePath: null,
      getValue: null);

    // Start of the astronomy_pictures_of_today columns. They repeat the seven dated-function
    // columns with the same names, types and null sourcePath.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "astronomy_pictures_of_today",
      fieldName: "date",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: null,
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "astronomy_pictures_of_today",
      fieldName: "explanation",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: null,
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "astronomy_pictures_of_today",
      fieldName: "hdurl",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: null,
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "astronomy_pictures_of_today",
      fieldName: "media_type",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: null,
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "astronomy_pictures_of_today",
      fieldName: "service_version",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: null,
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "astronomy_pictures_of_today",
      fieldName: "title",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: null,
      getValue: null);

    // url again carries imagefromurl, matching the dated function, so both tables present the
    // picture the same way.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "astronomy_pictures_of_today",
      fieldName: "url",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: "imagefromurl",
      sourcePath: null,
      getValue: null);

    // First asteroid_feeds column. Its sourcePath begins near_earth_objects.date.*., a dotted path
    // with a literal date segment and a wildcard, and ends with the property read, here
    // neo_reference_id.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroid_feeds",
      fieldName: "neo_reference_id",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "near_earth_objects.date.*.neo_reference_id",
      getValue: null);

    // The object's name, read under the same near_earth_objects prefix as the other asteroid_feeds
    // columns.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroid_feeds",
      fieldName: "name",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "near_earth_objects.date.*.name",
      getValue: null);

    // Link text, typed string. No display control is set, so it is shown as plain text.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroid_feeds",
      fieldName: "nasa_jpl_url",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "near_earth_objects.date.*.nasa_jpl_url",
      getValue: null);

    // Typed decimal and read from absolute_magnitude_h, so numeric comparisons on it need no
    // conversion in queries.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroid_feeds",
      fieldName: "absolute_magnitude_h",
      edmDataType: "decimal",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "near_earth_objects.date.*.absolute_magnitude_h",
      getValue: null);

    // The estimated_diameter object is read in four units. For each of kilometers, meters, miles
    // and feet, a min column and a max column are declared, eight columns in all, named
    // estimated_diameter_<unit>_<min|max>.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroid_feeds",
      fieldName: "estimated_diameter_kilometers_min",
      edmDataType: "decimal",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "near_earth_objects.date.*.estimated_diameter.kilometers.estimated_diameter_min",
      getValue: null);

    // Max counterpart of the kilometers pair, read from
    // estimated_diameter.kilometers.estimated_diameter_max.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroid_feeds",
      fieldName: "estimated_diameter_kilometers_max",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "near_earth_objects.date.*.estimated_diameter.kilometers.estimated_diameter_max",
      getValue: null);

    // Meters pair begins; the path swaps only the unit segment, kilometers becoming meters.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroid_feeds",
      fieldName: "estimated_diameter_meters_min",
      edmDataType: "decimal",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "near_earth_objects.date.*.estimated_diameter.meters.estimated_diameter_min",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroid_feeds",
      fieldName: "estimated_diameter_meters_max",
      edmDataType: "decimal",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "near_earth_objects.date.*.estimated_diameter.meters.estimated_diameter_max",
      getValue: null);

    // Miles pair: same pattern, unit segment miles.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroid_feeds",
      fieldName: "estimated_diameter_miles_min",
      edmDataType: "decimal",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "near_earth_objects.date.*.estimated_diameter.miles.estimated_diameter_min",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroid_feeds",
      fieldName: "estimated_diameter_miles_max",
      edmDataType: "decimal",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "near_earth_objects.date.*.estimated_diameter.miles.estimated_diameter_max",
      getValue: null);

    // Feet pair closes the diameter columns of asteroid_feeds.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroid_feeds",
      fieldName: "estimated_diameter_feet_min",
      edmDataType: "decimal",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "near_earth_objects.date.*.estimated_diameter.feet.estimated_diameter_min",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroid_feeds",
      fieldName: "estimated_diameter_feet_max",
      edmDataType: "decimal",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "near_earth_objects.date.*.estimated_diameter.feet.estimated_diameter_max",
      getValue: null);

    // The only boolean column of asteroid_feeds; the others are string, decimal or int64.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroid_feeds",
      fieldName: "is_potentially_hazardous_asteroid",
      edmDataType: "boolean",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "near_earth_objects.date.*.is_potentially_hazardous_asteroid",
      getValue: null);

    // From here on, each sourcePath goes through close_approach_data.[0], so only the first
    // element of the approach array feeds these columns. Later approaches of the same object do
    // not appear in asteroid_feeds; asteroid_approaches exposes every element as its own row.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroid_feeds",
      fieldName: "close_approach_date",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "near_earth_objects.date.*.close_approach_data.[0].close_approach_date",
      getValue: null);

    // The epoch value of that first approach, read from epoch_date_close_approach and kept as an
    // int64 count rather than declared datetime.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroid_feeds",
      fieldName: "close_approach_epoch_date",
      edmDataType: "int64",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "near_earth_objects.date.*.close_approach_data.[0].epoch_date_close_approach",
      getValue: null);

    // Three velocity columns follow, one per unit: kilometers per second, kilometers per hour and
    // miles per hour. All are typed string and read from relative_velocity of the first approach.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroid_feeds",
      fieldName: "close_approach_relative_velocity_kilometers_per_second",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "near_earth_objects.date.*.close_approach_data.[0].relative_velocity.kilometers_per_second",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroid_feeds",
      fieldName: "close_approach_relative_velocity_kilometers_per_hour",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "near_earth_objects.date.*.close_approach_data.[0].relative_velocity.kilometers_per_hour",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroid_feeds",
      fieldName: "close_approach_relative_velocity_miles_per_hour",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "near_earth_objects.date.*.close_approach_data.[0].relative_velocity.miles_per_hour",
      getValue: null);

    // Four miss-distance columns follow, one per key under miss_distance: astronomical, lunar,
    // kilometers and miles. Each is typed string.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroid_feeds",
      fieldName: "close_approach_miss_distance_astronomical",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "near_earth_objects.date.*.close_approach_data.[0].miss_distance.astronomical",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroid_feeds",
      fieldName: "close_approach_miss_distance_lunar",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "near_earth_objects.date.*.close_approach_data.[0].miss_distance.lunar",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroid_feeds",
      fieldName: "close_approach_miss_distance_kilometers",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "near_earth_objects.date.*.close_approach_data.[0].miss_distance.kilometers",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroid_feeds",
      fieldName: "close_approach_miss_distance_miles",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "near_earth_objects.date.*.close_approach_data.[0].miss_distance.miles",
      getValue: null);

    // Last asteroid_feeds column: the orbiting_body text of the first approach.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroid_feeds",
      fieldName: "close_approach_orbiting_body",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "near_earth_objects.date.*.close_approach_data.[0].orbiting_body",
      getValue: null);

    // Start of the asteroids columns. The first four have sourcePath null. The nested ones below
    // use paths that begin at members of the returned object, such as estimated_diameter, without
    // the near_earth_objects prefix used in asteroid_feeds.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "neo_reference_id",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: null,
      getValue: null);

    // name, with no explicit path.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "name",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: null,
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "nasa_jpl_url",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: null,
      getValue: null);

    // absolute_magnitude_h, declared decimal as in asteroid_feeds.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "absolute_magnitude_h",
      edmDataType: "decimal",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: null,
      getValue: null);

    // The eight estimated_diameter columns of this table follow the unit and min/max pattern of
    // asteroid_feeds, and all of them are typed string.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "estimated_diameter_kilometers_min",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "estimated_diameter.kilometers.estimated_diameter_min",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "estimated_diameter_kilometers_max",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "estimated_diameter.kilometers.estimated_diameter_max",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "estimated_diameter_meters_min",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "estimated_diameter.meters.estimated_diameter_min",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "estimated_diameter_meters_max",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "estimated_diameter.meters.estimated_diameter_max",
      getValue: null);

    // Miles pair of the diameter columns; the path differs from the kilometers one only in the
    // unit segment.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "estimated_diameter_miles_min",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "estimated_diameter.miles.estimated_diameter_min",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "estimated_diameter_miles_max",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "estimated_diameter.miles.estimated_diameter_max",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "estimated_diameter_feet_min",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "estimated_diameter.feet.estimated_diameter_min",
      getValue: null);

    // Last diameter column of asteroids.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "estimated_diameter_feet_max",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "estimated_diameter.feet.estimated_diameter_max",
      getValue: null);

    // Boolean flag with sourcePath null.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "is_potentially_hazardous_asteroid",
      edmDataType: "boolean",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: null,
      getValue: null);

    // Here close_approach_date is datetime, and its path close_approach_data.close_approach_date
    // has no [0] index, unlike the asteroid_feeds path. close_approach_data is the array that
    // asteroid_approaches splits into rows.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "close_approach_date",
      edmDataType: "datetime",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "close_approach_data.close_approach_date",
      getValue: null);

    // Epoch of the approach as int64, the same type as in asteroid_feeds.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "close_approach_epoch_date",
      edmDataType: "int64",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "close_approach_data.epoch_date_close_approach",
      getValue: null);

    // Velocity columns follow in the same three units as asteroid_feeds, each typed string.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "close_approach_relative_velocity_kilometers_per_second",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "close_approach_data.relative_velocity.kilometers_per_second",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "close_approach_relative_velocity_kilometers_per_hour",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "close_approach_data.relative_velocity.kilometers_per_hour",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "close_approach_relative_velocity_miles_per_hour",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "close_approach_data.relative_velocity.miles_per_hour",
      getValue: null);

    // Miss-distance columns follow: astronomical, lunar, kilometers, miles.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "close_approach_miss_distance_astronomical",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "close_approach_data.miss_distance.astronomical",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "close_approach_miss_distance_lunar",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "close_approach_data.miss_distance.lunar",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "close_approach_miss_distance_kilometers",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "close_approach_data.miss_distance.kilometers",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "close_approach_miss_distance_miles",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "close_approach_data.miss_distance.miles",
      getValue: null);

    // orbiting_body text, read from close_approach_data.orbiting_body.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "close_approach_orbiting_body",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "close_approach_data.orbiting_body",
      getValue: null);

    // Start of the orbital_data columns. Each is named orbital_data_<key> and read from
    // orbital_data.<key>. Only orbit_id (int32) and orbit_determination_date (datetime) get a
    // non-text type; the rest are string.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "orbital_data_orbit_id",
      edmDataType: "int32",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "orbital_data.orbit_id",
      getValue: null);

    // Declared datetime, the only date-typed orbital column.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "orbital_data_orbit_determination_date",
      edmDataType: "datetime",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "orbital_data.orbit_determination_date",
      getValue: null);

    // Text from orbital_data.orbit_uncertainty.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "orbital_data_orbit_uncertainty",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "orbital_data.orbit_uncertainty",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "orbital_data_minimum_orbit_intersection",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "orbital_data.minimum_orbit_intersection",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "orbital_data_jupiter_tisserand_invariant",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "orbital_data.jupiter_tisserand_invariant",
      getValue: null);

    // Text from orbital_data.epoch_osculation; no datetime type is declared for it.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "orbital_data_epoch_osculation",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "orbital_data.epoch_osculation",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "orbital_data_eccentricity",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "orbital_data.eccentricity",
      getValue: null);

    // Text from orbital_data.semi_major_axis; any numeric use needs conversion in the query.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "orbital_data_semi_major_axis",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "orbital_data.semi_major_axis",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "orbital_data_inclination",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "orbital_data.inclination",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "orbital_data_ascending_node_longitude",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "orbital_data.ascending_node_longitude",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "orbital_data_orbital_period",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "orbital_data.orbital_period",
      getValue: null);

    // Perihelion columns follow, read from perihelion_distance, perihelion_argument and, after
    // aphelion_distance, perihelion_time.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "orbital_data_perihelion_distance",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "orbital_data.perihelion_distance",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "orbital_data_perihelion_argument",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "orbital_data.perihelion_argument",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "orbital_data_aphelion_distance",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "orbital_data.aphelion_distance",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "orbital_data_perihelion_time",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "orbital_data.perihelion_time",
      getValue: null);

    // Mean anomaly and mean motion columns, both string.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "orbital_data_mean_anomaly",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "orbital_data.mean_anomaly",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "orbital_data_mean_motion",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "orbital_data.mean_motion",
      getValue: null);

    // Last asteroids column; the following calls switch to asteroid_approaches.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroids",
      fieldName: "orbital_data_equinox",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "orbital_data.equinox",
      getValue: null);

    // First asteroid_approaches column. This entity's basePath already selects each
    // close_approach_data element as a row, and this sourcePath also begins with
    // close_approach_data.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroid_approaches",
      fieldName: "close_approach_date",
      edmDataType: "datetime",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "close_approach_data.close_approach_date",
      getValue: null);

    // Like close_approach_date, this column has no close_approach_data_ prefix in its name; the
    // remaining columns of the table do.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroid_approaches",
      fieldName: "epoch_date_close_approach",
      edmDataType: "int64",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "close_approach_data.epoch_date_close_approach",
      getValue: null);

    // Velocity and miss-distance columns follow as in asteroids, but named
    // close_approach_data_relative_velocity_* and close_approach_data_miss_distance_*. The same
    // JSON value therefore has a different column name in each table.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroid_approaches",
      fieldName: "close_approach_data_relative_velocity_kilometers_per_second",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "close_approach_data.relative_velocity.kilometers_per_second",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroid_approaches",
      fieldName: "close_approach_data_relative_velocity_kilometers_per_hour",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "close_approach_data.relative_velocity.kilometers_per_hour",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroid_approaches",
      fieldName: "close_approach_data_relative_velocity_miles_per_hour",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "close_approach_data.relative_velocity.miles_per_hour",
      getValue: null);

    // Miss-distance group begins: astronomical, lunar, kilometers, miles, all string.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroid_approaches",
      fieldName: "close_approach_data_miss_distance_astronomical",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "close_approach_data.miss_distance.astronomical",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroid_approaches",
      fieldName: "close_approach_data_miss_distance_lunar",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "close_approach_data.miss_distance.lunar",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroid_approaches",
      fieldName: "close_approach_data_miss_distance_kilometers",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "close_approach_data.miss_distance.kilometers",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroid_approaches",
      fieldName: "close_approach_data_miss_distance_miles",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "close_approach_data.miss_distance.miles",
      getValue: null);

    // Last asteroid_approaches column: orbiting_body text.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "asteroid_approaches",
      fieldName: "close_approach_data_orbiting_body",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "close_approach_data.orbiting_body",
      getValue: null);

    // EPIC columns begin. image, caption and date have sourcePath null; the coordinate columns
    // that follow reach into the nested coords object.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "earth_polychromatic_imaging_camera_photos",
      fieldName: "image",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: null,
      getValue: null);

    // caption text, with no explicit path.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "earth_polychromatic_imaging_camera_photos",
      fieldName: "caption",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: null,
      getValue: null);

    // Here date is typed datetime, while both APOD tables keep their date as string.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "earth_polychromatic_imaging_camera_photos",
      fieldName: "date",
      edmDataType: "datetime",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: null,
      getValue: null);

    // coords.centroid_coordinates supplies lat and lon; lat is declared double and lon decimal.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "earth_polychromatic_imaging_camera_photos",
      fieldName: "coords_centroid_coordinates_lat",
      edmDataType: "double",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "coords.centroid_coordinates.lat",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "earth_polychromatic_imaging_camera_photos",
      fieldName: "coords_centroid_coordinates_lon",
      edmDataType: "decimal",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "coords.centroid_coordinates.lon",
      getValue: null);

    // Three position vectors follow, each split into x, y and z columns named
    // coords_<body>_j2000_position_<axis>: dscovr, lunar and sun, nine decimal columns in all.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "earth_polychromatic_imaging_camera_photos",
      fieldName: "coords_dscovr_j2000_position_x",
      edmDataType: "decimal",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "coords.dscovr_j2000_position.x",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "earth_polychromatic_imaging_camera_photos",
      fieldName: "coords_dscovr_j2000_position_y",
      edmDataType: "decimal",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "coords.dscovr_j2000_position.y",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "earth_polychromatic_imaging_camera_photos",
      fieldName: "coords_dscovr_j2000_position_z",
      edmDataType: "decimal",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "coords.dscovr_j2000_position.z",
      getValue: null);

    // Lunar vector: the path segment changes to lunar_j2000_position.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "earth_polychromatic_imaging_camera_photos",
      fieldName: "coords_lunar_j2000_position_x",
      edmDataType: "decimal",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "coords.lunar_j2000_position.x",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "earth_polychromatic_imaging_camera_photos",
      fieldName: "coords_lunar_j2000_position_y",
      edmDataType: "decimal",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "coords.lunar_j2000_position.y",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "earth_polychromatic_imaging_camera_photos",
      fieldName: "coords_lunar_j2000_position_z",
      edmDataType: "decimal",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "coords.lunar_j2000_position.z",
      getValue: null);

    // Sun vector: the path segment changes to sun_j2000_position.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "earth_polychromatic_imaging_camera_photos",
      fieldName: "coords_sun_j2000_position_x",
      edmDataType: "decimal",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "coords.sun_j2000_position.x",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "earth_polychromatic_imaging_camera_photos",
      fieldName: "coords_sun_j2000_position_y",
      edmDataType: "decimal",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "coords.sun_j2000_position.y",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "earth_polychromatic_imaging_camera_photos",
      fieldName: "coords_sun_j2000_position_z",
      edmDataType: "decimal",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "coords.sun_j2000_position.z",
      getValue: null);

    // Four attitude_quaternions columns, q1 through q4, each decimal.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "earth_polychromatic_imaging_camera_photos",
      fieldName: "coords_attitude_quaternions_q1",
      edmDataType: "decimal",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "coords.attitude_quaternions.q1",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "earth_polychromatic_imaging_camera_photos",
      fieldName: "coords_attitude_quaternions_q2",
      edmDataType: "decimal",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "coords.attitude_quaternions.q2",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "earth_polychromatic_imaging_camera_photos",
      fieldName: "coords_attitude_quaternions_q3",
      edmDataType: "decimal",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "coords.attitude_quaternions.q3",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "earth_polychromatic_imaging_camera_photos",
      fieldName: "coords_attitude_quaternions_q4",
      edmDataType: "decimal",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "coords.attitude_quaternions.q4",
      getValue: null);

    // eonet_images columns, all with sourcePath null: date, url, hdurl, cloud_score and id.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "eonet_images",
      fieldName: "date",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: null,
      getValue: null);

    // url gets imagefromurl, so the returned link is marked for image display; hdurl, next, gets
    // no display control.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "eonet_images",
      fieldName: "url",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: "imagefromurl",
      sourcePath: null,
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "eonet_images",
      fieldName: "hdurl",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: null,
      getValue: null);

    // The cloud_score result is declared decimal, unlike the boolean parameter of the same name.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "eonet_images",
      fieldName: "cloud_score",
      edmDataType: "decimal",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: null,
      getValue: null);

    // id column declared string, matching the primaryKeyField id set for this entity.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "eonet_images",
      fieldName: "id",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: null,
      getValue: null);

    // eonet_assets has just two columns, results_date (datetime) and results_id (string), read
    // from results.date and results.id.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "eonet_assets",
      fieldName: "results_date",
      edmDataType: "datetime",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "results.date",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "eonet_assets",
      fieldName: "results_id",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "results.id",
      getValue: null);

    // mars_rover_photos columns follow the pattern photos_<key> read from photos.<key>, with
    // camera details flattened from photos.camera.*.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "mars_rover_photos",
      fieldName: "photos_id",
      edmDataType: "int32",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "photos.id",
      getValue: null);

    // The sol of each photo as int32, while the sol parameter of the function is int64.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "mars_rover_photos",
      fieldName: "photos_sol",
      edmDataType: "int32",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "photos.sol",
      getValue: null);

    // Camera details start: id, name, rover_id and full_name, each read from photos.camera.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "mars_rover_photos",
      fieldName: "photos_camera_id",
      edmDataType: "int32",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "photos.camera.id",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "mars_rover_photos",
      fieldName: "photos_camera_name",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "photos.camera.name",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "mars_rover_photos",
      fieldName: "photos_camera_rover_id",
      edmDataType: "int32",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "photos.camera.rover_id",
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "mars_rover_photos",
      fieldName: "photos_camera_full_name",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "photos.camera.full_name",
      getValue: null);

    // Image link column marked imagefromurl, so photo rows can show the picture.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "mars_rover_photos",
      fieldName: "photos_img_src",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: "imagefromurl",
      sourcePath: "photos.img_src",
      getValue: null);

    // earth_date declared datetime.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "mars_rover_photos",
      fieldName: "photos_earth_date",
      edmDataType: "datetime",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: "photos.earth_date",
      getValue: null);

    // mars_rover_photo_cameras columns. The first is photos_rover_id with one underscore; the rest
    // use a double underscore, photos__rover_*. Every one has sourcePath null.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "mars_rover_photo_cameras",
      fieldName: "photos_rover_id",
      edmDataType: "int32",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: null,
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "mars_rover_photo_cameras",
      fieldName: "photos_rover_name",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: null,
      getValue: null);

    // Landing and launch dates are typed string, not datetime.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "mars_rover_photo_cameras",
      fieldName: "photos__rover_landing_date",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: null,
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "mars_rover_photo_cameras",
      fieldName: "photos__rover_launch_date",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: null,
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "mars_rover_photo_cameras",
      fieldName: "photos__rover_status",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: null,
      getValue: null);

    // max_sol as int32.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "mars_rover_photo_cameras",
      fieldName: "photos__rover_max_sol",
      edmDataType: "int32",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: null,
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "mars_rover_photo_cameras",
      fieldName: "photos__rover_max_date",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: null,
      getValue: null);

    // Photo count as int32.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "mars_rover_photo_cameras",
      fieldName: "photos__rover_total_photos",
      edmDataType: "int32",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: null,
      getValue: null);

    // Two camera-name columns close the list and are the last registrations of the method.
    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "mars_rover_photo_cameras",
      fieldName: "photos__rover_cameras_name",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: null,
      getValue: null);

    AddField(owner: owner,
      executionOptions: executionOptions,
      sqlExecutionStep: sqlExecutionStep,
      dataContainerMetadata: dataContainerMetadata,
      catalogName: mainCatalog,
      schemaName: BASE_PROVIDER,
      tableName: "mars_rover_photo_cameras",
      fieldName: "photos__rover_cameras_full_name",
      edmDataType: "string",
      nullable: true,
      userChangeable: true,
      displayControl: null,
      sourcePath: null,
      getValue: null);
  }
}
